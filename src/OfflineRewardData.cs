/*
 * Turns every row of OfflineRewardData into an OfflineReward holding a min_time to max_time span
 * and its revenue multiple, in table order.
 */
using System.Collections.Generic;

public class OfflineRewardData : ICSVData<OfflineRewardData>
{
	public OfflineRewardData()
	{
        InitData ("OfflineRewardData");
	}

    public List<OfflineReward> GetOfflineRewardList()
    {
        List<OfflineReward> data = new List<OfflineReward>();
        var rows = GetDataRow();
        for (int i = 1; i <= rows; i++)
        {
            OfflineReward item = new OfflineReward();
            item.minTime = GetPropertyToInt("min_time", i);
            item.maxTime = GetPropertyToInt("max_time", i);
            item.multiple = GetPropertyToFloat("revenue_multiple", i);
            data.Add(item);
        }
        return data;
    }
}

/// <summary>
/// Holder for one row built by GetOfflineRewardList.
/// </summary>
public class OfflineReward
{
    public int minTime;
    public int maxTime;
    public float multiple;
}
