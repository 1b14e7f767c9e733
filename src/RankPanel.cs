/*
 * Builds a weekly leaderboard that ranks the player against generated AI entries, with one tab for
 * champion count and one for distance. Init is skipped when ranking is turned off in BuildSetting;
 * otherwise it runs SetTime, fills both lists through GetRankList and opens the level tab. SetTime
 * carries stored progress across days using the saved login timestamp, computes the seconds left
 * until the next Monday midnight and starts a once-per-second countdown in RecoverFreshTime. When
 * that countdown reaches zero, the AI list and the player's weekly counts are reset and both lists
 * are rebuilt. The two tab methods share showIndex and the player's 1-based position from
 * GetPlayerRank.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 1.14.+ AI逻辑-排行榜界面（预制体：RankPanel+UI）
/// </summary>
public class RankPanel : BasePanel
{
    public TextMeshProUGUI levelBtnTxt;
    public TextMeshProUGUI DistanceBtnTxt;
    public TextMeshProUGUI CountTxt;
    public Image levelBtnImage;
    public Image DistanceBtnImage;
    public LevelPage levelContent;
    public DistancePage distanceContent;
    public TextMeshProUGUI playerRank;
    public TextMeshProUGUI playerCount;
    public TextMeshProUGUI timeDescTxt;
    public TextMeshProUGUI timeTxt;
    public Text playerName;
    /// <summary>
    /// 1关卡 2距离
    /// </summary>
    private int showIndex;
    /// <summary>
    /// Set only by Init, and only after the IsShowRank check passes.
    /// </summary>
    public static RankPanel Instance;

    /// <summary>
    /// 关卡列表
    /// </summary>
    public List<RankPlayerInfo> levelList = new List<RankPlayerInfo>();
    /// <summary>
    /// 距离列表
    /// </summary>
    public List<RankPlayerInfo> distanceList = new List<RankPlayerInfo>();

    public override void Init()
    {
        // When ranking is disabled nothing below runs: no countdown is started, the lists stay
        // empty and no tab is shown.
        if (BuildSetting.Instance.IsShowRank == false)
            return;
        Instance = this;
        levelBtnTxt.fontSize = BuildSetting.Instance.languageType == LanguageType.Chinese ? 36 : 25;
        DistanceBtnTxt.fontSize = BuildSetting.Instance.languageType == LanguageType.Chinese ? 36 : 25;
        timeDescTxt.fontSize = BuildSetting.Instance.languageType == LanguageType.Chinese ? 28 : 20;
        // SetTime runs before GetRankList, so any weekly reset it triggers clears the AI list and
        // the player's counts before the lists are built.
        SetTime();
        GetRankList();
        levelContent.Init();
        distanceContent.Init();
        // showIndex starts at 0, so this first call is not blocked by the same-tab guard.
        ShowLevelContent();
    }
    public override void Show()
    {
        base.Show();
        playerName.text = PlayerData.Instance.UserName;
        // Rerunning SetTime on every Show recomputes the countdown from the current clock instead
        // of relying only on the decrementing counter.
        SetTime();
    }
    /// <summary>
    /// 设置时间倒计时
    /// </summary>
    void SetTime()
    {
        // sinceMidnight below is the time elapsed since today's midnight: at 14:30:05 it is 14h 30m
        // 5s.
        DateTime now = DateTime.Now;
        DateTime midnight = Convert.ToDateTime(now.ToString("yyyy-MM-dd") + " 00:00:00");
        DateTime current;
        current = DateTime.Now;
        TimeSpan midnightSpan = new TimeSpan(midnight.Ticks);
        TimeSpan currentSpan = new TimeSpan(current.Ticks);
        // Midnight minus now is negative; Duration takes the absolute value.
        TimeSpan sinceMidnight = midnightSpan.Subtract(currentSpan).Duration();

        // 获取上次登录时间
        DateTime loginTs = Util.TimeStamp2DateTime(PlayerData.Instance.LoginTS);
        DateTime nowTs = DateTime.Now;
        // Only a last login on an earlier calendar day (year, month or day differs) triggers the
        // catch-up logic; reopening on the same day goes straight to the countdown.
        if (loginTs.Year != nowTs.Year || loginTs.Month != nowTs.Month || loginTs.Day != nowTs.Day)
        {
            // 判断是否刷新
            var intervalTs = Util.DateTime2TimeStamp(DateTime.Now) - PlayerData.Instance.LoginTS;
            // ReFreshTime still holds the seconds-to-reset saved by the previous SetTime, so if at
            // least that many seconds have passed since LoginTS, the weekly reset point was
            // crossed while away. Example: saved 3600 with LoginTS 5000 seconds ago gives 5000 >=
            // 3600, so the week resets.
            if (intervalTs >= PlayerData.Instance.ReFreshTime)
            {
                // 刷新
                PlayerData.Instance.RankDay = 1;
                AIData.Instance.RefreshList();
                PlayerData.Instance.RankMaxDistance = 0;
                PlayerData.Instance.RankWinCount = 0;
            }
            else
            {
                DateTime loginTime = Convert.ToDateTime(loginTs.ToString());
                TimeSpan loginSpan = new TimeSpan(loginTime.Ticks);
                nowTs = DateTime.Now;
                nowTs = Convert.ToDateTime(nowTs.ToString());
                TimeSpan nowSpan = new TimeSpan(nowTs.Ticks);
                TimeSpan sinceLogin = loginSpan.Subtract(nowSpan).Duration();
                // Otherwise RankDay advances by the whole days between the last login and now; a
                // gap of 30 hours gives Days = 1.
                PlayerData.Instance.RankDay = PlayerData.Instance.RankDay + sinceLogin.Days;
            }
        }
        // 计算刷新倒计时
        now = DateTime.Now;
        // DayOfWeek runs from Sunday = 0 to Saturday = 6, and freshDay counts the days from
        // today's midnight to the next Monday midnight: Sunday gives 1, Monday 7, Wednesday 5.
        int dayOfWeek = (int)now.DayOfWeek;
        int freshDay;
        if (dayOfWeek < 1)
        {
            freshDay = 1;
        }
        else
        {
            freshDay = 8 - dayOfWeek;
        }
        // Seconds until next Monday 00:00. Wednesday at 14:30:05 gives 5 * 86400 - 52205 = 379795;
        // Monday at 00:00:00 gives a full 604800.
        PlayerData.Instance.ReFreshTime = freshDay * 24 * 60 * 60 - (sinceMidnight.Hours * 3600 + sinceMidnight.Minutes * 60 + sinceMidnight.Seconds);
        // LoginTS is rewritten on every call, so the day-change check above compares against the
        // most recent SetTime, not the first login of the day.
        PlayerData.Instance.LoginTS = Util.DateTime2TimeStamp(now);
        timeTxt.text = Util.SecondsToTimeStr(PlayerData.Instance.ReFreshTime);
        // Cancelling first keeps repeated Init and Show calls from stacking several timers that
        // would each decrement ReFreshTime.
        CancelInvoke("RecoverFreshTime");
        InvokeRepeating("RecoverFreshTime", 0f, 1f);
    }
    /// <summary>
    /// 排行倒计时
    /// </summary>
    void RecoverFreshTime()
    {
        // 跨天刷新
        PlayerData.Instance.ReFreshTime--;
        timeTxt.text = Util.SecondsToTimeStr(PlayerData.Instance.ReFreshTime);
        // 刷新
        if (PlayerData.Instance.ReFreshTime <= 0)
        {
            // 604800 is seven days in seconds, so after a reset the next one is a full week away.
            PlayerData.Instance.ReFreshTime = 604800;
            AIData.Instance.RefreshList();
            PlayerData.Instance.RankDay = 1;
            PlayerData.Instance.RankMaxDistance = 0;
            PlayerData.Instance.RankWinCount = 0;
            // Rebuilds both lists with the player's zeroed counts, then asks both pages to
            // refresh.
            GetRankList();
            levelContent.RefreshData();
            distanceContent.RefreshData();
        }
    }
    /// <summary>
    /// 显示关卡排行
    /// </summary>
    void ShowLevelContent()
    {
        // Clicking the tab that is already open does nothing; showIndex is the only record of
        // which tab is open.
        if (showIndex == 1)
        {
            return;
        }
        showIndex = 1;
        CountTxt.text = LanguageData.Instance.GetText("ChampionTimes");
        CountTxt.fontSize = BuildSetting.Instance.languageType == LanguageType.Chinese ? 28 : 17;
        // The active tab gets the btn_left1 sprite and the other tab gets btn_right1;
        // ShowDistanceContent swaps them.
        levelBtnImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "btn_left1");
        DistanceBtnImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "btn_right1");
        playerCount.text = PlayerData.Instance.RankWinCount.ToString();
        playerRank.fontSize = 28f;

        //玩家排名
        int rankId = GetPlayerRank(true);
        // Positions 11 to 15 are displayed as (rank - 10) * 9 + 3: 11 shows 12, 12 shows 21, 15
        // shows 48. GetPlayerRank's fallback of 15 therefore also displays as 48; only a position
        // past 15 shows the no-entry text.
        if (rankId > 10 && rankId <= 15)
        {
            rankId = (rankId - 10) * 9 + 3;
            playerRank.text = rankId.ToString();
        }
        else if (rankId > 15)
        {
            playerRank.text = BuildSetting.Instance.languageType == LanguageType.Chinese ? "未入榜" : "No entry";
            playerRank.fontSize = BuildSetting.Instance.languageType == LanguageType.Chinese ? 28 : 25;
        }
        else
        {
            playerRank.text = rankId.ToString();
        }
        levelContent.Show();
        distanceContent.Hide();
    }

    /// <summary>
    /// 显示距离排行
    /// </summary>
    void ShowDistanceContent()
    {
        if (showIndex == 2)
        {
            return;
        }
        showIndex = 2;
        CountTxt.text = LanguageData.Instance.GetText("Distance");
        CountTxt.fontSize = BuildSetting.Instance.languageType == LanguageType.Chinese ? 28 : 25;
        levelBtnImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "btn_right1");
        DistanceBtnImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "btn_left1");
        playerCount.text = PlayerData.Instance.RankMaxDistance.ToString();
        playerRank.fontSize = 28f;

        //玩家排名
        int rankId = GetPlayerRank(false);
        // Same rank mapping as ShowLevelContent, applied to the distance list.
        if (rankId > 10 && rankId <= 15)
        {
            rankId = (rankId - 10) * 9 + 3;
            playerRank.text = rankId.ToString();
        }
        else if (rankId > 15)
        {
            playerRank.text = BuildSetting.Instance.languageType == LanguageType.Chinese ? "未入榜" : "No entry";
            playerRank.fontSize = BuildSetting.Instance.languageType == LanguageType.Chinese ? 28 : 25;
        }
        else
        {
            playerRank.text = rankId.ToString();
        }

        levelContent.Hide();
        distanceContent.Show();
    }
    /// <summary>
    /// 获取排行列表
    /// </summary>
    void GetRankList()
    {
        // The old list objects are emptied before the fields are pointed at the lists AIData
        // returns.
        levelList.Clear();
        distanceList.Clear();
        levelList = AIData.Instance.GetLevelAIInfo();
        distanceList = AIData.Instance.GetDistanceAIInfo();
        RankPlayerInfo playerLeve = new RankPlayerInfo();
        playerLeve.name = PlayerData.Instance.UserName;
        playerLeve.count = PlayerData.Instance.RankWinCount;
        playerLeve.isPlayer = true;
        // The player is appended as one more entry and marked with isPlayer so GetPlayerRank can
        // find it after sorting.
        levelList.Add(playerLeve);

        RankPlayerInfo playerDis = new RankPlayerInfo();
        playerDis.name = PlayerData.Instance.UserName;
        playerDis.count = PlayerData.Instance.RankMaxDistance;
        playerDis.isPlayer = true;
        distanceList.Add(playerDis);

        // Negating CompareTo sorts by count in descending order, so index 0 holds the highest
        // count. List.Sort is not stable, so the player's place among equal counts is not fixed.
        levelList.Sort((RankPlayerInfo a, RankPlayerInfo b) => { return -(a.count.CompareTo(b.count)); });
        distanceList.Sort((RankPlayerInfo a, RankPlayerInfo b) => { return -(a.count.CompareTo(b.count)); });
    }
    /// <summary>
    /// 获取自己排行
    /// </summary>
    /// <param name="isLevel"></param>
    /// <returns></returns>
    int GetPlayerRank(bool isLevel)
    {
        List<RankPlayerInfo> curList = new List<RankPlayerInfo>();
        if (isLevel)
        {
            curList = levelList;
        }
        else
        {
            curList = distanceList;
        }
        // Returns the 1-based position of the isPlayer entry, so index 2 gives rank 3; if no entry
        // is marked, 15 is returned.
        for (int i = 0; i < curList.Count; i++)
        {
            if (curList[i].isPlayer == true)
            {
                return i + 1;
            }
        }
        return 15;
    }

    public void LevelBtnOnclick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        ShowLevelContent();
    }

    public void DistanceBtnOnclick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        ShowDistanceContent();
    }

    public void CloseBtnOnclick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        UIManager.Instance.HidePanel();
    }
}

/// <summary>
/// One leaderboard row: the display name, the value ranked on (wins or distance, depending on the
/// list) and whether the row is the local player.
/// </summary>
public class RankPlayerInfo
{
    /// <summary>
    /// 名字
    /// </summary>
    public string name;
    /// <summary>
    /// 计数
    /// </summary>
    public int count;
    /// <summary>
    /// 是否是玩家
    /// </summary>
    public bool isPlayer;
}
