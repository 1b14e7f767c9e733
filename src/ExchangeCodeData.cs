/// <summary>
/// The redeem codes the game accepts, one a row; the id column holds the code.
/// </summary>
public class ExchangeCodeData : ICSVData<ExchangeCodeData>
{
	public ExchangeCodeData()
	{
		InitData("ExchangeCodeData");
	}

	public bool IsCode(string code)
	{
		return idList.Contains(code);
	}
}
