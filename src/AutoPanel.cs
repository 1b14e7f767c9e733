/*
 * Shows the remaining automatic-upgrade time and lets the player watch a rewarded ad to extend it.
 * Show fills the timer text and subscribes to PlayerData.AutoUpgradeTSChange so the text follows
 * later changes, and Hide unsubscribes, so the two must stay paired. AdBtnOnclick starts the ad
 * and blocks repeat clicks until VideoCallback runs. A successful ad adds 300 seconds and pulses
 * the timer text. A failed ad load shows a tip instead.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class AutoPanel : BasePanel
{
    public TextMeshProUGUI autoTimeText;

    public TextMeshProUGUI timeDescText;
    public TextMeshProUGUI tip1Text;

    public GameObject videoIcon;
    public GameObject btnText;

    public override void Init()
    {
        base.Init();
        // Chinese builds get larger fonts (30 and 32) and other languages use 20, presumably to
        // fit longer translated text.
        timeDescText.fontSize = BuildSetting.Instance.languageType == LanguageType.Chinese ? 30 : 20;
        tip1Text.fontSize = BuildSetting.Instance.languageType == LanguageType.Chinese ? 32 : 20;
        videoIcon.SetActive(BuildSetting.Instance.IsShowBtnAdIcon);
        // When the video icon is visible, the button label shifts 21 units right to make room for
        // it; otherwise it stays centred at x 0.
        btnText.transform.localPosition = BuildSetting.Instance.IsShowBtnAdIcon ? new Vector3(21, 3, 0) : new Vector3(0, 3, 0);
    }

    public override void Show()
    {
        base.Show();
        // The text is set once here because the change event only fires on later updates, not on
        // subscription.
        autoTimeText.text = Util.SecondsToTimeStr(PlayerData.Instance.AutoUpgradeTS);
        PlayerData.Instance.AutoUpgradeTSChange += AutoTSChange;
    }

    public override void Hide()
    {
        base.Hide();
        PlayerData.Instance.AutoUpgradeTSChange -= AutoTSChange;
    }

    private void AutoTSChange(int time)
    {
        autoTimeText.text = Util.SecondsToTimeStr(time);
    }

    public void AdBtnOnclick()
    {
        // isClick stays true from the click until VideoCallback runs, so repeated taps while an ad
        // is pending are ignored.
        if(isClick == true)
        {
            return;
        }
        isClick = true;

        AdManager.Instance.PlayerAD(AdType.AddAutoTime, VideoCallback);
        AudioManager.Instance.PlaySound(SoundName.umenucl01);

        CollectInfoEvent.SendEvent(CollectEventType.AD_Compose_Click);
    }

    private void VideoCallback(bool result,bool isLoadFail)
    {
        if(result)
        {
            // The reward is 300 seconds per watched ad, added through the setter so AutoTSChange
            // refreshes the text.
            PlayerData.Instance.AutoUpgradeTS += 300;
            // The timer text grows to 1.36x over 0.17s and returns to 1x over 0.12s, starting
            // after a 0.1s delay.
            Sequence seq = DOTween.Sequence();
            seq.Append(autoTimeText.transform.DOScale(new Vector3(1.36f,1.36f,1f),0.17f).SetEase(Ease.OutSine));
            seq.Append(autoTimeText.transform.DOScale(new Vector3(1f,1f,1f),0.12f).SetEase(Ease.InSine));
            seq.SetDelay(0.1f);
            CollectInfoEvent.SendEvent(CollectEventType.AD_Compose);
        }
        else
        {
            // A refusal or a skipped ad with no load failure shows nothing; only a load failure
            // shows a tip.
            if(isLoadFail)
            {
                //加载广告失败
                TipsPanel.Instance.ShowTips(LanguageData.Instance.GetText("Tips14"));
            }
        }

        // This is reached on every outcome, so the button is usable again whether the ad succeeded
        // or not.
        isClick = false;
    }

    public void CloseBtnOnclick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        UIManager.Instance.HidePanel();
    }
}
