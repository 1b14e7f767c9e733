/// <summary>
/// Reads jewel pack rows. PayCode is read both as an integer and as raw text through GetIOSPayCode,
/// alongside description, icon, count and cost.
/// </summary>
public class JewelData : ICSVData<JewelData>
{
    public JewelData()
    {
        InitData("JewelData");
    }

    public int GetPayCode(int id)
    {
        return GetPropertyToInt("PayCode",id);
    }

    public string GetIOSPayCode(int id)
    {
        return GetProperty("PayCode", id);
    }

    public string GetDesc(int id)
    {
        return GetProperty("Desc", id);
    }

    public string GetIconSprite(int id)
    {
        return GetProperty("IconSprite", id);
    }

    public int GetCount(int id)
    {
        return GetPropertyToInt ("Count", id);
    }

    public int GetCost(int id)
    {
        return GetPropertyToInt("Cost", id);
    }
}
