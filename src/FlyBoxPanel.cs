/*
 * Offers a random airdrop reward, paid for with 20 jewels or a rewarded ad. Show picks the reward
 * and resets the ad-failure count. Every successful purchase goes through GetReward, which grants
 * the reward, closes the panel and logs it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FlyBoxPanel : BasePanel
{
  public Image rewardImage;
  public TextMeshProUGUI rewardText;
  public GameObject videoIcon;
  public GameObject btnText;

  private int index;
  private int adCount;
  public override void Init()
  {
    base.Init();
    videoIcon.SetActive(BuildSetting.Instance.IsShowBtnAdIcon);
    // The label moves right to make room when the ad icon is shown.
    btnText.transform.localPosition = BuildSetting.Instance.IsShowBtnAdIcon ? new Vector3(22, 0, 0) : new Vector3(0, 0, 0);
  }

  public override void Show()
  {
    base.Show();
    adCount = 0;
    // Integer Random.Range excludes the upper bound, so index is 0 or 1, chosen once per showing.
    index = Random.Range(0, 2);
    rewardText.text = SingletonBase<LanguageData>.Instance.GetText(SingletonBase<FreeBonusData>.Instance.GetDesc(index));
    MonoSingletonBase<AdManager>.Instance.SendPointType(AdPointType.FlyBoxStart);
  }

  public override void Hide()
  {
    base.Hide();
    MonoSingletonBase<AdManager>.Instance.SendPointType(AdPointType.FlyBoxEnd);
  }

  public void JewelOnClick()
  {
    if (SingletonBase<PlayerData>.Instance.Jewel >= 20)
    {
      SingletonBase<PlayerData>.Instance.Jewel -= 20;
      GetReward(BuyType.Jewel);
      CollectInfoEvent.SendEvent(CollectEventType.Airdrop_Y);
    }
    else
    {
      TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("DiamondUnEnoug"));
    }
  }

  private void GetReward(BuyType buyType)
  {
    // Index 0 sets the earn-percent boost to 4 and adds 60 seconds. Index 1 adds 4 car boxes and
    // fires the JudgeDropRichCar event.
    if (index == 0)
    {
      SingletonBase<PlayerData>.Instance.TurnEarnCoinPercent = 4;
      SingletonBase<PlayerData>.Instance.TurnEarnCoinPercentTime += 60;
      TipsPanel.Instance.MarkShowHintId(4);
    }
    else
    {
      SingletonBase<PlayerData>.Instance.CarBoxNum += 4;
      EventManager.Trigger("JudgeDropRichCar");
      TipsPanel.Instance.MarkShowHintId(2);
    }
    AudioManager.Instance.PlaySound(SoundName.GetAward);
    MonoSingletonBase<UIManager>.Instance.HidePanel();
    CollectInfoEvent.SendEvent(CollectEventType.AirPackage, new string[] { "BuyType", buyType.ToString(), "Reward", index == 0 ? "5speed" : "4cars" });
  }

  private void VideoCallback(bool result, bool isLoadFail)
  {
    if (result)
    {
      GetReward(BuyType.Video);
      CollectInfoEvent.SendEvent(CollectEventType.AD_AirDrop);
      MonoSingletonBase<MissionCheckMgr>.Instance.CheckMission(MissionType.FlyBox, 1);
    }
    else
    {
      // Clearing isClick lets the player retry or close the panel after a failed ad.
      isClick = false;
      if (isLoadFail)
      {
        adCount++;
        // The panel closes itself on the second load failure within one showing, since adCount is
        // reset only in Show.
        if (adCount > 1)
        {
          MonoSingletonBase<UIManager>.Instance.HidePanel();
        }
      }
    }
  }

  public void VideoOnClick()
  {
    if (isClick) return;
    isClick = true;
    MonoSingletonBase<AdManager>.Instance.PlayerAD(AdType.FlyBox, VideoCallback);
    AudioManager.Instance.PlaySound(SoundName.umenucl01);
    if (isSendEvent)
    {
      isSendEvent = false;
      CollectInfoEvent.SendEvent(CollectEventType.AD_AirDrop_Click);
    }
  }

  public void CloseOnClick()
  {
    // Closing is blocked while an ad request is pending.
    if (isClick) return;
    MonoSingletonBase<UIManager>.Instance.HidePanel();
    AudioManager.Instance.PlaySound(SoundName.umenucl01);
    CollectInfoEvent.SendEvent(CollectEventType.Airdrop_N);
  }


}
