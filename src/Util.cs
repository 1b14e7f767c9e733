using System;
using System.Globalization;
using UnityEngine;

public static class Util
{
    private static readonly string[] units = { "", "K", "M", "B", "T" };

    /// <summary>
    /// Amounts from 1000 up are shown in thousands with a unit: K, M, B, T, then aa, ab, ... az, ba,
    /// and so on. At most two decimals are kept, cut rather than rounded, and trailing zeros dropped:
    /// 999 gives "999", 1500 "1.5K", 999999 "999.99K", 2.5e15 "2.5aa".
    /// </summary>
    public static string Format(this decimal value)
    {
        int unit = 0;
        while (value >= 1000)
        {
            value /= 1000;
            unit++;
        }
        value = Math.Floor(value * 100) / 100;
        string name = unit < units.Length ? units[unit]
            : new string(new[] { (char)('a' + (unit - units.Length) / 26), (char)('a' + (unit - units.Length) % 26) });
        return value.ToString("0.##", CultureInfo.InvariantCulture) + name;
    }

    public static string Format(int value)
    {
        return Format((decimal)value);
    }

    /// <summary>
    /// The whole number with thousands separated: 12345 gives "12,345".
    /// </summary>
    public static string IntFormat(int value)
    {
        return value.ToString("N0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// "hh:mm:ss"; the hours are not wrapped at a day: 3725 gives "01:02:05", 90000 "25:00:00".
    /// </summary>
    public static string SecondsToTimeStr(int seconds)
    {
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }

    /// <summary>
    /// "mm:ss", counting a started second as whole: 149.5 gives "02:30".
    /// </summary>
    public static string Seconds2Minute(float seconds)
    {
        int whole = (int)Math.Ceiling(seconds);
        return string.Format("{0:D2}:{1:D2}", whole / 60, whole % 60);
    }

    /// <summary>
    /// Seconds since 1970, as TimeTool counts them.
    /// </summary>
    public static long DateTime2TimeStamp(DateTime time)
    {
        return TimeTool.DateTimeToTimestamp(time);
    }

    public static DateTime TimeStamp2DateTime(long timeStamp)
    {
        return TimeTool.TimestampToDateTime(timeStamp.ToString());
    }

    /// <summary>
    /// The time stamp of a local DateTime given by its Ticks.
    /// </summary>
    public static long Tick2TimeStamp(long ticks)
    {
        return DateTime2TimeStamp(new DateTime(ticks));
    }

    public static bool IsSameDay(DateTime a, DateTime b)
    {
        return a.Date == b.Date;
    }

    /// <summary>
    /// An iPhone with a notch: its screen is more than twice as tall as wide.
    /// </summary>
    public static bool IsIphoneXDevice()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer && (float)Screen.height / Screen.width > 2f;
    }

    /// <summary>
    /// Puts the transform and everything under it on layer.
    /// </summary>
    public static void ChangeLayer(Transform root, int layer)
    {
        DoForAllChild(root, t => t.gameObject.layer = layer);
    }

    /// <summary>
    /// Runs action on the transform itself and then on every transform under it, depth first.
    /// </summary>
    public static void DoForAllChild(Transform root, Action<Transform> action)
    {
        action(root);
        foreach (Transform child in root)
        {
            DoForAllChild(child, action);
        }
    }
}
