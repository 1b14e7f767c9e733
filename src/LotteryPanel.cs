/*
 * Runs a prize wheel whose spins cost 50 jewels or one rewarded video. Free video spins are stored
 * in PlayerData and regained one per 8 hours, up to 3. A paid click calls DoLottery, which draws a
 * weighted prize index; StartTurnplate and RotateIE then spin the wheel until it slows onto that
 * index's sector, and DealWithAwardData hands the prize to lotteryRewardPage. isComplete is false
 * for the whole spin and blocks closing and new spins. CheckRecover and the per-second
 * RecoverCountTime share recoverCT and the saved LotteryRecoverTS start to count down and add
 * regained spins.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class LotteryPanel : BasePanel
{
    public Transform rotate;
    public TextMeshProUGUI freeCount;
    public TextMeshProUGUI recoverTime;
    public GameObject infoPage;
    public LotteryRewardPage lotteryRewardPage;
    public GameObject videoIcon;
    public GameObject btnText;
    /// <summary>
    /// False from StartTurnplate until DealWithAwardData; gates the close and spin buttons.
    /// </summary>
    private bool isComplete = true;

    private const int costJewel = 50;       //花费钻石
    private const int maxFreeADTimes = 3;   //一天看视频领奖励，最多三次

    /// <summary>
    /// Filled in Init from LotteryData; allWeight is the sum of its weights, which is the range
    /// DoLottery draws from.
    /// </summary>
    private List<LotteryItem> allLottery = new List<LotteryItem>();
    private int allWeight = 0;

    [HideInInspector]
    public float fRotateSpeed = 0f;
    /// <summary>
    /// Seconds the wheel must spin before it may start slowing.
    /// </summary>
    private float fWaitTime = 3f;
    private float fMinRotateSpeed = 9f;
    private float fMaxRotateSpeed = 765f;

    private float SlowDownTime = 1.81f;
    /// <summary>
    /// Each prize owns a 60-degree sector, so index i stops at z = i × 60; for example, index 2
    /// stops at 120 degrees.
    /// </summary>
    private float perAwardAngle = 60;
    private int awardIndex = 0;
    /// <summary>
    /// Records whether the current spin was paid with jewels or video; passed to the reward page.
    /// </summary>
    private BuyType buyType;
    /// <summary>
    /// Failed ad loads since Show; the second one grants the spin without an ad.
    /// </summary>
    private int adCount = 0;


    private bool bCompleteRotate = false;
    private bool bSlowingDown = false;

    private DateTime lastRecoverTime;               //上次恢复时间
    private int recoverCT = 0;                      //恢复倒计时 s
    private const int recoverSecond = 28800;        //恢复时间  8小时

    public override void Init()
    {
        videoIcon.SetActive(BuildSetting.Instance.IsShowBtnAdIcon);
        // The label moves further right when the ad icon shows beside it.
        btnText.transform.localPosition = BuildSetting.Instance.IsShowBtnAdIcon ? new Vector3(74, 0, 0) : new Vector3(50, 0, 0);
        freeCount.SetText(string.Format(SingletonBase<LanguageData>.Instance.GetText("FreeNums"), SingletonBase<PlayerData>.Instance.LotteryFreeADTimes));
        recoverTime.SetText(string.Format(SingletonBase<LanguageData>.Instance.GetText("RecoverTime"), "08:00:00"));

        isComplete = true;
        allWeight = 0;
        awardIndex = 0;

        allLottery = SingletonBase<LotteryData>.Instance.allLottery;
        int allLotteryCount = allLottery.Count;

        for (int i = 0; i < allLotteryCount; i++)
        {
            allWeight += allLottery[i].weight;
        }

        // With onlyCheck true, counts and recoverCT are updated but the per-second countdown is
        // not started; Show starts it.
        CheckRecover(true);

        CheckRedPoint();
    }
    /// <summary>
    /// 检查红点
    /// </summary>
    private void CheckRedPoint()
    {
        // The red point marks the panel while a free video spin is available; it is rechecked on
        // Init and on Hide.
        if (SingletonBase<PlayerData>.Instance.LotteryFreeADTimes > 0)
        {
            RedPointMgr.Instance.AddRedPoint(PanelType.LotteryPanel);
        }
        else
        {
            RedPointMgr.Instance.RemoveRedPoint(PanelType.LotteryPanel);
        }
    }

    public override void Show()
    {
        base.Show();
        adCount = 0;
        // Adds spins regained while the panel was closed and restarts the countdown that Hide
        // cancelled.
        CheckRecover();
        MonoSingletonBase<AdManager>.Instance.SendPointType(AdPointType.LotteryStart);
    }

    public override void Hide()
    {
        base.Hide();
        CancelInvoke("RecoverCountTime");
        CheckRedPoint();
        MonoSingletonBase<AdManager>.Instance.SendPointType(AdPointType.LotteryEnd);
    }

    #region 转盘逻辑

    private void DoLottery()
    {
        // Weighted draw: with weights 10, 30 and 60, ran is 0 to 99. A ran of 25 fails the first
        // cumulative bound of 10 and passes 40, so index 1 is picked. pickedIndex stays 0 if no
        // bound is passed.
        int ran = UnityEngine.Random.Range(0, allWeight);
        int curWeight = 0;
        int allLotteryCount = allLottery.Count;
        int pickedIndex = 0;

        for (int i = 0; i < allLotteryCount; i++)
        {
            curWeight += allLottery[i].weight;
            if (ran < curWeight)
            {
                pickedIndex = i;
                break;
            }
        }

        Debug.Log("获得奖励：" + allLottery[pickedIndex].id);

        awardIndex = pickedIndex;

        StartTurnplate();
    }

    private void DealWithAwardData(int index)
    {
        isComplete = true;
        // isComplete is set before the reward page opens, so the panel's buttons work again while
        // it shows.
        lotteryRewardPage.Show(allLottery[index],buyType);
    }

    /// <summary>
    /// 关闭按钮点击
    /// </summary>
    public void CloseOnClick()
    {
        if (!isComplete)
        {
            return;
        }

        MonoSingletonBase<UIManager>.Instance.HidePanel();
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
    }
    /// <summary>
    /// 关闭详情界面
    /// </summary>
    public void CloseInfoOnClick()
    {
        // DOKill stops a running open or close tween so the two never fight over the scale.
        infoPage.transform.DOKill();
        infoPage.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.OutExpo).OnComplete(() =>
        {
            infoPage.SetActive(false);
        });
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
    }
    /// <summary>
    /// 详情按钮点击
    /// </summary>
    public void InfoOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        infoPage.SetActive(true);
        infoPage.transform.localScale = Vector3.zero;
        infoPage.transform.DOKill();
        infoPage.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutExpo);
    }
    /// <summary>
    /// 钻石抽奖点击
    /// </summary>
    public void JewelOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        // The click sound plays even when a spin is in progress and the click is ignored.
        if (!isComplete)
        {
            return;
        }

        // Jewels are deducted before the spin starts.
        if (SingletonBase<PlayerData>.Instance.Jewel >= costJewel)
        {
            SingletonBase<PlayerData>.Instance.Jewel -= costJewel;

            buyType = BuyType.Jewel;
            DoLottery();

            CollectInfoEvent.SendEvent(CollectEventType.Lottery);
        }
        else
        {
            TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("DiamondUnEnoug"));
        }
    }
    /// <summary>
    /// 看视频抽奖点击
    /// </summary>
    public void VideoOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        if (!isComplete)
        {
            return;
        }

        // The free count is decremented only in VideoCallBack, after the ad succeeds.
        MonoSingletonBase<AdManager>.Instance.PlayerAD(AdType.Lottery, VideoCallBack);

        if (isSendEvent)
        {
            isSendEvent = false;
            CollectInfoEvent.SendEvent(CollectEventType.AD_Lottery_Click);
        }
    }
    /// <summary>
    /// 广告回调
    /// </summary>
    private void VideoCallBack(bool result, bool isLoadFail)
    {
        if (result)
        {
            // Dropping below the maximum means the saved start is 0, so the CheckRecover call
            // below begins a new 8-hour countdown from now.
            SingletonBase<PlayerData>.Instance.LotteryFreeADTimes--;
            freeCount.SetText(string.Format(SingletonBase<LanguageData>.Instance.GetText("FreeNums"), SingletonBase<PlayerData>.Instance.LotteryFreeADTimes));

            buyType = BuyType.Video;
            DoLottery();
            CheckRecover();

            CollectInfoEvent.SendEvent(CollectEventType.AD_Lottery);
        }
        else
        {
            if (isLoadFail)
            {
                //如果失败直接获得奖励
                adCount++;
                // On the second failed load, adCount resets and the callback re-enters as a
                // success, so the spin runs and a free spin is spent.
                if (adCount > 1)
                {
                    adCount = 0;
                    VideoCallBack(true, false);
                }
            }
        }
    }

    /// <summary>
    /// 转盘管理
    /// </summary>
    public void TurnplateManage()
    {
        SpeedUp();
        StartCoroutine(RotateIE());
    }

    /// <summary>
    /// 加速
    /// </summary>
    private void SpeedUp()
    {
        fRotateSpeed = fMinRotateSpeed;
        bSlowingDown = false;

        // Eases the speed from 9 up to 765 degrees per second over 3 s.
        DOTween.To(() => fRotateSpeed, x => fRotateSpeed = x, fMaxRotateSpeed, 3f).SetEase(Ease.InQuad);
    }

    /// <summary>
    /// 减速
    /// </summary>
    private void SlowDown()
    {
        // Once set, RotateIE stops testing for the slow-down point, so SlowDown starts once per
        // spin.
        bSlowingDown = true;

        DOTween.To(() => fRotateSpeed, x => fRotateSpeed = x, fMinRotateSpeed, SlowDownTime).SetEase(Ease.Linear);
    }

    IEnumerator RotateIE()
    {
        float fStartTime = Time.time;

        while (true)
        {
            rotate.Rotate(Time.deltaTime * fRotateSpeed * Vector3.forward);

            yield return null;

            // Slowing starts only after 3 s of spinning, and only as the wheel passes within 5
            // degrees of the target sector.
            if (!bSlowingDown && Time.time - fStartTime > fWaitTime && Mathf.Abs(rotate.eulerAngles.z - awardIndex * perAwardAngle) < 5f)
            {
                SlowDown();
            }

            // The loop ends once the speed is under 12 and the wheel is within 3 degrees of the
            // target. eulerAngles.z reads 0 to 360, so the target angle is reached only while
            // awardIndex × 60 stays below 360.
            if (fRotateSpeed < 12f && bSlowingDown && Mathf.Abs(rotate.eulerAngles.z - awardIndex * perAwardAngle) < 3f)
            {
                break;
            }
        }

        // SetSpeedBased makes the last argument a speed instead of a duration, so the wheel moves
        // the last few degrees onto the exact sector angle at its current speed.
        DOTween.To(() => rotate.eulerAngles, x => rotate.eulerAngles = x, new Vector3(0, 0, awardIndex * perAwardAngle), fRotateSpeed).SetSpeedBased(true);
        // A short pause on the stopped wheel before the reward page opens.
        yield return new WaitForSeconds(0.5f);
        DealWithAwardData(awardIndex);
    }

    /// <summary>
    /// 开始转盘
    /// </summary>
    void StartTurnplate()
    {
        if (!isComplete)
        {
            Debug.Log("Rolling....");
            return;
        }
        isComplete = false;
        TurnplateManage();
    }
    #endregion

    /// <summary>
    /// Adds the spins regained since the saved start, clamps the count to 0 to 3, and sets
    /// recoverCT to the seconds left in the current 8-hour period. Example: 1 spin and a start
    /// 30000 s ago give 1 regained spin (2 total); the start moves on 28800 s and recoverCT = 28800
    /// − 1200 = 27600.
    /// </summary>
    private void CheckRecover(bool onlyCheck = false)
    {
        // Stops any running countdown first, so InvokeRepeating below never runs twice at once.
        CancelInvoke("RecoverCountTime");

        if (SingletonBase<PlayerData>.Instance.LotteryFreeADTimes >= maxFreeADTimes)
        {
            // At the maximum no recovery runs, so the next spin used starts a fresh 8 hours.
            SingletonBase<PlayerData>.Instance.LotteryRecoverTS = 0;
            return;
        }
        // A saved start of 0 means no countdown is running, so a new one starts now.
        if (SingletonBase<PlayerData>.Instance.LotteryRecoverTS == 0)
        {
            lastRecoverTime = DateTime.Now;
            SingletonBase<PlayerData>.Instance.LotteryRecoverTS = Util.DateTime2TimeStamp(DateTime.Now);
        }
        else
        {
            lastRecoverTime = Util.TimeStamp2DateTime(SingletonBase<PlayerData>.Instance.LotteryRecoverTS);
        }

        int totalSecond = (int)(DateTime.Now - lastRecoverTime).TotalSeconds;

        int recoverCount = totalSecond / recoverSecond;

        SingletonBase<PlayerData>.Instance.LotteryFreeADTimes += recoverCount;

        if (SingletonBase<PlayerData>.Instance.LotteryFreeADTimes >= maxFreeADTimes)
        {
            SingletonBase<PlayerData>.Instance.LotteryFreeADTimes = maxFreeADTimes;
        }
        if (SingletonBase<PlayerData>.Instance.LotteryFreeADTimes < 0)
        {
            SingletonBase<PlayerData>.Instance.LotteryFreeADTimes = 0;
        }

        freeCount.SetText(string.Format(SingletonBase<LanguageData>.Instance.GetText("FreeNums"), SingletonBase<PlayerData>.Instance.LotteryFreeADTimes));

        // Reaching the maximum clears the saved start and shows the full period until a spin is
        // used.
        if (SingletonBase<PlayerData>.Instance.LotteryFreeADTimes == maxFreeADTimes)
        {
            SingletonBase<PlayerData>.Instance.LotteryRecoverTS = 0;
            recoverTime.SetText(string.Format(SingletonBase<LanguageData>.Instance.GetText("RecoverTime"), "08:00:00"));
            CancelInvoke("RecoverCountTime");
            return;
        }

        if (totalSecond < recoverSecond)
        {
            recoverCT = recoverSecond - totalSecond;
        }
        else
        {
            // The remainder after whole periods is time already spent in the current one; the
            // start is moved past the counted periods so they are not added again.
            recoverCT = recoverSecond - (totalSecond - recoverSecond * recoverCount);

            SingletonBase<PlayerData>.Instance.LotteryRecoverTS += recoverSecond * recoverCount;
        }

        if (!onlyCheck)
        {
            // Ticks every second, starting without delay.
            InvokeRepeating("RecoverCountTime", 0, 1);
        }
    }

    private void RecoverCountTime()
    {
        recoverCT--;
        if (recoverCT <= 0)
        {
            // Adds a spin when the countdown ends and moves the saved start on by that period, so
            // CheckRecover does not count it again when it restarts the countdown.
            SingletonBase<PlayerData>.Instance.LotteryFreeADTimes++;
            SingletonBase<PlayerData>.Instance.LotteryRecoverTS += recoverSecond;
            freeCount.SetText(string.Format(SingletonBase<LanguageData>.Instance.GetText("FreeNums"),
                SingletonBase<PlayerData>.Instance.LotteryFreeADTimes));
            CheckRecover();
        }
        else
        {
            recoverTime.SetText(string.Format(SingletonBase<LanguageData>.Instance.GetText("RecoverTime"), Util.SecondsToTimeStr(recoverCT)));
        }
    }
}
