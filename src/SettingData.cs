/// <summary>
/// The player's settings for this run (nothing saves them).
/// </summary>
public class SettingData : SingletonBase<SettingData>
{
    public SettingDataParam settingData = new SettingDataParam();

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
