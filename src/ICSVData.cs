using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A data table read from Resources/Data/&lt;name&gt;.csv. The first line names the columns, the
/// first column holds each row's id, and each later line is one row. A cell holding a comma is
/// written in double quotes ("" inside quotes is one quote).
/// </summary>
public abstract class ICSVData<T> : SingletonBase<T> where T : new()
{
    /// <summary>
    /// Row ids in file order.
    /// </summary>
    protected List<string> idList = new List<string>();

    private readonly Dictionary<string, int> columns = new Dictionary<string, int>();
    private readonly Dictionary<string, List<string>> rows = new Dictionary<string, List<string>>();

    /// <summary>
    /// The number of rows, not counting the header line.
    /// </summary>
    protected int DataRow
    {
        get { return idList.Count; }
    }

    /// <summary>
    /// Reads the table anew, dropping what an earlier call read. A missing table is logged and
    /// leaves the table empty.
    /// </summary>
    public void InitData(string name)
    {
        idList.Clear();
        columns.Clear();
        rows.Clear();
        TextAsset asset = Resources.Load<TextAsset>("Data/" + name);
        if (asset == null || asset.text == null)
        {
            Debug.LogError("Data table not found: " + name);
            return;
        }
        string[] lines = asset.text.Split('\n');
        List<string> header = null;
        foreach (string line in lines)
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            List<string> cells = SplitLine(line.TrimEnd('\r'));
            if (header == null)
            {
                header = cells;
                for (int i = 0; i < header.Count; i++)
                {
                    columns[header[i]] = i;
                }
                continue;
            }
            if (!rows.ContainsKey(cells[0]))
            {
                idList.Add(cells[0]);
            }
            rows[cells[0]] = cells;
        }
    }

    /// <summary>
    /// The cell as written: "" for an empty cell, null when the id or the column is not in the
    /// table.
    /// </summary>
    public string GetProperty(string column, string id)
    {
        List<string> row;
        int index;
        if (id == null || !rows.TryGetValue(id, out row) || !columns.TryGetValue(column, out index))
        {
            return null;
        }
        return index < row.Count ? row[index] : "";
    }

    public string GetProperty(string column, int id)
    {
        return GetProperty(column, id.ToString());
    }

    /// <summary>
    /// 0 for an empty or missing cell.
    /// </summary>
    public int GetPropertyToInt(string column, string id)
    {
        string value = GetProperty(column, id);
        return string.IsNullOrEmpty(value) ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
    }

    public int GetPropertyToInt(string column, int id)
    {
        return GetPropertyToInt(column, id.ToString());
    }

    /// <summary>
    /// 0 for an empty or missing cell.
    /// </summary>
    public float GetPropertyToFloat(string column, int id)
    {
        string value = GetProperty(column, id);
        return string.IsNullOrEmpty(value) ? 0f : float.Parse(value, CultureInfo.InvariantCulture);
    }

    public int GetDataRow()
    {
        return idList.Count;
    }

    /// <summary>
    /// The table's own list of ids in file order (not a copy).
    /// </summary>
    public List<string> GetIDList()
    {
        return idList;
    }

    private static List<string> SplitLine(string line)
    {
        var cells = new List<string>();
        var cell = new System.Text.StringBuilder();
        bool quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (quoted)
            {
                if (c != '"')
                {
                    cell.Append(c);
                }
                else if (i + 1 < line.Length && line[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else
                {
                    quoted = false;
                }
            }
            else if (c == '"')
            {
                quoted = true;
            }
            else if (c == ',')
            {
                cells.Add(cell.ToString());
                cell.Clear();
            }
            else
            {
                cell.Append(c);
            }
        }
        cells.Add(cell.ToString());
        return cells;
    }
}
