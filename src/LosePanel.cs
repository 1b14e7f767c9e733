/*
 * Shows the end-of-round panel for the guide rounds and pays that round's reward. Show fills the
 * texts through SetData using the level just finished, then increments PlayerData.GameLevel, plays
 * the timed entry animation and sends a round-finish event. The click handlers and VideoCallBack
 * read the incremented level: levels 2 and 3 pay coins at once, and levels 4 and 5 pay jewels
 * after a rewarded ad. AnimationGetAward plays the fly-in effect and loads MainScene one second
 * later. The isClick flag and adCount decide when another click or a failed ad may still lead to a
 * payout.
 */
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LosePanel : BasePanel
{
    public TextMeshProUGUI descText;
    public TextMeshProUGUI btnText;

    public GameObject coinIcon;
    public GameObject jewelIcon;
    public GameObject thankBtn;

    public GameObject videoIcon;        //广告视频

    /// <summary>
    /// Counts failed ad loads since the last Show; on the second failure VideoCallBack grants the
    /// reward without an ad.
    /// </summary>
    private int adCount = 0;
    /// <summary>
    /// Reward amounts: the first two are coins and the last two are jewels. SetData reads index
    /// level-1 before Show increments the level, and the payout code reads index level-2 after it,
    /// so both pick the same entry. For example, finishing at level 2 shows 1000 and pays 1000
    /// coins once GameLevel is 3.
    /// </summary>
    private int[] rewardCount = new int[] { 500, 1000, 25, 50 };

    public override void Init()
    {
        base.Init();
        // The ad icon shows only when the build setting enables it and GameLevel is above 2 when
        // Init runs.
        if (BuildSetting.Instance.IsShowBtnAdIcon && SingletonBase<PlayerData>.Instance.GameLevel > 2)
        {
            videoIcon.SetActive(true);
        }
        else
        {
            videoIcon.SetActive(false);
        }
    }

    private void Update()
    {
        // Pressing J replays the entry animation while the panel is active.
        if (Input.GetKeyDown(KeyCode.J))
        {
            ShowAnim();
        }
    }

    #region 界面弹出动画
    public GameObject iconWin;
    public GameObject iconWin2;
    public TextMeshProUGUI Desc;

    public GameObject getBtn;
    /// <summary>
    /// Resets each animated element to its start state and hides it, then schedules tweens with
    /// growing delays. Each object becomes visible in its tween's OnStart: iconWin at 0.3 s,
    /// iconWin2 at 0.48 s, Desc at 1.08 s, getBtn at 1.48 s, and thankBtn ShowGetBtnDelayTime after
    /// that.
    /// </summary>
    private void ShowAnim()
    {
        //设置状态
        iconWin.transform.localScale = new Vector3(0, 0.8f, 1);
        // iconWin2 starts high above and enlarged, ready to drop and shrink into place.
        iconWin2.transform.localPosition = new Vector3(0, 1300, 0);
        iconWin2.transform.localScale = new Vector3(2.4f, 2.3f, 1);
        Desc.gameObject.SetActive(false);
        getBtn.gameObject.SetActive(false);
        thankBtn.gameObject.SetActive(false);
        iconWin.gameObject.SetActive(false);
        iconWin2.gameObject.SetActive(false);
        #region DOTween动画
        float delayTime = 0.3f;
        // From() fades the alpha up from 0 to the image's current value.
        iconWin2.GetComponent<Image>().DOFade(0, 0.35f).From().SetDelay(delayTime);

        Sequence seq = DOTween.Sequence();
        // Squash and stretch: the x scale goes from 0 to 1.2, back to 0.9, and settles at 1 over
        // 0.61 s.
        seq.Append(iconWin.transform.DOScale(new Vector3(1.2f, 1.1f, 1), 0.36f).SetEase(Ease.InOutCirc));
        seq.Append(iconWin.transform.DOScale(new Vector3(0.9f, 0.95f, 1), 0.15f).SetEase(Ease.InOutCirc));
        seq.Append(iconWin.transform.DOScale(new Vector3(1, 1, 1), 0.1f).SetEase(Ease.OutSine));
        seq.SetDelay(delayTime).OnStart(() =>
        {
            iconWin.gameObject.SetActive(true);
        });
        delayTime += 0.18f;

        Sequence seq1 = DOTween.Sequence();
        // seq1 and seq2 share one delay, so iconWin2 drops to y 425 and settles at 445 while its
        // scale goes from 2.4 to 0.7 and back to 1.
        seq1.Append(iconWin2.transform.DOLocalMoveY(425, 0.38f).SetEase(Ease.InOutQuart));
        seq1.Append(iconWin2.transform.DOLocalMoveY(445, 0.18f).SetEase(Ease.OutQuad));
        seq1.SetDelay(delayTime).OnStart(() =>
        {
            iconWin2.gameObject.SetActive(true);
        });

        Sequence seq2 = DOTween.Sequence();
        seq2.Append(iconWin2.transform.DOScale(new Vector3(0.7f, 0.7f, 1), 0.4f).SetEase(Ease.InQuad));
        seq2.Append(iconWin2.transform.DOScale(new Vector3(1, 1, 1), 0.13f).SetEase(Ease.OutQuad));
        seq2.SetDelay(delayTime);

        delayTime += 0.6f;
        Desc.DOFade(0, 0.2f).From().SetDelay(delayTime).OnStart(() =>
        {
            Desc.gameObject.SetActive(true);
        });
        // Desc rises 18 units into place while it fades in.
        Desc.transform.DOLocalMoveY(Desc.transform.localPosition.y - 18f, 0.2f).From().SetDelay(delayTime);
        delayTime += 0.4f;

        // From() slides the button up from y -1200 to its laid-out position.
        getBtn.transform.DOLocalMoveY(-1200, 0.4f).SetEase(Ease.OutQuart).From().SetDelay(delayTime).OnStart(() =>
        {
            getBtn.gameObject.SetActive(true);
        });
        delayTime += BuildSetting.Instance.ShowGetBtnDelayTime;

        thankBtn.transform.DOLocalMoveY(-1200, 0.4f).SetEase(Ease.OutQuart).From().SetDelay(delayTime).OnStart(() =>
        {
            // Visibility is decided when this tween starts, after Show has incremented GameLevel,
            // so the button appears only from level 4 on.
            thankBtn.gameObject.SetActive(SingletonBase<PlayerData>.Instance.GameLevel >= 4);
        });
        #endregion
    }

    #endregion

    /// <summary>
    /// 设置界面数据
    /// </summary>
    public void SetData()
    {
        thankBtn.SetActive(false);

        // Guide type A and level 0 both show a plain confirm button with no reward icon;
        // HomeOnclick then loads MainScene directly.
        if (BuildSetting.Instance.GameGuideType == TestType.A)
        {
            coinIcon.SetActive(false);
            jewelIcon.SetActive(false);
            btnText.text = SingletonBase<LanguageData>.Instance.GetText("Confirm") + " ";
            btnText.transform.localPosition = Vector3.zero;
            descText.text = SingletonBase<LanguageData>.Instance.GetText("FinishGuide");
            return;
        }

        int gamelevel = SingletonBase<PlayerData>.Instance.GameLevel;
        if (gamelevel == 0)
        {
            coinIcon.SetActive(false);
            jewelIcon.SetActive(false);
            btnText.text = SingletonBase<LanguageData>.Instance.GetText("Confirm") + " ";
            btnText.transform.localPosition = Vector3.zero;
            descText.text = SingletonBase<LanguageData>.Instance.GetText("FinishGuide");
            return;
        }

        // Expects GameLevel 1 to 4 here, mapping to indexes 0 to 3.
        int reward = rewardCount[gamelevel - 1];
        descText.text = SingletonBase<LanguageData>.Instance.GetText("CompleteGuide" + gamelevel);


        // Chinese text joins the amount without a space; other languages put a space before it.
        if (BuildSetting.Instance.languageType == LanguageType.Chinese)
        {
            btnText.text = SingletonBase<LanguageData>.Instance.GetText("GetReward1") + reward;
        }
        else
        {
            btnText.text = SingletonBase<LanguageData>.Instance.GetText("GetReward1") + " " + reward;
        }
        btnText.transform.localPosition = new Vector3(-25, 0, 0);

        // Levels 1 and 2 show the coin icon and higher levels the jewel icon, matching the payout
        // type after the increment.
        coinIcon.SetActive(gamelevel <= 2);
        jewelIcon.SetActive(gamelevel > 2);

        jewelIcon.transform.localPosition = BuildSetting.Instance.languageType == LanguageType.Chinese ? new Vector3(58, -3, 0) : new Vector3(84, -3, 0);
    }

    /// <summary>
    /// 延时出现不感谢按钮
    /// </summary>
    private void ShowThankBtn()
    {
        thankBtn.SetActive(true);
    }

    public override void Show()
    {
        base.Show();

        // Reset so the two-failure fallback in VideoCallBack counts from zero each time the panel
        // opens.
        adCount = 0;
        // SetData must run before the increment below, since its text and reward index use the
        // level just finished.
        SetData();
        AudioManager.Instance.PlaySound(SoundName.Victory01);

        MonoSingletonBase<AdManager>.Instance.SendPointType(AdPointType.LoseStart);
        SingletonBase<PlayerData>.Instance.GameLevel++;

        ShowAnim();
        // The switch uses the incremented level, so case 1 reports round 0; reaching level 5 also
        // reports that the guide stage is finished.
        switch (SingletonBase<PlayerData>.Instance.GameLevel)
        {
            case 1:
                CollectInfoEvent.SendEvent(CollectEventType.Round0_finish);
                break;
            case 2:
                CollectInfoEvent.SendEvent(CollectEventType.Round1_finish);
                break;
            case 3:
                CollectInfoEvent.SendEvent(CollectEventType.Round2_finish);
                break;
            case 4:
                CollectInfoEvent.SendEvent(CollectEventType.Round3_finish);
                break;
            case 5:
                CollectInfoEvent.SendEvent(CollectEventType.Round4_finish);
                CollectInfoEvent.SendEvent(CollectEventType.Guide, "GuideStep", "FinishGuideStage");
                break;
        }
    }

    public override void Hide()
    {
        base.Hide();
        MonoSingletonBase<AdManager>.Instance.SendPointType(AdPointType.LoseEnd);
    }

    /// <summary>
    /// 点击返回主页
    /// </summary>
    public void HomeOnclick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        // Guide type A or a first-round finish (GameLevel 1 after the increment) gives no reward
        // and returns to MainScene straight away, without touching isClick.
        if (BuildSetting.Instance.GameGuideType == TestType.A || SingletonBase<PlayerData>.Instance.GameLevel == 1)
        {
            SceneManager.LoadScene("MainScene");
            return;
        }

        // isClick stays true while a reward or ad is pending, so repeated taps do nothing;
        // VideoCallBack clears it when an ad does not succeed.
        if (isClick)
            return;

        isClick = true;

        if (SingletonBase<PlayerData>.Instance.GameLevel == 2 || SingletonBase<PlayerData>.Instance.GameLevel == 3)
        {
            // Paid without an ad: level 2 gets rewardCount[0] = 500 coins and level 3 gets
            // rewardCount[1] = 1000.
            SingletonBase<PlayerData>.Instance.Coin += rewardCount[SingletonBase<PlayerData>.Instance.GameLevel - 2];
            AnimationGetAward(true);
        }
        else if (SingletonBase<PlayerData>.Instance.GameLevel == 4)
        {
            MonoSingletonBase<AdManager>.Instance.PlayerAD(AdType.GuideFinish_1, VideoCallBack);
        }
        else
        {
            MonoSingletonBase<AdManager>.Instance.PlayerAD(AdType.GuideFinish_2, VideoCallBack);
        }

        // isSendEvent lets the click event go out once; levels 4 and 5 map to the round 3 and
        // round 4 ad events.
        if (isSendEvent)
        {
            isSendEvent = false;

            if (SingletonBase<PlayerData>.Instance.GameLevel == 4)
            {
                CollectInfoEvent.SendEvent(CollectEventType.AD_Round3_Y_click);
            }
            else if (SingletonBase<PlayerData>.Instance.GameLevel == 5)
            {
                CollectInfoEvent.SendEvent(CollectEventType.AD_Round4_Y_click);
            }
        }
    }
    /// <summary>
    /// 点击返回
    /// </summary>
    public void ThankBtnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        SceneManager.LoadScene("MainScene");
        switch ( SingletonBase<PlayerData>.Instance.GameLevel)
        {
            case 4:
                CollectInfoEvent.SendEvent(CollectEventType.Round3_N);
                break;
            case 5:
                CollectInfoEvent.SendEvent(CollectEventType.Round4_N);
                break;

        }
    }

    /// <summary>
    /// 看视频领取奖励
    /// </summary>
    private void VideoCallBack(bool result, bool isLoadFail)
    {
        // On success, level 4 pays rewardCount[2] = 25 jewels and level 5 pays rewardCount[3] =
        // 50; the coin branch repeats HomeOnclick's payout for levels 2 and 3.
        if (result)
        {
            if (SingletonBase<PlayerData>.Instance.GameLevel == 2 || SingletonBase<PlayerData>.Instance.GameLevel == 3)
            {
                SingletonBase<PlayerData>.Instance.Coin += rewardCount[SingletonBase<PlayerData>.Instance.GameLevel - 2];
                AnimationGetAward(true);
            }
            else
            {
                SingletonBase<PlayerData>.Instance.Jewel += rewardCount[SingletonBase<PlayerData>.Instance.GameLevel - 2];
                AnimationGetAward(false);
            }

            if (SingletonBase<PlayerData>.Instance.GameLevel == 4)
            {
                CollectInfoEvent.SendEvent(CollectEventType.AD_Round3_Y);
            }
            else if (SingletonBase<PlayerData>.Instance.GameLevel == 5)
            {
                CollectInfoEvent.SendEvent(CollectEventType.AD_Round4_Y);
            }
        }
        else
        {
            // Clearing isClick lets the player press the button again after an ad that did not
            // finish.
            isClick = false;
            if (isLoadFail)
            {
                //如果 直接获得奖励
                adCount++;
                // After the second failed load the reward is granted anyway, and isClick is set
                // again so later clicks are ignored.
                if (adCount > 1)
                {
                    isClick = true;
                    if (SingletonBase<PlayerData>.Instance.GameLevel == 2 || SingletonBase<PlayerData>.Instance.GameLevel == 3)
                    {
                        SingletonBase<PlayerData>.Instance.Coin += rewardCount[SingletonBase<PlayerData>.Instance.GameLevel - 2];
                        AnimationGetAward(true);
                    }
                    else
                    {
                        SingletonBase<PlayerData>.Instance.Jewel += rewardCount[SingletonBase<PlayerData>.Instance.GameLevel - 2];
                        AnimationGetAward(false);
                    }
                }
            }
        }
    }

    private void AnimationGetAward(bool isCoin)
    {
        // The fly-in effect plays only if an InfoBar exists under this panel, starting from the
        // matching icon's position.
        InfoBar infoBar = transform.GetComponentInChildren<InfoBar>();
        if (infoBar != null)
        {
            if (isCoin)
                infoBar.PlayGetCoinAnimation(coinIcon.transform.position, false);
            else
                infoBar.PlayGetJewelAnimation(jewelIcon.transform.position, true);
        }
        // A one-second empty interval lets the award effect play before the callback loads
        // MainScene.
        Sequence seq = DOTween.Sequence();
        seq.PrependInterval(1.0f);
        seq.AppendCallback(() => { SceneManager.LoadScene("MainScene"); });

        AudioManager.Instance.PlaySound(SoundName.GetAward);
    }

}
