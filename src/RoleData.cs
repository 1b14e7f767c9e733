/*
 * Reads role rows: model, type, description, sex and attribute as text, and num as a decimal
 * parsed with the invariant culture so that a dot always marks the fraction.
 */
using System.Globalization;

public class RoleData : ICSVData<RoleData>
{
    public RoleData()
    {
        InitData("RoleData");
    }

    public string GetModel(int id)
    {
        return GetProperty("model", id);
    }
    public string GetType(int id)
    {
        return GetProperty("type", id);
    }

    public decimal GetNum(int id)
    {
        return decimal.Parse(GetProperty("num", id), CultureInfo.InvariantCulture);
    }
    public string GetDesc(int id)
    {
        return GetProperty("des", id);
    }

    public string GetSex(int id)
    {
        return GetProperty("sex", id);
    }


    public string GetAttribute(int id)
    {
        return GetProperty("attribute", id);
    }
}
