using System;
using System.Globalization;

public static class ConvertTool
{
    /// <summary>
    /// Splits text at separator and converts each part to T: "2|50" gives { 2, 50 }. Empty parts are
    /// skipped.
    /// </summary>
    public static T[] StringToAnyTypeArray<T>(string text, char separator)
    {
        string[] parts = text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
        T[] values = new T[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            values[i] = (T)Convert.ChangeType(parts[i].Trim(), typeof(T), CultureInfo.InvariantCulture);
        }
        return values;
    }
}
