/*
 * Result screen for the end of an endless run: it records the best score, works out jewel and coin
 * rewards, and pays them out. Show resets the ad-failure count. SetData then fills texts and
 * rewards, and ShowAnim starts a staggered reveal, both timed from the moment Show runs.
 * BuildSetting.DistanceGameTpye picks the mode: A scores the run by distance, B by coins
 * collected. GetOnclick pays the plain amount, while AdOnclick and VideoCallBack pay five times
 * it. Both paths end in AnimationGetAward, which reloads MainScene after one second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class DistancePanel : BasePanel
{
    public TextMeshProUGUI maxDistanceText;
    public TextMeshProUGUI moveDistanceText;
    public TextMeshProUGUI rankText;
    public TextMeshProUGUI jewelCountText;
    public TextMeshProUGUI coinText;
    public TextMeshProUGUI coinNumText;

    public Transform getBtnTransform;
    public GameObject getBtn;

    public GameObject maxDistancePart;
    public GameObject newDistancePart;

    public TextMeshProUGUI distacneDesc;

    public Image newDistanceIcon;
    public Image maxDistanceIcon;

    /// <summary>
    /// Jewel reward before payout: score / 500, plus 3 with the jewel actor.
    /// </summary>
    private int jewelCount;
    /// <summary>
    /// Run coins times car earn speed, times 1.5 with the coin actor; coinNum multiplies it again
    /// at payout.
    /// </summary>
    private decimal coinCount;
    /// <summary>
    /// Failed ad loads since Show; the second one pays the plain reward.
    /// </summary>
    private int adCount;

    /// <summary>
    /// Coin multiplier for the rank band, taken from the GameTimeData table in mode A and fixed at
    /// 1 in mode B.
    /// </summary>
    private float coinNum;

    public GameObject iconWin;
    public GameObject iconWin2;

    public CanvasGroup DataCanvasGroup;
    public TextMeshProUGUI Desc;

    public CanvasGroup CoinContent;
    public CanvasGroup JewelContent;

    public GameObject newIcon;
    public GameObject maxIcon;
    public GameObject caidaiEff;

    public override void Show()
    {
        base.Show();
        adCount = 0;
        SetData();
        ShowAnim();
    }

    private void ShowAnim()
    {
        // delay is a running start time: the steps below start at 0.3, 0.72, 2.62, 3.72, 3.92,
        // 4.12 and 4.32 seconds, and getBtn at 4.32 plus ShowGetBtnDelayTime.
        float delay = 0.3f;
        Desc.gameObject.SetActive(false);
        // These are the start states the tweens grow or move from; each object stays hidden until
        // an OnStart callback activates it as its tween begins.
        iconWin.transform.localScale = new Vector3(0f,0.8f,1f);
        iconWin2.transform.localPosition = new Vector3(0f, 1300f, 0);
        iconWin2.transform.localScale = new Vector3(2.4f,2.3f,1f);
        caidaiEff.SetActive(false);
        iconWin.gameObject.SetActive(false);
        iconWin2.gameObject.SetActive(false);
        getBtnTransform.gameObject.SetActive(false);
        getBtn.gameObject.SetActive(false);
         
        // DOFade(0).From() tweens from transparent back to the current alpha, so this fades the
        // banner in; every fade below uses the same pattern.
        Tweener tweener1 = iconWin2.GetComponent<Image>().DOFade(0f, 0.35f).From().SetDelay(delay);

        Sequence sequence1 = DOTween.Sequence();
        sequence1.Append(iconWin.transform.DOScale(new Vector3(1.2f, 1.1f, 1), 0.36f).SetEase(Ease.InOutCirc));
        sequence1.Append(iconWin.transform.DOScale(new Vector3(0.9f, 0.95f, 1), 0.15f).SetEase(Ease.InOutCirc));
        sequence1.Append(iconWin.transform.DOScale(new Vector3(1f, 1f, 1), 0.1f).SetEase(Ease.OutSine));
        // SetDelay on a sequence also holds back its OnStart, so iconWin stays hidden until it
        // starts growing at 0.3 seconds.
        sequence1.SetDelay(delay).OnStart(() =>
        {
            iconWin.gameObject.SetActive(true);
        });

        delay = delay + 0.42f;
        Sequence sequence2 = DOTween.Sequence();
        // Drops iconWin2 from y 1300 to 445, then settles it at 465, while sequence3 shrinks it
        // from 2.4 to 0.7 and back to 1 from the same start time.
        sequence2.Append(iconWin2.transform.DOLocalMoveY(445f, 0.38f, false).SetEase(Ease.InOutQuart));
        sequence2.Append(iconWin2.transform.DOLocalMoveY(465f, 0.18f, false).SetEase(Ease.OutQuad));
        sequence2.SetDelay(delay).OnStart(() =>
        {
            iconWin2.gameObject.SetActive(true);
        });

        Sequence sequence3 = DOTween.Sequence();
        sequence3.Append(iconWin2.transform.DOScale(new Vector3(0.7f, 0.7f, 1), 0.4f).SetEase(Ease.InQuad));
        sequence3.Append(iconWin2.transform.DOScale(new Vector3(1f, 1f, 1), 0.13f).SetEase(Ease.OutQuad));
        sequence3.SetDelay(delay);

        Sequence sequence4 = DOTween.Sequence();
        // No delay here: the ribbon effect turns on 1 second after Show, while iconWin is still
        // growing.
        sequence4.AppendInterval(1f);
        sequence4.OnComplete(() =>
        {
            caidaiEff.SetActive(true);
        });

        
        delay = delay + 1.9f;
        Tweener tweener2 = DataCanvasGroup.DOFade(0f, 0.2f).From().SetDelay(delay);

        delay = delay + 1.1f;
        Sequence sequence5 = DOTween.Sequence();
        // The interval equals the running delay, 3.72 seconds, so Desc is activated just as its
        // fade and scale pulse begin.
        sequence5.AppendInterval(delay);
        sequence5.OnComplete(() =>
        {
            Desc.gameObject.SetActive(true);
        });

        Tweener tweener3 = Desc.DOFade(0, 0.2f).From().SetDelay(delay);
        Sequence sequence6 = DOTween.Sequence();
        sequence6.Append(Desc.transform.DOScale(new Vector3(1.16f, 1.16f, 1), 0.17f).SetEase(Ease.OutSine));
        sequence6.Append(Desc.transform.DOScale(new Vector3(1, 1, 1), 0.12f).SetEase(Ease.InSine));
        sequence6.SetDelay(delay);

        delay = delay + 0.2f;
        Tweener tweener4 = JewelContent.DOFade(0f, 0.2f).From().SetDelay(delay);
        // From() with y minus 18 slides the jewel row up 18 units into place as it fades in; the
        // coin row repeats this 0.2 seconds later.
        Tweener tweener5 = JewelContent.transform.DOLocalMoveY(JewelContent.transform.localPosition.y - 18, 0.2f, false).From().SetDelay(delay);

        delay = delay + 0.2f;
        Tweener tweener6 = CoinContent.DOFade(0f, 0.2f).From().SetDelay(delay);
        Tweener tweener7 = CoinContent.transform.DOLocalMoveY(CoinContent.transform.localPosition.y - 18, 0.2f, false).From().SetDelay(delay);

        delay = delay + 0.2f;
        // Slides up from y -1200 to its placed position, and becomes active only when the slide
        // begins.
        Tweener tweener8 = getBtnTransform.DOLocalMoveY(-1200f, 0.4f, false).From().
                SetEase(Ease.OutQuart).SetDelay(delay).OnStart(() =>
                {
                    getBtnTransform.gameObject.SetActive(true);
                });

        // getBtn follows ShowGetBtnDelayTime after the first button, so a delay of 2 starts it at
        // 6.32 seconds.
        delay = delay + BuildSetting.Instance.ShowGetBtnDelayTime;
        Tweener tweener9 = getBtn.transform.DOLocalMoveY(-1200f, 0.4f, false).From().
                SetEase(Ease.OutQuart).SetDelay(delay).OnStart(() =>
                {
                    getBtn.gameObject.SetActive(true);
                });

    }

    private void ShowMaxDisPart()
    {
        maxIcon.SetActive(true);
        maxDistancePart.SetActive(true);
    }

    private void ShownewDistancePart()
    {
        newIcon.SetActive(true);
        newDistancePart.SetActive(true);
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    private void SetData()
    {

        maxDistanceText.fontSize = BuildSetting.Instance.languageType == LanguageType.Chinese ? 40 : 35;
        int distance = GamePanel.Instance.progress.distance;
        int maxScore = PlayerData.Instance.MaxDistance;
        // In mode B the run's coin count replaces distance. So RankMaxDistance, the record check,
        // the jewel reward and the analytics bucket below all work on coins.
        if (BuildSetting.Instance.DistanceGameTpye == TestType.B)
        {
            distance = GamePanel.Instance.progress.coinCount;
            maxScore = PlayerData.Instance.RewardGameCoinCount;
        }
         
        // Both record parts start hidden, and exactly one of them is revealed below.
        maxDistancePart.SetActive(false);
        newDistancePart.SetActive(false);

       
        newIcon.SetActive(false);
        maxIcon.SetActive(false);

        if (distance > PlayerData.Instance.RankMaxDistance)
        {
            //记录排行用的最高分
            PlayerData.Instance.RankMaxDistance = distance;
        }


        // A score equal to the best does not count as a new record.
        if (distance > maxScore)
        {


            if (BuildSetting.Instance.DistanceGameTpye == TestType.A)
            {
                //记录本地最高分
                PlayerData.Instance.MaxDistance = distance;
            }
            else
            {
                PlayerData.Instance.RewardGameCoinCount = distance;
            }
           

            AudioManager.Instance.PlaySound(SoundName.Celebrate);
            // Setting alpha to 0 first keeps the part invisible when Invoke activates it at 1.5
            // seconds; the fade to 1 and a pulse to 1.16 scale begin at 1.6 seconds.
            newDistancePart.GetComponent<CanvasGroup>().alpha = 0;
            Invoke("ShownewDistancePart", 1.5f);
            newDistancePart.GetComponent<CanvasGroup>().DOFade(1, 0.4f).SetDelay(1.6f);
            Sequence sequence6 = DOTween.Sequence();
            sequence6.Append(newDistancePart.transform.DOScale(new Vector3(1.16f, 1.16f, 1), 0.17f).SetEase(Ease.OutSine));
            sequence6.Append(newDistancePart.transform.DOScale(new Vector3(1, 1, 1), 0.12f).SetEase(Ease.InSine));
            sequence6.SetDelay(1.6f);


        }
        else
        {
            //最高分高的提示
            maxDistanceText.text = string.Format(LanguageData.Instance.GetText("HighestRecord"), 
                maxScore);
            if (BuildSetting.Instance.DistanceGameTpye == TestType.B)
            {
                // Only mode B trims the final character of the formatted record text; mode A shows
                // it whole.
                maxDistanceText.text = maxDistanceText.text.Remove(maxDistanceText.text.Length-1);
            }
            AudioManager.Instance.PlaySound(SoundName.Finish);
            maxDistancePart.GetComponent<CanvasGroup>().alpha = 0;
            Invoke("ShowMaxDisPart", 1.5f);
            maxDistancePart.GetComponent<CanvasGroup>().DOFade(1, 0.4f).SetDelay(1.6f);
            Sequence sequence6 = DOTween.Sequence();
            sequence6.Append(maxDistancePart.transform.DOScale(new Vector3(1.16f, 1.16f, 1), 0.17f).SetEase(Ease.OutSine));
            sequence6.Append(maxDistancePart.transform.DOScale(new Vector3(1, 1, 1), 0.12f).SetEase(Ease.InSine));
            sequence6.SetDelay(1.6f);
        }
        // Integer division: 1234 gives 2 jewels and 499 gives 0; the jewel actor adds 3, so 1234
        // ends at 5.
        jewelCount = distance / 500;
        //钻石怪奖励
        if (PlayerData.Instance.CharactorList[(int)ActorType.Jewel] == 1)
        {
            jewelCount += 3;
        }
        jewelCountText.text = jewelCount.ToString();
        // With 200 run coins and an earn speed of 1 this is 200, or 300 after the coin actor's 1.5
        // factor.
        coinCount = GamePanel.Instance.progress.coinCount * CarHelper.Instance.GetCarEarnSpeed();
        //金币怪奖励
        if (PlayerData.Instance.CharactorList[(int)ActorType.Coin] == 1)
        {
            coinCount *= 1.5m;
        }
        coinText.text = Util.Format(coinCount);
        getBtn.SetActive(false);
        // ShowGetBtn activates getBtn after this delay counted from Show, separately from
        // ShowAnim's slide-in.
        Invoke("ShowGetBtn", BuildSetting.Instance.ShowGetBtnDelayTime);
        if (BuildSetting.Instance.DistanceGameTpye == TestType.A)
        {
            MonoSingletonBase<MissionCheckMgr>.Instance.CheckDisctanceMission(MissionType.DistanceGameKill, Progress.killCount);
        }
        
        // The coin mission is checked in both modes, while kill and distance missions are checked
        // only in mode A.
        MonoSingletonBase<MissionCheckMgr>.Instance.CheckDisctanceMission(MissionType.CollectCoin, GamePanel.Instance.progress.coinCount);
        if (BuildSetting.Instance.DistanceGameTpye == TestType.A)
        {
            MonoSingletonBase<MissionCheckMgr>.Instance.CheckDisctanceMission(MissionType.DistanceGameMove, distance);
            distacneDesc.text = LanguageData.Instance.GetText("ThisRide");
            // Counts the shown distance up from 0 over 1 second, starting 2 seconds after Show;
            // the rank percentage below does the same.
            DOTween.To(value =>
            {
                moveDistanceText.text = string.Format(LanguageData.Instance.GetText("Dis"), (int)value);
            }, 0, distance, 1).SetDelay(2);
            int rankId = SingletonBase<GameTimeData>.Instance.getIdByDistance(distance); 
            int rank = SingletonBase<GameTimeData>.Instance.getRank(rankId);
            // coinNum is applied at payout, and its row is shown only when it is above 1.
            coinNum = SingletonBase<GameTimeData>.Instance.getNum(rankId);
            DOTween.To(value =>
            {
                rankText.text = (int)value + "%";
            }, 0, rank, 1).SetDelay(2);
            coinNumText.transform.parent.gameObject.SetActive(coinNum > 1);
            coinNumText.text = "x"+coinNum.ToString();
            newDistanceIcon.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "rw-jb");
            newDistanceIcon.transform.localScale = Vector3.one;
            newDistanceIcon.SetNativeSize();
            maxDistanceIcon.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "rw-jb");
            maxDistanceIcon.transform.localScale = Vector3.one;
            maxDistanceIcon.SetNativeSize();
        }
        else
        {
            // Mode B feeds the total flip count into the DistanceGameMove mission through
            // CheckMission rather than CheckDisctanceMission.
            MonoSingletonBase<MissionCheckMgr>.Instance.CheckMission(MissionType.DistanceGameMove, Progress.allFlipCount);
            distacneDesc.text = LanguageData.Instance.GetText("AcquireCoins");
            DOTween.To(value =>
            {
                moveDistanceText.text = ((int)(value)).ToString();
            }, 0, GamePanel.Instance.progress.coinCount, 1).SetDelay(2);
            int rankId = SingletonBase<GameTimeData>.Instance.getIdByCoin(GamePanel.Instance.progress.coinCount); 
            int rank = SingletonBase<GameTimeData>.Instance.getRank(rankId);
            DOTween.To(value =>
            {
                rankText.text = (int)value + "%";
            }, 0, rank, 1).SetDelay(2);
            // Mode B has no rank multiplier, so payouts use coinCount as computed.
            coinNum = 1;
            coinNumText.transform.parent.gameObject.SetActive(false);
            newDistanceIcon.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "money");
            // The money icon is drawn at 1.5 scale, against 1 for the mode A icon.
            newDistanceIcon.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
            newDistanceIcon.SetNativeSize();
            maxDistanceIcon.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "money");
            maxDistanceIcon.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
            maxDistanceIcon.SetNativeSize();
        }
       

        string descStr = string.Empty;
        // Buckets the score for analytics, so 2500 falls in "2k~3k"; in mode B this is the coin
        // count.
        if (distance < 500)
        {
            descStr = "0~500";
        }
        else if (distance < 1000)
        {
            descStr = "500~1k";
        }
        else if (distance < 2000)
        {
            descStr = "1k~2k";
        }
        else if (distance < 3000)
        {
            descStr = "2k~3k";
        }
        else if (distance < 4000)
        {
            descStr = "3k~4k";
        }
        else if (distance < 5000)
        {
            descStr = "4k~5k";
        }
        else if (distance < 10000)
        {
            descStr = "5k~10k";
        }
        else
        {
            descStr = "10k~max";
        }

        CollectInfoEvent.SendEvent(CollectEventType.EndLess, "Distance", descStr);
    }

    private void ShowGetBtn()
    {
        // Only switches the button on; its on-screen position comes from the slide-in tween in
        // ShowAnim.
        getBtn.gameObject.SetActive(true);
    }

    public void GetOnclick()
    {
        // With IsShowAdReward on, this button plays the ad instead of paying the plain reward.
        if (BuildSetting.Instance.IsShowAdReward)
        {
            AdOnclick();
            return;
        }
        if (isClick) return;
        // This is counted before the forced-ad check, so a tap that gets redirected to the ad also
        // counts.
        PlayerData.Instance.NotAdCount++;
        // In ad test B, while fewer than 10 ads have played today and isShowAdClickNormal is set,
        // the plain button plays the ad instead of paying.
        if (BuildSetting.Instance.ADTpye == TestType.B && PlayerData.Instance.DayAdCount <10 && PlayerData.Instance.isShowAdClickNormal)
        {
            CollectInfoEvent.SendEvent(CollectEventType.AD_ForceShow,"PanelName",PanelType.DistancePanel.ToString());
            AdOnclick();
            return;
        }
        isClick = true;
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        // Pays the plain reward: 300 coins with coinNum 2 give 600, where the ad path gives 3000.
        AnimationGetAward();
        PlayerData.Instance.Jewel += jewelCount;
        PlayerData.Instance.Coin += coinCount*(decimal)coinNum;
        CollectInfoEvent.SendEvent(CollectEventType.Ordinary);
    }

    public void AdOnclick()
    {
        if (isClick) return;
        // isClick stays set while the ad plays; VideoCallBack clears it only on failure.
        isClick = true;

        AdManager.Instance.PlayerAD(AdType.DistanceFinish, VideoCallBack);
        if (isSendEvent)
        {
            isSendEvent = false;
            CollectInfoEvent.SendEvent(CollectEventType.AD_DistanceFinish_Click);
        }
    }

    private void VideoCallBack(bool result, bool isLoadFail)
    {
        if (result)
        {
            // A watched ad pays five times the plain reward.
            PlayerData.Instance.Jewel += jewelCount * 5;
            PlayerData.Instance.Coin += coinCount * (decimal)coinNum * 5;
            AnimationGetAward(true);
            CollectInfoEvent.SendEvent(CollectEventType.AD_DistanceFinish);
        }
        else
        {
            // Clearing isClick lets the player try the ad again after a decline or a first failed
            // load.
            isClick = false;
            if (isLoadFail)
            {
                adCount++;
                if (adCount > 1)
                {
                    // On the second failed load, isClick is set again and the plain reward is
                    // paid, ending in the same scene reload.
                    isClick = true;
                    PlayerData.Instance.Jewel += jewelCount ;
                    // The fallback pays what the plain button pays, rank multiplier included.
                    PlayerData.Instance.Coin += coinCount * (decimal)coinNum;
                    AnimationGetAward(false);
                }
            }
        }
    }

    private void AnimationGetAward(bool isAdd = false)
    {
        // isAdd goes to both InfoBar animations: true after a watched ad, false from the plain
        // button and the load-failure fallback.
        InfoBar infoBar = transform.GetComponentInChildren<InfoBar>();
        if (infoBar != null)
        {
            infoBar.PlayGetJewelAnimation(getBtnTransform.transform.position, isAdd);
            infoBar.PlayGetCoinAnimation(getBtnTransform.transform.position, isAdd);
        }

        // After one second the main scene loads, and the ticket count, the 600 ticket timer and
        // the offline timestamp are reset. Unity completes LoadScene on a later frame, so the
        // assignments after it still run in this callback.
        Sequence sequence = DOTween.Sequence();
        sequence.PrependInterval(1.0f);
        sequence.AppendCallback(() =>
        {
            SceneManager.LoadScene("MainScene");
            PlayerData.Instance.TicketCount = 0;
            PlayerData.Instance.TicketTS = 600;
            PlayerData.Instance.OfflineTS = Util.DateTime2TimeStamp(DateTime.Now);
        });
        AudioManager.Instance.PlaySound(SoundName.GetAward);

    }
}
