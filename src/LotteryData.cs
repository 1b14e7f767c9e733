/*
 * Loads the lottery table. The constructor copies each id in idList into allLottery as a
 * LotteryItem with type, count, weight and scale, in idList order. The string-id getters read
 * single cells from the same rows.
 */
using System.Collections.Generic;
using System.Globalization;

public class LotteryData : ICSVData<LotteryData>
{
	public LotteryData()
	{
        InitData("LotteryData");

        // The copy runs after InitData and reads idList for the row ids. allLottery already exists
        // from its field initializer, so Clear leaves it empty before the fill.
        allLottery.Clear();
        for (var i = 0; i < idList.Count; i++)
        {
            LotteryItem item = new LotteryItem();
            item.id = idList[i];
            item.type = GetType(idList[i]);
            item.num = GetRewardNum(idList[i]);
            item.weight = GetWeight(idList[i]);
            // Invariant parsing reads a dot as the decimal point.
            item.scale = float.Parse(GetScale(idList[i]), CultureInfo.InvariantCulture);
            allLottery.Add(item);
        }
    }

    public List<LotteryItem> allLottery = new List<LotteryItem>();

    public int GetType(string id)
    {
        return GetPropertyToInt("type", id);
    }

    public int GetRewardNum(string id)
    {
        return GetPropertyToInt("num", id);
    }

    public int GetWeight(string id)
    {
        return GetPropertyToInt("weight", id);
    }

    public string GetIcon(string id)
    {
        return GetProperty("icon", id);
    }

    public string GetHintText(string id)
    {
        return GetProperty("text", id);
    }

    public string GetScale(string id)
    {
        return GetProperty("scale", id);
    }

}

public class LotteryItem
{
    public string id;
    public int type;
    public int num;
    public int weight;
    public float scale;
}
