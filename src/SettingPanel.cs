/*
 * Drives the settings panel. Init loads sound, vibration and sensitivity into their controls and
 * sets label font sizes for the current language. Show refreshes the version text and the exchange
 * code entry each time the panel opens, and the UI callbacks write changes back to SettingData,
 * AudioManager, Vibration and PlayerData. Show and Hide also report start and end points to
 * AdManager.
 */
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Telretor;
public class SettingPanel : BasePanel
{
    public TextMeshProUGUI nickNameTxt;
    public TextMeshProUGUI idTxt;
    public TextMeshProUGUI versionNameTxt;
    public TextMeshProUGUI sensitivityText;
    public TextMeshProUGUI codeBtnText;
    public TextMeshProUGUI quitBtnText;

    public Toggle soundToggle;
    public Toggle vibrationToggle;

    public Slider sensitivitySlider;

    public GameObject exchangeCode;
    public ExchangeCodePage exchangeCodePage;

    public GameObject vibrabionLabel;
    public GameObject soundLabel;
    public override void Init()
    {
        base.Init();
        SettingDataParam settingData = SettingData.Instance.settingData;

        // Sound counts as on only when the stored volume is at least 1; the stored value is then
        // reset to exactly 1 or 0.
        soundToggle.isOn = settingData.musicVol >= 1f;

        if (soundToggle.isOn)
        {
            settingData.musicVol = 1;
            AudioManager.Instance.MusicVolume = 100;
            AudioManager.Instance.SoundVolume = 100;
        }
        else
        {
            settingData.musicVol = 0;
            AudioManager.Instance.MusicVolume = 0;
            AudioManager.Instance.SoundVolume = 0;
        }

        // A stored Vibration of 0 means the toggle starts on.
        vibrationToggle.isOn = (PlayerData.Instance.Vibration == 0);
        Vibration.InitState();

        sensitivitySlider.value = PlayerData.Instance.Sensitivity;

        // The exchange code page is initialized once here, and Show hides it, so the panel reopens
        // on the main settings view.
        exchangeCodePage.Init();

        // English labels get their own font sizes (40 and 36); all other languages use 30.
        sensitivityText.fontSize = BuildSetting.Instance.languageType == LanguageType.English ? 40 : 30;
        codeBtnText.fontSize = BuildSetting.Instance.languageType == LanguageType.English ? 36 : 30;
        quitBtnText.fontSize = BuildSetting.Instance.languageType == LanguageType.English ? 36 : 30;
    }

    public override void Show()
    {
        base.Show();
        versionNameTxt.text = BuildSetting.Instance.versionName;
        versionNameTxt.gameObject.SetActive(BuildSetting.Instance.IsShowVersion);
        
        exchangeCodePage.Hide();
        exchangeCode.SetActive(BuildSetting.Instance.IsExchangeCodeShow);
        AdManager.Instance.SendPointType(AdPointType.SettingStart);
    }

    public override void Hide()
    {
        base.Hide();
        AdManager.Instance.SendPointType(AdPointType.SettingEnd);
    }

    public void CloseOnClick()
    {
        UIManager.Instance.HidePanel();
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
    }

    public void SoundToggleChange(bool isOn)
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        SettingDataParam settingData = SettingData.Instance.settingData;

        // The handler reads the toggle directly instead of the passed value, so the toggle's
        // current state decides.
        isOn = soundToggle.isOn;
        if (isOn)
        {
            settingData.musicVol = 1;
            AudioManager.Instance.MusicVolume = 1;
            AudioManager.Instance.SoundVolume = 1;
        }
        else
        {
            settingData.musicVol = 0;
            AudioManager.Instance.MusicVolume = 0;
            AudioManager.Instance.SoundVolume = 0;
        }
    }

    public void ExchangeCodeOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        exchangeCodePage.Show();
    }

    public void QuitGameOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        Application.Quit();
    }

    public void VibrationToggleChange(bool isOn)
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);

        // As with sound, the toggle's current state decides which vibration state is applied.
        isOn = vibrationToggle.isOn;

        if (isOn)
        {
            Vibration.ChangeState(Vibration.State.Enabled);
        }
        else
        {
            Vibration.ChangeState(Vibration.State.Disabled);
        }
    }

    public void SensitivitySliderChange()
    {
        // Writes on every slider change; the only limits are the slider's own range.
        PlayerData.Instance.Sensitivity = sensitivitySlider.value;
    }
}
