/*
 * Lets the player set a nickname, checking each edit against the sensitive-word data and offering
 * random names from PlayerNameData. The confirm button either loads "GameScene" or closes the
 * panel, depending on the flag passed to SetState.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class NamePanel : BasePanel
{
    public InputField nameInputField;
    public TextMeshProUGUI randomText;
    public static NamePanel Instance;

    private bool gameState;
    public override void Init()
    {
        base.Init();
        Instance = this;
        nameInputField.text = SingletonBase<PlayerData>.Instance.UserName;
        // onEndEdit fires when editing finishes, so the check runs once per finished edit rather
        // than on every keystroke.
        nameInputField.onEndEdit.AddListener(NameValueChanged);
        randomText.fontSize = BuildSetting.Instance.languageType == LanguageType.Chinese ? 25 : 20;
    }

    public override void Show()
    {
        base.Show();
        if (SingletonBase<PlayerData>.Instance.UserName == "" || 
            SingletonBase<PlayerData>.Instance.UserName == "骑手" )//打开面板时，没有设置名字，或自动设置名字
        {
            SetRandomName();
            CollectInfoEvent.SendEvent(CollectEventType.RandomNickName);
        }
    }

    public void SetState(bool state)
    {
        gameState = state;
    }

    void SetRandomName()
    {
        // The random name is saved to PlayerData at once, before the player confirms.
        SingletonBase<PlayerData>.Instance.UserName = SingletonBase<PlayerNameData>.Instance.getRandomName();
        nameInputField.text = SingletonBase<PlayerData>.Instance.UserName;
    }

    void NameValueChanged(string curName)
    {       
        if (SingletonBase<SensitiveWordData>.Instance.isVaild(curName))//名字没有敏感词
        {
            SingletonBase<PlayerData>.Instance.UserName = curName;
        }
        else
        {
            // A rejected name is never stored. The field is reset to the saved name and a tip is
            // shown.
            nameInputField.text = SingletonBase<PlayerData>.Instance.UserName;
            TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("Tips19"));
        }
    }

    public void RandomOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        SetRandomName();
    }

    public void SureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        // When gameState is true, confirming starts the game scene; when false, confirming only
        // closes the panel through UIManager.
        if (gameState)
        {       
            SceneManager.LoadScene("GameScene");
        }
        else
        {
            UIManager.Instance.HidePanel();
        }
    }
}
