/// <summary>
/// Reads scene rows, adding a "-en" suffix to some image names on English builds.
/// </summary>
public class SceneData : ICSVData<SceneData>
{
	public SceneData()
	{
        InitData("SceneData");
	}

    public string GetSceneName(int id)
    {
        return GetProperty("SceneName", id);
    }

    public string GetUnlocking(int id)
    {
        return GetProperty("Unlocking", id);
    }

    public int GetUnlockCount(int id)
    {
        return GetPropertyToInt("UnlockCount", id);
    }

    public string GetTitleImage(int id)
    {
        return GetProperty("TitleImage", id);
    }

    public string GetPlatformImage(int id)
    {
        var value = GetProperty("PlatformImage", id);
        // Only the platform image named cj-chengshi gets an English variant; other platform images
        // stay as stored.
        if(value == "cj-chengshi" && BuildSetting.Instance.languageType == LanguageType.English)
        {
            value += "-en";
        }
        return value;
    }

    public string GetFontImage(int id)
    {
        var value = GetProperty("FontImage", id);
        // Every font image gets the suffix on English builds, so a stored name of title becomes
        // title-en.
        if (BuildSetting.Instance.languageType == LanguageType.English)
        {
            value += "-en";
        }
        return value;
    }
}
