/*
 * Level-up reward panel. Show reads the player's level and works out the rewards: one seat below
 * level 10, plus coin and jewel amounts from UserLevelData. It then lays out the visible reward
 * slots, plays an effect and reveals the claim button after a configured delay. Claiming either
 * grants the rewards directly or, depending on BuildSetting and ad counters, goes through a
 * rewarded ad that pays three times the coins and jewels. The isClick flag guards against double
 * claims across the claim, ad and close buttons, and each path that hides the panel first recycles
 * the particle effect held in ps.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;

public class LevelUpgradePanel : BasePanel
{
    public TextMeshProUGUI levelText;
    public TextMeshProUGUI coinText;
    public TextMeshProUGUI jewelText;
    public TextMeshProUGUI btnText;
    public GameObject seatGO;
    public GameObject coinGO;
    public GameObject jewelGO;
    public GameObject sureBtn;
    public GameObject adBtn;
    public GameObject videoIcon;
    private decimal coinCount;
    private int jewelCount;
    private int seatCount;
    private int rewardCount;
    private GamePSParam ps;
    /// <summary>
    /// Counts failed ad loads since Show; on the second failure the panel grants the normal reward
    /// and closes.
    /// </summary>
    private int adCount;

    public GameObject objWing;

    private List<Transform> tranList = new List<Transform>();

    public override void Init()
    {
        base.Init();
        videoIcon.SetActive(BuildSetting.Instance.IsShowBtnAdIcon);

        // Places the button label at y = -8 when the video icon is shown, and at y = 2 otherwise.
        btnText.transform.localPosition = BuildSetting.Instance.IsShowBtnAdIcon ? new Vector3(0, -8, 0) : new Vector3(0, 2, 0);
    }

    private void ShowAnim()
    {
        // The wing starts squashed to 0.6 by 0.4 and, after 0.36 s, grows back to full size: X
        // finishes at 0.62 s and Y at 0.75 s.
        objWing.transform.localScale = new Vector3(0.6f, 0.4f, 1f);

        objWing.transform.DOScaleX(1, 0.26f).SetDelay(0.36f);
        objWing.transform.DOScaleY(1, 0.39f).SetDelay(0.36f);
    }

    public override void Show()
    {
        base.Show();
        adCount = 0;
        levelText.text = SingletonBase<PlayerData>.Instance.PlayerLevel + "";
        // The seat reward applies only below level 10, and counts as one slot.
        seatCount = SingletonBase<PlayerData>.Instance.PlayerLevel < 10 ? 1 : 0;
        coinCount = SingletonBase<UserLevelData>.Instance.GetLevelUpReward(SingletonBase<PlayerData>.Instance.PlayerLevel);
        jewelCount = SingletonBase<UserLevelData>.Instance.GetDiamondReward(SingletonBase<PlayerData>.Instance.PlayerLevel);
        seatGO.SetActive(seatCount > 0);
        coinGO.SetActive(coinCount > 0);
        jewelGO.SetActive(jewelCount > 0);
        // Collects the visible reward slots in seat, coin, jewel order so they can be laid out.
        tranList.Clear();
        if(seatCount > 0)
        {
            tranList.Add(seatGO.transform);
          
        }
        if (coinCount > 0)
        {
            tranList.Add(coinGO.transform);
        }
        if (jewelCount > 0)
        {
            tranList.Add(jewelGO.transform);
        }

        // One slot is centered and two are placed at x = -120 and 120; with three or zero slots,
        // positions are left unchanged.
        switch (tranList.Count)
        {
            case 1:
                tranList[0].localPosition = Vector3.zero;
                break;
            case 2:
                tranList[0].localPosition = new Vector3(-120, 0, 0);
                tranList[1].localPosition = new Vector3(120, 0, 0);
                break;
        }

        coinText.text = "+" + Util.Format(coinCount);
        jewelText.text = "+" + jewelCount;
        AudioManager.Instance.PlaySound(SoundName.level_up);
        // Stored in ps so that each exit path can recycle the same effect.
        ps = new GamePSParam("UI_Upgrade02", -1, levelText.transform.parent, Vector3.zero);
        ps.m_scale = new Vector3(100,100,100);
        GamePSPool.Instance.PlayPS(ref ps);
        btnText.fontSize = BuildSetting.Instance.languageType == LanguageType.English ? 25:35;
        sureBtn.SetActive(false);
        // The claim button stays hidden until ShowGetBtnDelayTime seconds have passed, through
        // Invoke by method name.
        Invoke("ShowGetBtn", BuildSetting.Instance.ShowGetBtnDelayTime);
        ShowAnim();
    }

    private void ShowGetBtn()
    {
        sureBtn.SetActive(true);
    }

    public void GetOnClick()
    {
        // When IsShowAdReward is set, the plain claim always goes through the ad instead.
        if (BuildSetting.Instance.IsShowAdReward)
        {
            VideoOnClick();
            return;
        }

        if (isClick)
        {
            return;
        }

        // Incremented before the forced-ad check, so a claim that gets redirected to an ad is
        // counted too.
        SingletonBase<PlayerData>.Instance.NotAdCount++;

        // In the B ad test group, with fewer than 10 ads today and isShowAdClickNormal set, the
        // plain claim turns into an ad claim; VideoOnClick sets isClick in that case.
        if (BuildSetting.Instance.ADTpye == TestType.B && SingletonBase<PlayerData>.Instance.DayAdCount < 10 && SingletonBase<PlayerData>.Instance.isShowAdClickNormal)
        {
            CollectInfoEvent.SendEvent(CollectEventType.AD_ForceShow, "PanelName", PanelType.LevelUpgradePanel.ToString());
            VideoOnClick();
            return;
        }

        // Set before granting, so a second tap returns early instead of paying twice.
        isClick = true;
        //获取金币 
        if (coinCount > 0)
        {
            SingletonBase<PlayerData>.Instance.Coin += coinCount;
        }
        //获取砖石
        if (jewelCount > 0)
        {
            SingletonBase<PlayerData>.Instance.Jewel += jewelCount;
        }
        //获取钻石飞动画
        AnimationGetAward(false,jewelCount,coinCount);
        AudioManager.Instance.PlaySound(SoundName.GetAward);
        CollectInfoEvent.SendEvent(CollectEventType.Level_Y);
    }

    private void VideoCallback(bool result, bool isLoadFail)
    {
        if (result)
        {
            //获取金币 
            if (coinCount > 0)
            {
                // A successful ad pays three times the amount; for example, coinCount 200 gives
                // 600 coins.
                SingletonBase<PlayerData>.Instance.Coin += 3 * coinCount;
            }
            //获取砖石
            if (jewelCount > 0)
            {
                SingletonBase<PlayerData>.Instance.Jewel += 3* jewelCount;
            }
            AudioManager.Instance.PlaySound(SoundName.GetAward);
            AnimationGetAward(true, jewelCount, coinCount);
            CollectInfoEvent.SendEvent(CollectEventType.AD_PlayerLevelUp);
        }
        else
        {
            // Clears the guard so the buttons work again and the player can retry.
            isClick = false;
            if (isLoadFail)
            {
                adCount++;
                // adCount grows only on load failures, so the second failure since Show grants the
                // normal reward and hides the panel with no fly-in animation. A false result
                // without a load failure only re-enables the buttons.
                if (adCount > 1)
                {
                    isClick = true;
                    GamePSPool.Instance.Recycle(ps);
                    MonoSingletonBase<UIManager>.Instance.HidePanel();
                    //获取金币 
                    if (coinCount > 0)
                    {
                        SingletonBase<PlayerData>.Instance.Coin += coinCount;
                    }
                    //获取砖石
                    if (jewelCount > 0)
                    {
                        SingletonBase<PlayerData>.Instance.Jewel += jewelCount;
                    }
                }
            }
        }
    }
    public void VideoOnClick()
    {
        if (isClick)
        {
            return;
        }

        isClick = true;
        MonoSingletonBase<AdManager>.Instance.PlayerAD(AdType.LevelUpgrade, VideoCallback);
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        // With isSendEvent, the click event is sent once and then stays off until the flag is set
        // true again.
        if (isSendEvent)
        {
            isSendEvent = false;
            CollectInfoEvent.SendEvent(CollectEventType.AD_PlayerLevelUp_Click);
        }
    }

    public void CloseOnClick()
    {
        if (isClick)
        {
            return;
        }
        // With IsShowAdReward set, closing also starts the ad instead of dismissing the panel.
        if (BuildSetting.Instance.IsShowAdReward)
        {
            VideoOnClick();
            return;
        }
        GamePSPool.Instance.Recycle(ps);
        MonoSingletonBase<UIManager>.Instance.HidePanel();
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        CollectInfoEvent.SendEvent(CollectEventType.Level_N);
    }

    private void AnimationGetAward(bool isAdd, int jewelCount,decimal coinCount)
    {
        // Searches this panel's children for an InfoBar; if none is found, no icons fly, but the
        // panel still closes after one second.
        InfoBar infoBar = transform.GetComponentInChildren<InfoBar>();
        Transform tran = sureBtn.transform;
        // After an ad reward, icons start from the ad button and isAdd raises their counts;
        // otherwise they start from the claim button.
        if (isAdd)
        {
            tran = adBtn.transform;
        }
        if (infoBar != null)
        {
            
            if (jewelCount > 0)
            {
                infoBar.PlayGetJewelAnimation(tran.position, isAdd);
            }
           
            if (coinCount > 0)
            {
                infoBar.PlayGetCoinAnimation(tran.position, isAdd);
            }
               
        }
        Sequence s = DOTween.Sequence();
        // Hides the panel one second later; the fly-in icons take at most 0.9 s, so they have all
        // landed by then.
        s.PrependInterval(1f);
        s.AppendCallback(()=> {
            GamePSPool.Instance.Recycle(ps);
            MonoSingletonBase<UIManager>.Instance.HidePanel();
        });
        AudioManager.Instance.PlaySound(SoundName.GetAward);
    }
}
