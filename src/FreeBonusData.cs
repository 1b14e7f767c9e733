/// <summary>
/// Reads free bonus rows by int id: time and weight as integers, plus description, hint image and
/// hint text as strings.
/// </summary>
public class FreeBonusData : ICSVData<FreeBonusData>
{
	public FreeBonusData()
	{
		InitData("FreeBonusData");
	}
	public int GetTime(int id)
	{
		return GetPropertyToInt("time",id);
	}
    public int GetWeight(int id)
    {
        return GetPropertyToInt("weight", id);
    }
    public string GetDesc(int id)
	{
		return GetProperty("desc", id);
	}
	public string GetHintImage(int id)
	{
		return GetProperty("hintImage", id);
	}
	public string GetHintText(int id)
	{
		return GetProperty("hintText", id);
	}
}
