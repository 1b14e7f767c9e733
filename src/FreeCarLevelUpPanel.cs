/*
 * Offers a free upgrade of the car on a seat, granted only after a rewarded ad. SetData must run
 * before the panel is used: it stores the seat and target car and fills both car cards. Depending
 * on the build's ad test group, it then shows either the ad button with a delayed close button or
 * a plain confirm button. A successful ad closes the panel and asks SeatPanel to place the
 * upgraded car.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using PathologicalGames;

public class FreeCarLevelUpPanel : BasePanel
{
  public static FreeCarLevelUpPanel Instance;
  public Image leftCarImage;
  public Image rightCarImage;
  public TextMeshProUGUI leftNameText;
  public TextMeshProUGUI rightNameText;
  public TextMeshProUGUI leftLevelText;
  public TextMeshProUGUI rightLevelText;
  public TextMeshProUGUI descText;
  public RectTransform btnText;

  public GameObject btnAd;
  public GameObject btnSure;
  public GameObject btnClose;
  public GameObject videoIcon;

  private int seatIndex;
  private int upCarId;
  private int adCount;

  public override void Init()
  {
    base.Init();
    Instance = this;
    videoIcon.SetActive(BuildSetting.Instance.IsShowBtnAdIcon);
    btnText.transform.localPosition = BuildSetting.Instance.IsShowBtnAdIcon ? new Vector3(0, -9, 0) : new Vector3(0, 0, 0);
  }

  public void SetData(int leftCarId, int rightCarId, int seatIndex)
  {
    this.seatIndex = seatIndex;
    this.upCarId = rightCarId;
    leftCarImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.CarAtlas, SingletonBase<CarData>.Instance.GetIcon(leftCarId));
    leftCarImage.SetNativeSize();
    rightCarImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.CarAtlas, SingletonBase<CarData>.Instance.GetIcon(rightCarId));
    rightCarImage.SetNativeSize();
    leftNameText.text = SingletonBase<LanguageData>.Instance.GetText(SingletonBase<CarData>.Instance.GetName(leftCarId.ToString()));
    rightNameText.text = SingletonBase<LanguageData>.Instance.GetText(SingletonBase<CarData>.Instance.GetName(rightCarId.ToString()));
    // The car id doubles as its level, so car 5 shows as Lv.5.
    leftLevelText.text = "Lv." + leftCarId;
    rightLevelText.text = "Lv." + rightCarId;
    // The upgrade timestamp is stored when the offer is filled in, before the player accepts or
    // declines it.
    SingletonBase<PlayerData>.Instance.LastFreeCarUpgradeTS = Util.DateTime2TimeStamp(System.DateTime.Now);
    float y = BuildSetting.Instance.languageType == LanguageType.English ? 0 : 7;
    // This overrides the label position set in Init, so after SetData the label height depends
    // only on the language.
    btnText.localPosition = new Vector3(0, y, 0);
    if (BuildSetting.Instance.ADShowType == TestType.A)
    {
      descText.text = SingletonBase<LanguageData>.Instance.GetText("CarLevelUp");
    }
    else
    {
      descText.text = SingletonBase<LanguageData>.Instance.GetText("CarLevelUpSuccess");
    }
    btnClose.SetActive(false);
    if (BuildSetting.Instance.ADShowType == TestType.A)
    {
      btnAd.SetActive(true);
      btnSure.SetActive(false);
      // In group A the close button appears only after ShowGetBtnDelayTime seconds, through a
      // name-based Invoke of ShowCloseBtn.
      Invoke("ShowCloseBtn", BuildSetting.Instance.ShowGetBtnDelayTime);
    }
    else
    {
      btnAd.SetActive(false);
      btnSure.SetActive(true);
    }
  }

  void ShowCloseBtn()
  {
    btnClose.SetActive(true);
  }

  public override void Show()
  {
    base.Show();
    adCount = 0;
    MonoSingletonBase<AdManager>.Instance.SendPointType(AdPointType.FreeCarLevelUpStart);
  }

  public override void Hide()
  {
    base.Hide();
    MonoSingletonBase<AdManager>.Instance.SendPointType(AdPointType.FreeCarLevelUpEnd);
  }



  public void CloseOnClick()
  {
    // When the build sets IsShowAdReward, the close button starts the ad instead of closing the
    // panel.
    if (BuildSetting.Instance.IsShowAdReward)
    {
      VideoOnClick();
      return;
    }
    if (isClick) return;
    MonoSingletonBase<UIManager>.Instance.HidePanel();
    AudioManager.Instance.PlaySound(SoundName.umenucl01);
    CollectInfoEvent.SendEvent(CollectEventType.Vehicle);
  }

  public void VideoOnClick()
  {
    if (isClick) return;
    isClick = true;
    AudioManager.Instance.PlaySound(SoundName.umenucl01);
    MonoSingletonBase<AdManager>.Instance.PlayerAD(AdType.FreeCarLevelUp, VideoCallBack);
    if (isSendEvent)
    {
      isSendEvent = false;
      CollectInfoEvent.SendEvent(CollectEventType.AD_FreeCarLevelUp_Click);
    }
  }

  private void VideoCallBack(bool result, bool isLoadFail)
  {
    if (result)
    {
      MonoSingletonBase<UIManager>.Instance.HidePanel();
      SeatPanel.Instance.BuyCarFreeLevelUp(seatIndex, upCarId);
      CollectInfoEvent.SendEvent(CollectEventType.FreeCarLevelUp, new string[] { "CarId", upCarId.ToString() });
      CollectInfoEvent.SendEvent(CollectEventType.AD_FreeCarLevelUp);
    }
    else
    {
      // A failed ad unlocks the buttons. A second load failure within one showing closes the
      // panel, since adCount is reset only in Show.
      isClick = false;
      if (isLoadFail)
      {
        adCount++;
        if (adCount > 1)
        {
          MonoSingletonBase<UIManager>.Instance.HidePanel();
        }
      }
    }
  }
}
