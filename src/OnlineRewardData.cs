/// <summary>
/// Reads online reward rows: a description, a reward type kept as text, and a reward count and time
/// as integers.
/// </summary>
public class OnlineRewardData : ICSVData<OnlineRewardData>
{
	public OnlineRewardData()
	{
		InitData("OnlineRewardData");
	}
	public string GetDesc(int id)
	{
		return GetProperty("Desc", id);
	}
	public string GetRewardType(int id)
	{
		return GetProperty("RewardType", id);
	}
	public int GetRewardNum(int id)
	{
		return GetPropertyToInt("RewardNum", id);
	}
	public int GetTime(int id)
	{
        return GetPropertyToInt("Time", id);
	}
}
