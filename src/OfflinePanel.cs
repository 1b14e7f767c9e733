/*
 * Shows the coins earned while offline and lets the player claim them as they are, triple for 10
 * jewels, or five times after a rewarded video. A shared isClick flag blocks repeat claims once
 * one has started, and completed claims play a coin animation and close the panel one second
 * later. Show starts a pulsing tween on the ad button and reveals the plain claim button only
 * after a configured delay.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
public class OfflinePanel : BasePanel
{
    public static OfflinePanel Instance;
    public TextMeshProUGUI countText;
    public TextMeshProUGUI titleText;
    public Transform adBtn;
    public Transform sureBtn;
    public GameObject videoIcon;
    public GameObject btnText;
    private decimal offlineCoinCount = 0;
    private int jewelCost = 10;
    private int adCount = 0;
    public override void Init()
    {
        base.Init();
        Instance = this;      
        videoIcon.SetActive(BuildSetting.Instance.IsShowBtnAdIcon);
        btnText.transform.localPosition = BuildSetting.Instance.IsShowBtnAdIcon ? new Vector3(0, -9, 0) : new Vector3(0, 0, 0);
    }

    public void SetData(decimal coinCount)
    {
        offlineCoinCount = coinCount;
        // When slot 2 of CharactorList is 1, the payout rises by 20%, so 1000 becomes 1200. This
        // raised amount is what the 3x and 5x multipliers later apply to.
        if (SingletonBase<PlayerData>.Instance.CharactorList[2] == 1)
        {
            offlineCoinCount *= 1.2M;
        }   
        countText.text = offlineCoinCount.Format();
        titleText.fontSize = BuildSetting.Instance.languageType == LanguageType.Chinese ? 40 : 35;      
    }

    public override void Show()
    {
        base.Show();
        adCount = 0;
        AdManager.Instance.SendPointType(AdPointType.OfflineStart);
        adBtn.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f).SetLoops(-1, LoopType.Yoyo);
        sureBtn.gameObject.SetActive(false);
        // Invoke finds ShowGetBtn by its name, so renaming that method stops the delayed reveal
        // without a compile error.
        Invoke("ShowGetBtn", BuildSetting.Instance.ShowGetBtnDelayTime);
    }

    private void ShowGetBtn()
    {
        sureBtn.gameObject.SetActive(true);
    }

    public override void Hide()
    {
        base.Hide();
        // The button's pulse stops with the panel; Show starts it again.
        adBtn.DOKill();
        adBtn.localScale = Vector3.one;
        AdManager.Instance.SendPointType(AdPointType.OfflineEnd);
    }

    public void CloseOnClick()
    {
        // When the build sets IsShowAdReward, both the close and plain claim buttons are routed to
        // the video claim instead.
        if(BuildSetting.Instance.IsShowAdReward)
        {
            VideoOnClick();
            return;
        }
        if (isClick)//防止多次点击
        {
            return;
        }
        UIManager.Instance.HidePanel();
        // Coins are added after the hide is requested, and no award animation plays on this path.
        SingletonBase<PlayerData>.Instance.Coin += offlineCoinCount;
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        CollectInfoEvent.SendEvent(CollectEventType.Offline_N);
    }
    public void NormalGetOnClick()
    {
        if (BuildSetting.Instance.IsShowAdReward)
        {
            VideoOnClick();
            return;
        }

        if (isClick)//防止多次点击
        {
            return;
        }
        SingletonBase<PlayerData>.Instance.NotAdCount++;
        // In the B ad test, while the player has watched fewer than 10 ads today and
        // isShowAdClickNormal is set, tapping the plain claim plays a video instead. NotAdCount
        // has already been incremented by then.
        if (BuildSetting.Instance.ADTpye == TestType.B && 
            SingletonBase<PlayerData>.Instance.DayAdCount < 10 
            && SingletonBase<PlayerData>.Instance.isShowAdClickNormal)
        {
            CollectInfoEvent.SendEvent(CollectEventType.AD_ForceShow, "PanelName", PanelType.OfflinePanel.ToString());
            VideoOnClick();
        }
        else
        {
            isClick = true;
            AnimationGetAward();
            SingletonBase<PlayerData>.Instance.Coin += offlineCoinCount;
            AudioManager.Instance.PlaySound(SoundName.umenucl01);
        }      
    }
    public void GetOnClick()
    {
        if (isClick)//防止多次点击
        {
            return;
        }
        if (SingletonBase<PlayerData>.Instance.Jewel < jewelCost)
        {
            // Failing the jewel check leaves isClick false, so the player can still pick another
            // option.
            isClick = false;
            TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("DiamondUnEnoug"));
            return;
        }
        isClick = true;
        SingletonBase<PlayerData>.Instance.Jewel -= jewelCost;
        // Spending 10 jewels triples the payout, so 1200 becomes 3600.
        SingletonBase<PlayerData>.Instance.Coin += offlineCoinCount * 3;
        AnimationGetAward();
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        CollectInfoEvent.SendEvent(CollectEventType.Offline_Y);
    }
    /// <summary>
    /// A true result pays five times the offline coins. On failure the buttons unlock again, and if
    /// the video failed to load, the second such failure since the last Show pays the plain amount
    /// instead, because Show resets adCount to 0.
    /// </summary>
    private void VideoCallBack(bool result, bool isLoadFail)
    {
        if (result)
        {
            SingletonBase<PlayerData>.Instance.Coin += offlineCoinCount * 5;
            AnimationGetAward(true);
            CollectInfoEvent.SendEvent(CollectEventType.AD_OfflineEarning);
        }
        else
        {
            isClick = false;
            if (isLoadFail)
            {
                adCount++;
                if (adCount > 1)
                {
                    isClick = true;
                    AnimationGetAward();
                    SingletonBase<PlayerData>.Instance.Coin += offlineCoinCount;
                }
            }
        }
    }
    public void VideoOnClick()
    {
        if (isClick)//防止多次点击
        {
            return;
        }
        // isClick is set before the ad plays so taps during playback are ignored; VideoCallBack
        // clears it on failure.
        isClick = true;       
        AdManager.Instance.PlayerAD(AdType.Offline, VideoCallBack);
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        // The click analytics event is sent only while isSendEvent is set, and the flag is cleared
        // right after.
        if (isSendEvent)
        {
            isSendEvent = false;
            CollectInfoEvent.SendEvent(CollectEventType.AD_OfflineEarning_Click);
        }
    }
    void AnimationGetAward(bool isAdd = false)
    {
        InfoBar infoBar = GetComponentInChildren<InfoBar>();
        if (infoBar != null)
        {
            // The coin animation starts from the ad button for video rewards and from the plain
            // claim button otherwise. Without an InfoBar the animation is skipped, but the delayed
            // close still runs.
            Vector3 startpos = isAdd ? adBtn.position : sureBtn.position;
            infoBar.PlayGetCoinAnimation(startpos, isAdd);
        }
        Sequence sequence = DOTween.Sequence();
        sequence.PrependInterval(1).AppendCallback(() => { UIManager.Instance.HidePanel(); });//动画中给奖励 所以展示时延迟隐藏
        AudioManager.Instance.PlaySound(SoundName.GetAward);
    }
}
