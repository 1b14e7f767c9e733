using Newtonsoft.Json;

/// <summary>
/// The player's settings, kept like PlayerData under their own key and read at the first use.
/// </summary>
public class SettingData : IJsonData<SettingData>
{
    public SettingDataParam settingData;

    public SettingData()
    {
        string json = InitData("SettingData", true, false);
        settingData = JsonConvert.DeserializeObject<SettingDataParam>(json);
    }

    public void SaveData()
    {
        base.SaveData(JsonConvert.SerializeObject(settingData));
    }

    public LanguageType Language
    {
        get { return settingData.language; }
        set { settingData.language = value; }
    }

    /// <summary>
    /// The forced level unless it is UnKnow, else the detected one.
    /// </summary>
    public DevicesQualityLevel QualityLevel
    {
        get
        {
            return settingData.forceSetQualityLevel != DevicesQualityLevel.UnKnow
                ? settingData.forceSetQualityLevel : settingData.detectQualityLevel;
        }
    }
}
