/// <summary>
/// Maps a tip row to its Key cell, then returns that key's text from LanguageData.
/// </summary>
public class TipData : ICSVData<TipData>
{
    public TipData()
    {
        InitData("tipdata");
    }

    public string GetText(int id)
    {
        string key = GetProperty("Key", id);
        return SingletonBase<LanguageData>.Instance.GetText(key);
    }
}
