using UnityEngine.UI;

/// <summary>
/// Redeem-code page of the settings. A code the game knows (ExchangeCodeData) can be redeemed
/// once: it is kept in the player's list of redeemed codes and the reward page then pays each
/// reward in turn.
/// </summary>
public class ExchangeCodePage : BasePage
{
    public InputField codeInput;
    public ExchangeCodeRewardPage rewardPage;

    public override void Init()
    {
        base.Init();
        rewardPage.Init();
        rewardPage.Hide();
    }

    public override void Show()
    {
        base.Show();
        codeInput.text = "";
    }

    public void SureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        string code = codeInput.text.Trim();
        if (code == "")
        {
            TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("CodeEmpty"));
            return;
        }
        if (!SingletonBase<ExchangeCodeData>.Instance.IsCode(code))
        {
            TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("CodeUnknown"));
            return;
        }
        if (SingletonBase<PlayerData>.Instance.ExchangeCodeList.Contains(code))
        {
            TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("CodeUsed"));
            return;
        }
        SingletonBase<PlayerData>.Instance.AddExchangeCode(code);
        SingletonBase<PlayerData>.Instance.SaveData();
        Hide();
        rewardPage.Show();
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        Hide();
    }
}
