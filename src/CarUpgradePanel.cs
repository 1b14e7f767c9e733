/*
 * Shows the newly unlocked car (PlayerData.MaxCarId) with its level and bonus texts, and handles
 * the reward buttons. Show fills the texts and resets which buttons are visible. VideoOnClick, or
 * CloseOnClick when IsShowAdReward is on, plays a CarUpgrade ad, and the ad's outcome arrives in
 * VideoCallback. A watched ad adds 25 Jewel. For cars up to 7 the panel then closes through
 * AnimationGetAward's one-second delay; above 7, the start button replaces the ad button. The
 * inherited isClick flag blocks repeat taps while an ad or a close is pending.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CarUpgradePanel : BasePanel
{
    public Image carImage;

    public TextMeshProUGUI nameText;
    public TextMeshProUGUI descText;
    public TextMeshProUGUI coinBtnText;

    public TextMeshProUGUI speedText;

    public GameObject adBtn;
    public GameObject sureBtn;
    public GameObject startBtn;
    public GameObject coinBtn;
    public GameObject btnThank;

    /// <summary>
    /// Failed ad loads since the last Show; the second one closes the panel.
    /// </summary>
    private int adCount;
    private int coinCount;

    public GameObject videoIcon;
    public GameObject btnText;

    public override void Init()
    {
        base.Init();
        videoIcon.SetActive(BuildSetting.Instance.IsShowBtnAdIcon);
        // The label moves down 9 units to make room when the video icon is shown, and is centred
        // otherwise.
        if (BuildSetting.Instance.IsShowBtnAdIcon)
        {
            btnText.transform.localPosition = new Vector3(0, -9, 0);
        }
        else
        {
            btnText.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    public override void Show()
    {
        base.Show();
        adCount = 0;
        carImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.CarAtlas, CarData.Instance.GetIcon(PlayerData.Instance.MaxCarId));
        // SetNativeSize gives the image the pixel size of the current car's sprite.
        carImage.SetNativeSize();

        nameText.text = "lv" + PlayerData.Instance.MaxCarId + " " + LanguageData.Instance.GetText(CarData.Instance.GetName(PlayerData.Instance.MaxCarId.ToString()));
        // 5 percent per car level: MaxCarId 4 gives 5 * 4 = 20, shown as "20%".
        float perCoinAdd = 5f * PlayerData.Instance.MaxCarId;
        descText.text = string.Format(LanguageData.Instance.GetText(("CarOperate")), perCoinAdd) + "%";
        string text = LanguageData.Instance.GetText("AddSpeed") + "%";

        // The localized text gets "%" appended first, then MaxCarId * 2 is its format argument, so
        // car 4 shows 8.
        speedText.text = string.Format(text, PlayerData.Instance.MaxCarId * 2);

        CollectInfoEvent.SendEvent(CollectEventType.CarUnLock, "CarId", PlayerData.Instance.MaxCarId.ToString());
        // The sure button shows only while MaxCarId is 7 or less, the same limit VideoCallback
        // uses to choose between closing and showing the start button.
        sureBtn.SetActive(PlayerData.Instance.MaxCarId <= 7);
        startBtn.SetActive(false);
        adBtn.SetActive(true);
        coinBtn.SetActive(false);
        btnThank.SetActive(false);
        // The thanks button appears only after the configured delay; VideoCallback may cancel and
        // reschedule it.
        Invoke("ShowThankBtn", BuildSetting.Instance.ShowGetBtnDelayTime);
        PlayerData.Instance.isUnlock = true;
    }

    private void ShowThankBtn()
    {
        btnThank.SetActive(true);
    }

    public void GetOnClick()
    {
        if (isClick) return;
        isClick = true;
        UIManager.Instance.HidePanel();
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
    }

    private void VideoCallback(bool result, bool isLoadFail)
    {
        if (result)
        {
            PlayerData.Instance.Jewel += 25;
            CollectInfoEvent.SendEvent(CollectEventType.AD_UnLockNewCar);
            if (PlayerData.Instance.MaxCarId > 7)
            {
                AnimationGetAward(false);
                adBtn.SetActive(false);
                startBtn.SetActive(true);
                // Cancelling first stops the invoke scheduled in Show from revealing the thanks
                // button early, so it appears 2 seconds after the reward.
                CancelInvoke("ShowThankBtn");
                btnThank.SetActive(false);
                Invoke("ShowThankBtn", 2.0f);
            }
            else
            {
                // The panel closes after the award animation, so the click lock stays on until
                // the next Show clears it.
                AnimationGetAward(true);
                return;
            }
        }
        else
        {
            if (isLoadFail)
            {
                // Only load failures count; a declined or unfinished ad just frees the buttons for
                // another try.
                adCount++;
                if (adCount > 1)
                {
                    isClick = true;
                    UIManager.Instance.HidePanel();
                }
            }
        }

        // This runs after the other branches, so it also clears the flag set just before HidePanel
        // on the second failed load.
        isClick = false;
    }

    public void VideoOnClick()
    {
        if (isClick) return;
        isClick = true;
        AdManager.Instance.PlayerAD(AdType.CarUpgrade, VideoCallback);
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        if (isSendEvent)
        {
            isSendEvent = false;
            CollectInfoEvent.SendEvent(CollectEventType.AD_UnLockNewCar_Click);
        }
    }

    public void CloseOnClick()
    {
        // With IsShowAdReward on, closing plays the ad instead, and VideoOnClick's isClick check
        // applies.
        if (BuildSetting.Instance.IsShowAdReward)
        {
            VideoOnClick();
            return;
        }
        if (isClick) return;
        UIManager.Instance.HidePanel();
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        CollectInfoEvent.SendEvent(CollectEventType.New_Car);
    }

    public void StartGameOnclick()
    {
        // Unlike the other handlers there is no isClick check here; setting it blocks the other
        // buttons while the level starts.
        isClick = true;
        
        MainPanel.Instance.LevelOnClick(false);
    }

    public void CoinBtnOnclick()
    {
        if (isClick) return;
        isClick = true;
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        PlayerData.Instance.Coin += coinCount;
        UIManager.Instance.HidePanel();
    }

    private void AnimationGetAward(bool isClose)
    {
        // InfoBar is optional; without one, only the delay, the optional close and the sound run.
        InfoBar infoBar = transform.GetComponentInChildren<InfoBar>();
        if (infoBar != null)
        {
            infoBar.PlayGetJewelAnimation(adBtn.transform.position, true);
        }

        // The close, when requested, happens one second after this call, while the award sound
        // plays at once.
        Sequence sequence = DOTween.Sequence();
        sequence.PrependInterval(1.0f);
        sequence.AppendCallback(() =>
        {
            if (isClose)
            {
                UIManager.Instance.HidePanel();
            }
        });
        AudioManager.Instance.PlaySound(SoundName.GetAward);

    }
}
