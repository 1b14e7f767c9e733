public class DailySignData : ICSVData<DailySignData>
{
	public DailySignData()
	{
		InitData("DailySignData");
	}
	/// <summary>
	/// Reloads the same table the constructor loads.
	/// </summary>
	public void RefreshData()
	{
		InitData("DailySignData");
	}
	/// <summary>
	/// 奖励图标名字
	/// </summary>
	/// <param name="Id">Identifier.</param>
	public string GetAwardIconName(int Id)
	{

		return GetProperty("AwardIconName", Id);
	}
	/// <summary>
	/// 奖励物品id
	/// </summary>
	/// <param name="Id">Identifier.</param>
	public int GetAwardPropID(int Id)
	{

		return GetPropertyToInt("AwardPropID", Id); 
	}
	/// <summary>
	/// 奖励数量
	/// </summary>
	/// <param name="Id">Identifier.</param>
	public int GetAwardPropCount(int Id)
	{

		return GetPropertyToInt("AwardPropCount", Id);
	}
	/// <summary>
	/// 奖励翻倍数量
	/// </summary>
	/// <param name="Id">Identifier.</param>
	public int GetAwardPropCountDouble(int Id)
	{

		// The doubled and tripled counts are their own columns, not computed from AwardPropCount,
		// so the table may set any values.
		return GetPropertyToInt("AwardPropCountDouble", Id); 
	}
	/// <summary>
	/// 奖励翻3倍数量
	/// </summary>
	/// <param name="Id">Identifier.</param>
	public int GetAwardPropCountTriple(int Id)
	{
		return GetPropertyToInt("AwardPropCountTriple", Id); 
	}

    /// <summary>
    /// 奖励类型
    /// </summary>
    /// <param name="id">Identifier.</param>
    public int GetAwardType(int id)
    {
        // AwardType and ExtraJewel are read as ints; their meaning is set by the table.
        return GetPropertyToInt("AwardType", id);
    }
    /// <summary>
    /// 额外钻石
    /// </summary>
    /// <param name="id">Identifier.</param>
    public int GetExtraJewel(int id)
    {
        return GetPropertyToInt("ExtraJewel", id);
    }
}
