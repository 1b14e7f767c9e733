/*
 * Runs the victory screen. Show calls SetData, which works out jewel and coin rewards, fills the
 * rank rows, advances GameLevel and sends analytics events. ShowAnim then resets the view and
 * schedules a DOTween timeline that reveals the win icons, stars, rank list, reward texts and
 * buttons at growing delays. A claim goes through GetAwardOnclick, which pays the base reward, or
 * through AdOnClick and VideoCallBack, which pay adRewardTimes times as much when the video
 * succeeds. isClick blocks double payment across both paths, and AnimationGetAward ends the screen
 * by loading MainScene.
 */
using DG.Tweening;
using Telretor.Application.Managers;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 获胜界面
/// </summary>
public class WinPanel : BasePanel
{
    public TextMeshProUGUI jewelCountTxt;
    public TextMeshProUGUI coinCountTxt;
    public Transform getBtnTransform;
    public Transform adBtnTransform;
    public Transform rankItemContainer;
    /// <summary>
    /// SetData reads GameLevel into this before incrementing it, so it holds the level just
    /// cleared.
    /// </summary>
    public int winLevel;
    public Transform star;
    /// <summary>
    /// The initial value 2 is overwritten in SetData before it is ever paid.
    /// </summary>
    private int rewardCount = 2;
    /// <summary>
    /// Holds the coins actually paid out. This differs from the figure shown in coinCountTxt, which
    /// SetData works out separately.
    /// </summary>
    private decimal rewardCoinCount;
    /// <summary>
    /// Multiplies both rewards when the rewarded video succeeds.
    /// </summary>
    private int adRewardTimes = 5;
    private int rankIndex;
    /// <summary>
    /// Counts ad load failures since Show. The second failure pays the base reward.
    /// </summary>
    private int adCount;
    public GameObject iconWin;
    public GameObject iconWin2;
    public TextMeshProUGUI Desc;
    public CanvasGroup CoinContent;
    public CanvasGroup JewelContent;
    public GameObject caidaiEff;
    /// <summary>
    /// Sets the upper bound for the GameLevel clamp in SetData.
    /// </summary>
    private int MaxLevel = 3000;

    public override void Init()
    {
        base.Init();
    }
    public override void Show()
    {
        base.Show();
        // SetData must run before the Progress counters are zeroed below, because it sends
        // killCount and reviveCount in the EndPlay event and uses killCount for the distance
        // mission.
        SetData();
        adCount = 0;
        AdManager.Instance.SendPointType(AdPointType.WinStart);
        AudioManager.Instance.StopAll();
        AudioManager.Instance.PlaySound(SoundName.Victory01);
        Progress.killCount = 0;
        Progress.reviveCount = 0;
        ShowAnim();
    }

    /// <summary>
    /// Puts every animated element in its pre-animation state: iconWin is flattened to zero width,
    /// iconWin2 sits at y 1300 and enlarged, and everything is hidden so the tween OnStart
    /// callbacks can reveal each piece at its time.
    /// </summary>
    void ResetAnim()
    {
        iconWin.transform.localScale = new Vector3(0, 0.8f, 1);
        iconWin2.transform.localPosition = new Vector3(0, 1300, 0);
        iconWin2.transform.localScale = new Vector3(2.4f, 2.3f, 1);
        caidaiEff.SetActive(false);
        rankItemContainer.gameObject.SetActive(false);
        iconWin.gameObject.SetActive(false);
        iconWin2.gameObject.SetActive(false);
        adBtnTransform.gameObject.SetActive(false);
        getBtnTransform.gameObject.SetActive(false);
    }

    void ShowAnim()
    {
        ResetAnim();
        // showTime is a running offset in seconds. Each block starts at it and then adds its own
        // slot, so lengthening a step shifts everything after it. Traced: iconWin starts at 0.3,
        // iconWin2 at 0.72, the stars at 2.07, 2.32 and 2.57, the rank list at 3.32, Desc at 4.62,
        // jewels at 4.82, coins at 5.02 and the ad button at 5.42.
        float showTime = 0.3f;
        // From() tweens from alpha 0 back to the current alpha, so the image fades in.
        iconWin2.GetComponent<Image>().DOFade(0, 0.35f).From().SetDelay(showTime);
        var iconWinSeq = DOTween.Sequence();
        iconWinSeq.Append(iconWin.transform.DOScale(new Vector3(1.2f, 1.1f, 1), 0.36f).SetEase(Ease.InOutCirc));
        iconWinSeq.Append(iconWin.transform.DOScale(new Vector3(0.9f, 0.95f, 1), 0.15f).SetEase(Ease.InOutCirc));
        iconWinSeq.Append(iconWin.transform.DOScale(new Vector3(1, 1, 1), 0.1f).SetEase(Ease.OutSine));
        iconWinSeq.SetDelay(showTime).OnStart(() => { iconWin.gameObject.SetActive(true); });
        showTime = showTime + 0.42f;
        var iconWin2MoveSeq = DOTween.Sequence();
        iconWin2MoveSeq.Append(iconWin2.transform.DOLocalMoveY(460, 0.38f).SetEase(Ease.InOutQuart));
        iconWin2MoveSeq.Append(iconWin2.transform.DOLocalMoveY(480, 0.18f).SetEase(Ease.OutQuad));
        iconWin2MoveSeq.SetDelay(showTime).OnStart(() => { iconWin2.gameObject.SetActive(true); });
        var iconWin2ScaleSeq = DOTween.Sequence();
        iconWin2ScaleSeq.Append(iconWin2.transform.DOScale(new Vector3(0.7f, 0.7f, 1), 0.4f).SetEase(Ease.InQuad));
        iconWin2ScaleSeq.Append(iconWin2.transform.DOScale(new Vector3(1f, 1f, 1), 0.13f).SetEase(Ease.OutQuad));
        iconWin2ScaleSeq.SetDelay(showTime);
        // This timeline is separate from showTime: after a fixed 1 s the ribbon effect switches
        // on.
        var caidaiSeq = DOTween.Sequence();
        caidaiSeq.AppendInterval(1f);
        caidaiSeq.OnComplete(() => { caidaiEff.SetActive(true); });
        //小星星ui写法
        for (int i = 0; i < 3; i++)
        {
            // All shine effects start off. Each earned star turns its own shine on when its sweep
            // begins.
            star.GetChild(i).Find("SaoGuang").gameObject.SetActive(false);
        }
        showTime += 1.35f;
        int finishMissionCount = GamePanel.Instance.completeMissonsCount;
        for (int i = 0; i < 3; i++)
        {
            // Star i counts as earned when i+1 <= completeMissonsCount. With 2 missions, stars 0
            // and 1 turn white and animate, and star 2 turns black and only fades in.
            if (i + 1 <= finishMissionCount)
            {
                Transform starTrans = star.GetChild(i);
                starTrans.GetComponent<Image>().color = Color.white;
                float maskOffset = 0;
                // Tweens a local float from 0 to 1 and writes it each update as the vertical
                // _MaskTex offset, which sweeps the mask across the shine once. Because maskOffset
                // and starTrans are declared inside the loop, each star's closures keep their own
                // copies.
                DOTween.To(() => maskOffset, x => maskOffset = x, 1, 0.55f).SetDelay(showTime + 0.1f)
                    .OnStart(() => { starTrans.Find("SaoGuang").gameObject.SetActive(true); })
                    .OnUpdate(() =>
                    {
                        starTrans.Find("SaoGuang").GetComponent<Renderer>().material
                            .SetTextureOffset("_MaskTex", new Vector2(0, maskOffset));
                    });
                starTrans.GetComponent<Image>().DOFade(0, 0.2f).From().SetDelay(showTime);
                // The star slides up into place from 18 units below its resting y.
                starTrans.DOLocalMoveY(starTrans.transform.localPosition.y - 18, 0.2f).From().SetDelay(showTime);
                var scaleTarget = starTrans.transform.localScale;
                var starPopSeq = DOTween.Sequence();
                // Pop: the star grows by 0.16, settles back, then wobbles to 8, -16, 8 and 0
                // degrees.
                starPopSeq.Append(starTrans.transform.DOScale(new Vector3(scaleTarget.x + 0.16f, scaleTarget.y + 0.16f, 1), 0.17f)
                    .SetEase(Ease.OutSine));
                starPopSeq.Append(starTrans.transform.DOScale(new Vector3(scaleTarget.x, scaleTarget.y, 1), 0.12f)
                    .SetEase(Ease.InSine));
                starPopSeq.Append(starTrans.transform.DOLocalRotate(new Vector3(0, 0, 8), 0.05f));
                starPopSeq.Append(starTrans.transform.DOLocalRotate(new Vector3(0, 0, -16), 0.1f));
                starPopSeq.Append(starTrans.transform.DOLocalRotate(new Vector3(0, 0, 8), 0.1f));
                starPopSeq.Append(starTrans.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.05f));
                starPopSeq.SetDelay(showTime);
            }
            else
            {
                Transform starTrans = star.GetChild(i);
                starTrans.Find("SaoGuang").gameObject.SetActive(false);
                starTrans.GetComponent<Image>().color = Color.black;
                starTrans.GetComponent<Image>().DOFade(0, 0.2f).From().SetDelay(showTime);
            }

            // Each star gets a 0.25 s slot, so earned and unearned stars appear one after another.
            showTime = showTime + 0.25f;
        }

        showTime = showTime + 0.5f;
        var rankSeq = DOTween.Sequence();
        // The rank rows are only activated and animated when this interval completes.
        rankSeq.AppendInterval(showTime).OnComplete(() =>
        {
            rankItemContainer.gameObject.SetActive(true);
            rankAnimation();
        });
        showTime = showTime + 1.3f;
        Desc.DOFade(0, 0.2f).From().SetDelay(showTime);
        var DescSeq = DOTween.Sequence();
        DescSeq.Append(Desc.transform.DOScale(new Vector3(1.16f, 1.16f, 1), 0.17f).SetEase(Ease.OutSine));
        DescSeq.Append(Desc.transform.DOScale(new Vector3(1f, 1f, 1), 0.12f).SetEase(Ease.InSine));
        DescSeq.SetDelay(showTime);
        showTime += 0.2f;
        JewelContent.DOFade(0, 0.2f).From().SetDelay(showTime);
        JewelContent.transform.DOLocalMoveY(JewelContent.transform.localPosition.y - 18, 0.2f).From()
            .SetDelay(showTime);
        showTime += 0.2f;
        CoinContent.DOFade(0, 0.2f).From().SetDelay(showTime);
        CoinContent.transform.DOLocalMoveY(CoinContent.transform.localPosition.y - 18, 0.2f).From()
            .SetDelay(showTime);
        showTime += 0.4f;
        adBtnTransform.transform.DOLocalMoveY(-1200, 0.4f).From().SetEase(Ease.OutQuart).SetDelay(showTime)
            .OnStart(() => { adBtnTransform.gameObject.SetActive(true); });
        // The build setting controls how long after the ad button the get button slides in.
        showTime += BuildSetting.Instance.ShowGetBtnDelayTime;
        getBtnTransform.transform.DOLocalMoveY(-1200, 0.4f).From().SetEase(Ease.OutQuart).SetDelay(showTime)
            .OnStart(() => { getBtnTransform.gameObject.SetActive(true); });
        float timeCount = 0;
        // A dummy 2.3 s tween that loops forever. After a 2 s delay, each loop completion replays
        // the shine sweep on the earned stars. The DOTween.KillAll in AnimationGetAward stops it.
        DOTween.To(() => timeCount, (a) => timeCount = a, 1, 2.3f).OnStepComplete(() =>
        {
            for (int i = 0; i < 3; i++)
            {
                if (i + 1 <= finishMissionCount)
                {
                    Transform starTrans = star.GetChild(i);
                    float maskOffset = 0;
                    DOTween.To(() => maskOffset, x => maskOffset = x, 1, 0.55f).OnUpdate(() =>
                    {
                        starTrans.Find("SaoGuang").GetComponent<Renderer>().material
                            .SetTextureOffset("_MaskTex", new Vector2(0, maskOffset));
                    });
                }
            }
        }).SetLoops(-1).SetDelay(2);
    }

    public override void Hide()
    {
        base.Hide();
        // ResetAnim hides everything again so the next Show starts from the hidden layout.
        ResetAnim();
        AdManager.Instance.SendPointType(AdPointType.WinEnd);
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    private void SetData()
    {
        setRank();
        // winLevel is captured before GameLevel is incremented further down.
        winLevel = SingletonBase<PlayerData>.Instance.GameLevel;
        // Jewels are those collected in the run plus 2, plus 3 more when CharactorList[Jewel] is
        // 1. For example, 4 collected with that entry set gives 9.
        rewardCount = GamePanel.Instance.gameJewelCount;
        rewardCount = rewardCount + 2;
        if (SingletonBase<PlayerData>.Instance.CharactorList[(int)ActorType.Jewel] == 1)
        {
            rewardCount = rewardCount + 3;
        }

        jewelCountTxt.text = "x" + rewardCount;
        // The displayed coins are the run's coins times the car earn speed, with x1.2 and x1.5
        // bonuses. For example, 100 coins at speed 2 with both bonuses shows 360.
        decimal coinCount = GamePanel.Instance.progress.coinCount * SingletonBase<CarHelper>.Instance.GetCarEarnSpeed();
        if (SingletonBase<PlayerData>.Instance.CharactorList[1] == 1)
        {
            coinCount = coinCount * 1.2m;
        }

        if (SingletonBase<PlayerData>.Instance.CharactorList[(int)ActorType.Coin] == 1)
        {
            coinCount = coinCount * 1.5m;
        }

        coinCountTxt.text = Util.Format((coinCount));
        var playerPosition = CharactersManager.GetPlayerPosition();
        // The paid coins start from half the run's coins times the earn speed, scaled by finishing
        // position: x2 for first, x1.5 for second, x1 otherwise. First place also bumps
        // RankWinCount. For example, 100 coins at speed 2 in first place gives 50*2*2 = 200 before
        // the bonuses below.
        switch (playerPosition)
        {
            case 1:
                SingletonBase<PlayerData>.Instance.RankWinCount++;
                rewardCoinCount = (GamePanel.Instance.progress.coinCount / 2) *
                                  SingletonBase<CarHelper>.Instance.GetCarEarnSpeed() * 2;
                break;
            case 2:
                rewardCoinCount = (GamePanel.Instance.progress.coinCount / 2) *
                                  SingletonBase<CarHelper>.Instance.GetCarEarnSpeed() * 1.5m;
                break;
            default:
                rewardCoinCount = (GamePanel.Instance.progress.coinCount / 2) *
                                  SingletonBase<CarHelper>.Instance.GetCarEarnSpeed();
                break;
        }

        if (SingletonBase<PlayerData>.Instance.CharactorList[1] == 1)
        {
            rewardCoinCount = rewardCoinCount * 1.2m;
        }

        if (SingletonBase<PlayerData>.Instance.CharactorList[(int)ActorType.Coin] == 1)
        {
            rewardCoinCount = rewardCoinCount * 1.5m;
        }

        // The next level is clamped to 1..MaxLevel, so a player at 3000 stays at 3000.
        int curLevel = SingletonBase<PlayerData>.Instance.GameLevel + 1;
        curLevel = Mathf.Clamp(curLevel, 1, MaxLevel);
        SingletonBase<PlayerData>.Instance.GameLevel = curLevel;
        CollectInfoEvent.SendEvent(CollectEventType.PassStage,
            new string[] { "GameLevel", winLevel.ToString() });
        if (!SingletonBase<PlayerData>.Instance.IsFinshGuide)
        {
            CollectInfoEvent.SendEvent(CollectEventType.Guide,
                new string[] { "GuideStep", "FinishGuideStage" });
        }

        CollectInfoEvent.SendEvent(CollectEventType.EndPlay,
            new string[]
            {
                "Kill", Progress.killCount.ToString(), "Revive",
                Progress.reviveCount.ToString(), "Rank", rankIndex.ToString()
            });

        getBtnTransform.gameObject.SetActive(false);
        // The get button appears after 2 s; ShowAnim's tween also activates it when its slide
        // starts.
        Invoke(nameof(ShowGetBtn), 2f);
        // Only TestType.B distance builds report kills to the distance mission.
        if (BuildSetting.Instance.DistanceGameTpye == TestType.B)
        {
            MissionCheckMgr.Instance.CheckDisctanceMission(MissionType.DistanceGameKill, Progress.killCount);
        }
    }

    void ShowGetBtn()
    {
        getBtnTransform.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fills nine rank rows. Rows up to the player's position take aiName from
    /// CharactersManager.characters by index, and the rest get random names. For example, at rank
    /// 3, rows 1-3 use characters[0..2] and rows 4-9 are random.
    /// </summary>
    void setRank()
    {
        rankIndex = CharactersManager.GetPlayerPosition();
        for (int i = 0; i < 9; i++)
        {
            string charactorName = null;
            if (i + 1 > rankIndex)
            {
                charactorName = SingletonBase<PlayerNameData>.Instance.getRandomName();
            }
            else
            {
                charactorName = CharactersManager.characters[i].aiName;
            }

            rankItemContainer.GetChild(i).GetComponent<RankItem>().SetData((i + 1), charactorName);
        }
    }

    void rankAnimation()
    {
        int myRank = CharactersManager.GetPlayerPosition();
        // Ranks 1-3 pass a time of 0.2 to RankMove, lower ranks 0.3. Only the player's row,
        // flagged true, and the rows below it move, while the rows above stay still.
        float time = myRank < 4 ? 0.2f : 0.3f;
        for (int i = 0; i < 9; i++)
        {
            RankItem rankItem = rankItemContainer.GetChild(i).GetComponent<RankItem>();
            if (i + 1 == myRank)
            {
                rankItem.RankMove(true, i, time);
            }
            else if (i + 1 > myRank)
            {
                rankItem.RankMove(false, i, time);
            }
        }
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    public void GetAwardOnclick()
    {
        // When the build shows ad rewards, the plain get button also goes through the ad path.
        if (BuildSetting.Instance.IsShowAdReward)
        {
            AdOnClick();
        }
        else
        {
            if(isClick)
            {
                return;
            }
            // NotAdCount is incremented before the forced-ad check, so it counts even when the
            // click becomes an ad.
            SingletonBase<PlayerData>.Instance.NotAdCount++;
            // In TestType.B builds, when fewer than 10 ads have played today and
            // isShowAdClickNormal is set, the click plays an ad instead of paying the base reward.
            if (BuildSetting.Instance.ADTpye == TestType.B)
            {
                //判断是否需要强弹广告
                if (SingletonBase<PlayerData>.Instance.DayAdCount < 10)
                {
                    if (SingletonBase<PlayerData>.Instance.isShowAdClickNormal)
                    {
                        CollectInfoEvent.SendEvent(CollectEventType.AD_ForceShow,
                            new string[] { "PanelName", PanelType.WinPanel.ToString() });
                        AdOnClick();
                        return;
                    }
                }
            }
            // isClick is set before paying, so a repeated click returns at the guard above.
            isClick = true;
            SingletonBase<PlayerData>.Instance.Jewel = SingletonBase<PlayerData>.Instance.Jewel + rewardCount;
            SingletonBase<PlayerData>.Instance.Coin = SingletonBase<PlayerData>.Instance.Coin + rewardCoinCount;
            AnimationGetAward();
            AudioManager.Instance.PlaySound(SoundName.umenucl01);
            CollectInfoEvent.SendEvent(CollectEventType.General);
        }
    }

    public void AdOnClick()
    {
        if (isClick)
        {
            return;
        }

        isClick = true;
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        AdManager.Instance.PlayerAD(AdType.WinLevelGame, VideoCallBack);
        // AD_StageEnd_Click is sent only once while isSendEvent stays false.
        if (isSendEvent)
        {
            isSendEvent = false;
            CollectInfoEvent.SendEvent(CollectEventType.AD_StageEnd_Click);
        }
    }

    private void VideoCallBack(bool result, bool isLoadFail)
    {
        if (result)
        {
            // A successful video pays adRewardTimes times the base reward. For example, 9 jewels
            // becomes 45.
            SingletonBase<PlayerData>.Instance.Jewel =
                SingletonBase<PlayerData>.Instance.Jewel + rewardCount * adRewardTimes;
            SingletonBase<PlayerData>.Instance.Coin = SingletonBase<PlayerData>.Instance.Coin +
                                                      rewardCoinCount * adRewardTimes;
            AnimationGetAward(true);
            CollectInfoEvent.SendEvent(CollectEventType.AD_StageEnd);
        }
        else
        {
            // A failed video clears isClick so either button can be pressed again.
            isClick = false;
            if (isLoadFail)
            {
                adCount++;
                // The second load failure since Show pays the base reward instead and locks the
                // buttons. A failure that is not a load failure only re-enables clicking.
                if (adCount > 1)
                {
                    isClick = true;
                    SingletonBase<PlayerData>.Instance.Jewel = SingletonBase<PlayerData>.Instance.Jewel + rewardCount;
                    SingletonBase<PlayerData>.Instance.Coin = SingletonBase<PlayerData>.Instance.Coin+rewardCoinCount;
                    AnimationGetAward();
                }
            }
        }
    }

    /***领取奖励的动画***/
    void AnimationGetAward(bool isAdd = false)
    {
        InfoBar infoBar = transform.GetComponentInChildren<InfoBar>();
        if (infoBar != null)
        {
            // The reward icons fly from the button that was used: the ad button when isAdd is
            // true, else the get button.
            Vector3 getPosition = isAdd
                ? adBtnTransform.transform.position
                : getBtnTransform.transform.position;
            infoBar.PlayGetJewelAnimation(getPosition,isAdd);
            infoBar.PlayGetCoinAnimation(getPosition,isAdd);
        }

        // One second later it kills all tweens, including the looping star shine, restores
        // timeScale to 1 and loads MainScene.
        Sequence sequence = DOTween.Sequence();
        sequence.PrependInterval(1);
        sequence.AppendCallback(() =>
        {
            DOTween.KillAll();
            Time.timeScale = 1f;
            UnityEngine.SceneManagement.SceneManager.LoadScene("MainScene");
        });
        AudioManager.Instance.PlaySound(SoundName.GetAward);
    }
}
