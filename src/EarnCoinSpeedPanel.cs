/*
 * Runs a panel that sells a timed coin-earning boost for jewels or a rewarded ad, with a second
 * tab that lists coin exchanges. EarnCoinSpeedPanel.Init initialises both pages. After that, the
 * boost page mirrors the player's remaining boost time through a PlayerData change event, and each
 * purchase adds time to that same counter. Show re-arms the one-time ad-click analytics event, and
 * the tab methods swap which page is visible.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class EarnCoinSpeedPage : MonoBehaviour
{
  public Image progress;
  public TextMeshProUGUI remainTime;
  private bool isClick;
  private bool isSendEvent;

  public void Init()
  {
    EarnCoinSpeedTimeChange(SingletonBase<PlayerData>.Instance.EarnCoinSpeedTime);
    SingletonBase<PlayerData>.Instance.EarnCoinSpeedTimeChange += EarnCoinSpeedTimeChange;
    isClick = false;
  }

  public void Show()
  {
    isSendEvent = true;
  }

  private void EarnCoinSpeedTimeChange(float second)
  {
    remainTime.text = Util.Seconds2Minute(second);
    // The bar is full at 30 minutes (1800 s), so 900 s remaining gives a fill of 0.5.
    progress.fillAmount = second / (60 * 30);
  }

  private void GetReward(BuyType buyType)
  {
    // Each purchase sets the boost level to 1 and extends it by 150 seconds. The on-screen timer
    // updates through the change event subscribed in Init.
    SingletonBase<PlayerData>.Instance.EarnCoinSpeed = 1;
    SingletonBase<PlayerData>.Instance.EarnCoinSpeedTime += 150;
    CollectInfoEvent.SendEvent(CollectEventType.DoubleEarning, new string[] { "BuyType", buyType.ToString() });
  }

  public void JewelOnClick()
  {
    if (SingletonBase<PlayerData>.Instance.Jewel >= 30)
    {
      SingletonBase<PlayerData>.Instance.Jewel -= 30;
      GetReward(BuyType.Jewel);
      CollectInfoEvent.SendEvent(CollectEventType.Profit_Y);
    }
    else
    {
      TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("DiamondUnEnoug"));
    }
    AudioManager.Instance.PlaySound(SoundName.umenucl01);
  }

  public void VideoOnClick()
  {
    // isClick blocks a second ad request while one is pending. VideoCallBack clears it whatever
    // the result.
    if (isClick) return;
    isClick = true;
    MonoSingletonBase<AdManager>.Instance.PlayerAD(AdType.EarnCoinSpeed, VideoCallBack);
    AudioManager.Instance.PlaySound(SoundName.umenucl01);
    // isSendEvent is re-armed only by Show, so the click event goes out at most once per showing
    // of the panel.
    if (isSendEvent)
    {
      isSendEvent = false;
      CollectInfoEvent.SendEvent(CollectEventType.AD_DoubleEarning_Click);
    }
  }

  private void VideoCallBack(bool result, bool isLoadFail)
  {
    if (result)
    {
      GetReward(BuyType.Video);
      CollectInfoEvent.SendEvent(CollectEventType.AD_DoubleEarning);
    }
    else if (isLoadFail)
    {
      TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("Tips14"));
    }
    isClick = false;
  }
}

public class EarnCoinSpeedPanel : BasePanel
{
  public static EarnCoinSpeedPanel Instance;
  public EarnCoinSpeedPage earnCoinSpeedPage;
  public ExchangeCoinPage exchangeCoinPage;

  public Button changeToEarnSpeedBtn;
  public Button changeToExchangeBtn;

  public GameObject changeToEarnSpeedBtnSelect;
  public GameObject changeToExchangeBtnSelect;

  public TextMeshProUGUI changeToEarnSpeedText;
  public TextMeshProUGUI changeToExchangeText;

  public GameObject videoIcon;
  public GameObject btnText;

  public override void Init()
  {
    Instance = this;
    earnCoinSpeedPage.Init();
    exchangeCoinPage.Init();
    videoIcon.SetActive(BuildSetting.Instance.IsShowBtnAdIcon);
    // The button label shifts right when the ad icon is shown beside it, so the two do not
    // overlap.
    btnText.transform.localPosition = BuildSetting.Instance.IsShowBtnAdIcon ? new Vector3(73, 0, 0) : new Vector3(50, 0, 0);
  }

  public override void Show()
  {
    base.Show();
    earnCoinSpeedPage.Show();
    MonoSingletonBase<AdManager>.Instance.SendPointType(AdPointType.EarnCoinSpeedStart);
  }

  public override void Hide()
  {
    base.Hide();
    MonoSingletonBase<AdManager>.Instance.SendPointType(AdPointType.EarnCoinSpeedEnd);
  }

  public void CloseOnClick()
  {
    MonoSingletonBase<UIManager>.Instance.HidePanel();
    AudioManager.Instance.PlaySound(SoundName.umenucl01);
    CollectInfoEvent.SendEvent(CollectEventType.Profit_N);
  }

  public void ChangeToEarnSpeedPage()
  {
    // The active tab's button is disabled and its label turns blue, while the other tab stays
    // clickable and white.
    earnCoinSpeedPage.gameObject.SetActive(true);
    exchangeCoinPage.gameObject.SetActive(false);

    changeToEarnSpeedBtn.interactable = false;
    changeToExchangeBtn.interactable = true;
    changeToEarnSpeedBtnSelect.SetActive(true);
    changeToExchangeBtnSelect.SetActive(false);

    changeToEarnSpeedText.color = new Color32(0, 111, 195, 255);
    changeToExchangeText.color = Color.white;
  }

  public void ChangeToExchangeSpeedPage()
  {
    earnCoinSpeedPage.gameObject.SetActive(false);
    exchangeCoinPage.gameObject.SetActive(true);

    changeToEarnSpeedBtn.interactable = true;
    changeToExchangeBtn.interactable = false;
    changeToEarnSpeedBtnSelect.SetActive(false);
    changeToExchangeBtnSelect.SetActive(true);

    changeToEarnSpeedText.color = Color.white;
    changeToExchangeText.color = new Color32(0, 111, 195, 255);
  }

}
