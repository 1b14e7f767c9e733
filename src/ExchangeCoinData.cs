/// <summary>
/// Reads coin-exchange rows by string id: a duration in hours, a jewel cost, title and description
/// text, an icon and a type code, with the numbers read through GetPropertyToInt.
/// </summary>
public class ExchangeCoinData : ICSVData<ExchangeCoinData>
{
	public ExchangeCoinData()
	{
		InitData("ExchangeCoinData");
	}
	/// <summary>
	/// 单位为小时
	/// </summary>
	/// <param name="id">Identifier.</param>
	public int GetHour(string id)
	{

		return GetPropertyToInt("Time_Hour", id);
	}
	public int GetJewelCost(string id)
	{

		return GetPropertyToInt("JewelCost", id);
	}
	public string GetTitle(string id)
	{

		return GetProperty("Title", id);
	}
	public string GetDesc(string id)
	{

		return GetProperty("Desc", id);
	}
	public string GetIcon(string id)
	{

		return GetProperty("Icon", id);
	}
    /// <summary>
    /// This overloads object.GetType() with a string parameter rather than replacing it.
    /// </summary>
    public int GetType(string id)
    {

        return GetPropertyToInt("Type", id);
    }
}
