/*
 * Shows how much rotate-tip time the player has left and sells 600 more seconds, either for 10
 * jewels or for a rewarded video. While shown, it subscribes to PlayerData's RotateTipTSChange to
 * keep the countdown text current, and it unsubscribes on Hide. After Show, rotateTimeText is
 * rewritten only by that handler, including after either purchase path.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class RotateTipPanel : BasePanel
{
    public TextMeshProUGUI rotateTimeText;
    public TextMeshProUGUI timeDescText;
    public GameObject videoIcon;
    public GameObject btnText;

    int adCount;
    int jewelPrice = 10;

    public override void Init()
    {
        base.Init();
        videoIcon.SetActive(BuildSetting.Instance.IsShowBtnAdIcon);
        btnText.transform.localPosition = BuildSetting.Instance.IsShowBtnAdIcon ? new Vector3(21f, 0f, 0f) : new Vector3(0f, 0f, 0f);
    }

    public override void Show()
    {
        base.Show();
        rotateTimeText.text = Util.SecondsToTimeStr(PlayerData.Instance.RotateTipTS);
        timeDescText.fontSize = BuildSetting.Instance.languageType == LanguageType.Chinese ? 28 : 20;
        // Each Show must be paired with a Hide; two Shows in a row would attach the handler twice.
        PlayerData.Instance.RotateTipTSChange += RotateTipTSChange;
    }

    public override void Hide()
    {
        base.Hide();
        PlayerData.Instance.RotateTipTSChange -= RotateTipTSChange;
    }

    void RotateTipTSChange(int time)
    {
        rotateTimeText.text = Util.SecondsToTimeStr(time);
    }

    private void VideoCallback(bool result, bool isLoadFail)
    {
        if (result)
        {
            // 600 seconds adds ten minutes.
            PlayerData.Instance.RotateTipTS += 600;
            CollectInfoEvent.SendEvent(CollectEventType.AD_AddRotateTipTime);

            // Pulses the timer: after 0.1 s it scales to 1.36 over 0.17 s, then back to 1 over
            // 0.12 s.
            Sequence s = DOTween.Sequence();
            s.Append(rotateTimeText.transform.DOScale(new Vector3(1.36f, 1.36f, 1f), 0.17f).SetEase(Ease.OutSine));
            s.Append(rotateTimeText.transform.DOScale(new Vector3(1f, 1f, 1f), 0.12f).SetEase(Ease.InSine));
            s.SetDelay(0.1f);
        }
        else
        {
            if (isLoadFail)
            {
                TipsPanel.Instance.ShowTips(LanguageData.Instance.GetText("Tips14"));
            }
        }
        isClick = false;
    }

    public void BuyBtnOnclick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        // The check runs before the deduction, so Jewel cannot go below zero here; with exactly 10
        // jewels the purchase goes through.
        if (PlayerData.Instance.Jewel < jewelPrice)
        {
            TipsPanel.Instance.ShowTips(LanguageData.Instance.GetText("Tips20"));
            return;
        }
        PlayerData.Instance.Jewel -= jewelPrice;
        PlayerData.Instance.RotateTipTS += 600;
        CollectInfoEvent.SendEvent(CollectEventType.Instructions_Y);
    }

    public void AdBtnOnclick()
    {
        if (isClick)
        {
            return;
        }
        isClick = true;
        AdManager.Instance.PlayerAD(AdType.AddRotateTipTime, VideoCallback);
        AudioManager.Instance.PlaySound(SoundName.umenucl01);

        if (isSendEvent)
        {
            isSendEvent = false;
            CollectInfoEvent.SendEvent(CollectEventType.AD_AddRotateTipTime_Click);
        }
    }

    public void CloseBtnOnclick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        UIManager.Instance.HidePanel();
        CollectInfoEvent.SendEvent(CollectEventType.Instructions_N);
    }

}
