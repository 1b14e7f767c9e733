/// <summary>
/// Reads hint rows from the table named hint: type and num as integers, text and icon as strings,
/// and scale as an unparsed string.
/// </summary>
public class HintData : ICSVData<HintData>
{
    public HintData()
    {
        InitData("hint");
    }

    public int Get_type(int id)
    {
        return GetPropertyToInt("type", id);
    }
    public int Get_num(int id)
    {
        return GetPropertyToInt("num", id);
    }

    public string Get_text(int id)
    {
        return GetProperty("text", id);
    }
    public string Get_icon(int id)
    {
        return GetProperty("icon", id);
    }
    public string Get_scale(int id)
    {
        return GetProperty("scale", id);
    }
}
