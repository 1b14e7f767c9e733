/// <summary>
/// Rejects a name only when it equals a listed word exactly, with case counted; names that merely
/// contain a listed word pass.
/// </summary>
public class SensitiveWordData : ICSVData<SensitiveWordData>
{
	public SensitiveWordData()
	{
		InitData ("SensitiveWordData");
	}

    public bool isVaild(string curName)
    {
        var rows = GetDataRow();
        for(int i=1;i<=rows;i++)
        {
            var word = GetProperty("Name", i);
            if(curName == word)
            {
                return false;
            }
        }
        return true;
    }
}
