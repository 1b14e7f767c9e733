/// <summary>
/// Looks up text by key in the column named after a LanguageType value; GetText uses the language
/// stored in SettingData.
/// </summary>
public class LanguageData : ICSVData<LanguageData>
{
	public LanguageData()
	{
        InitData("LanguageData");
	}

    public string GetText(string key)
    {
        return GetTextByLanguage(key, SingletonBase<SettingData>.Instance.Language);
    }

    public string GetTextByLanguage(string id, LanguageType language)
    {
        return GetProperty(language.ToString(), id);
    }
}
