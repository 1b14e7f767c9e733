/*
 * Keeps the player's saved progress in one PlayerDataParam tree: the constructor gets a JSON
 * string from the IJsonData base through InitData and deserializes it, and SaveData serializes the
 * whole tree back through the base. Most properties read and write straight through to playerInfo,
 * missionInfo, lotteryInfo, guideInfo or rankInfo, so changes stay in memory until SaveData runs.
 * Many setters then raise a matching Action so listeners can follow the value, and ClearEvent
 * drops every subscriber at once. Several getters pad their lists to a fixed length first, which
 * changes the stored data as a side effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using DG.Tweening;
/// <summary>
/// 角色数据
/// </summary>
public class PlayerData : IJsonData<PlayerData>
{
    /// <summary>
    /// Constant of 1, equal to the starting ticketCount in PlayerInfoParam; nothing in this class
    /// enforces it as a limit on TicketCount.
    /// </summary>
    public const int MaxTicketCount = 1; // 最大抽奖次数

    /// <summary>
    /// These fields sit on this object rather than in playerData, so SaveData never writes them and
    /// each new PlayerData starts again from these initializers.
    /// </summary>
    public int showCarID = 0;
    public bool distanceReborn = false;
    public bool isUnlock;

    // 人物信息
    public PlayerDataParam playerData;

    /// <summary>
    /// Change events, invoked by the matching setters with the new value, or with no argument for
    /// CardLevelChange; a setter fires even when the value is unchanged.
    /// </summary>
    public Action<int> TicketTSChange;
    public Action<decimal> CoinChange;
    public Action<int> JewelChange;
    public Action<int> PlayerLevelChange;
    public Action<int> GameLevelChange;
    public Action<int> ExpChange;
    public Action CardLevelChange;
    public Action<int> MaxCarIdChange;
    public Action<float> EarnCoinPercentChange;
    public Action<float> TurnEarnCoinPercentTimeChange;
    public Action<float> EarnCoinSpeedChange;
    public Action<float> EarnCoinSpeedTimeChange;
    public Action<float> BuyCarDiscountChange;
    public Action<int> RotateTipTSChange;
    public Action<int> AutoUpgradeTSChange;
    public Action<int> OnlineTimeChange;

    /// <summary>
    /// Like the fields above the events, these are outside the saved tree and reset on every
    /// construction.
    /// </summary>
    public int showTipID = 1;
    public bool isRotateTip = true;
    public List<bool> sceneUnlockList = new List<bool>();
    public int distanceRebornCount = 5;
    public PlayerData()
    {
        // Keys missing from the JSON keep the field initializers of PlayerDataParam and its
        // children, so older saves still get defaults for newer fields.
        string json = InitData("PlayerData", true,false);
        playerData = JsonConvert.DeserializeObject<PlayerDataParam>(json);
    }

    /// <summary>
    /// True only when NotAdCount is exactly 3, 7, 12, 18 or 25; for example 12 gives true, 13 gives
    /// false, and any count above 25 always gives false.
    /// </summary>
    public bool isShowAdClickNormal
    {
        get
        {
            int[] showIndexs = new int[] { 3, 7, 12, 18, 25 };

            for (int i = 0; i < showIndexs.Length; i++)
            {
                if (NotAdCount == showIndexs[i])
                {
                    return true;
                }
            }
            return false;
        }
    }

    public void SaveData()
    {
        // Writes the entire playerData tree, including any padding the getters below have added;
        // the loose fields of this class are left out.
        base.SaveData(JsonConvert.SerializeObject(playerData));
    }

    /// <summary>
    /// Returns the live PlayerInfoParam, so edits made through it change saved data but skip every
    /// change event the properties raise.
    /// </summary>
    public PlayerInfoParam GetPlayerInfo()
    {
        return playerData.playerInfo;
    }

    public MissionInfoParam GetMissionInfo()
    {
        return playerData.missionInfo;
    }

    public int TicketCount
    {
        get
        {
            return playerData.playerInfo.ticketCount;
        }
        set
        {
            playerData.playerInfo.ticketCount = value;
        }
    }

    /// <summary>
    /// Setting raises TicketTSChange with the new value, while TicketCount above raises nothing.
    /// </summary>
    public int TicketTS
    {
        get
        {
            return playerData.playerInfo.ticketTS;
        }
        set
        {
            playerData.playerInfo.ticketTS = value;
            if (TicketTSChange != null)
            {
                TicketTSChange(value);
            }
        }
    }

    public int MaxDistance
    {
        get
        {
            return playerData.playerInfo.maxDistance;
        }
        set
        {
            playerData.playerInfo.maxDistance = value;
        }
    }

    public int CurGameCarId
    {
        get
        {
            return playerData.playerInfo.gameCarId;
        }
        set
        {
            playerData.playerInfo.gameCarId = value;
        }
    }

    public int CurCharactorId
    {
        get
        {
            return playerData.playerInfo.charactorId;
        }
        set
        {
            playerData.playerInfo.charactorId = value;
        }
    }

    /// <summary>
    /// Setter raises CoinChange with the stored decimal; no range check is applied, so any value,
    /// negative included, is kept and reported.
    /// </summary>
    public decimal Coin
    {
        get
        {
            return playerData.playerInfo.coin;
        }
        set
        {
            playerData.playerInfo.coin = value;
            if (CoinChange != null)
            {
                CoinChange(playerData.playerInfo.coin);
            }
        }
    }

    public int Jewel
    {
        get
        {
            return playerData.playerInfo.jewel;
        }
        set
        {
            playerData.playerInfo.jewel = value;
            if (JewelChange != null)
            {
                JewelChange(playerData.playerInfo.jewel);
            }
        }
    }

    public int PlayerLevel
    {
        get
        {
            return playerData.playerInfo.playerLevel;
        }
        set
        {
            playerData.playerInfo.playerLevel = value;
            if (PlayerLevelChange != null)
            {
                PlayerLevelChange(playerData.playerInfo.playerLevel);
            }
        }
    }

    public int GameLevel
    {
        get
        {
            return playerData.playerInfo.gameLevel;
        }
        set
        {
            playerData.playerInfo.gameLevel = value;
            if (GameLevelChange != null)
            {
                GameLevelChange(playerData.playerInfo.gameLevel);
            }
        }
    }

    /// <summary>
    /// Getter pads seatList with default SeatParam entries (carId 0, boxId 0) until it holds 12: a
    /// saved list of 5 gains 7 blanks, and a list longer than 12 is left as is.
    /// </summary>
    public List<SeatParam> SeatList
    {
        get
        {
            while (playerData.playerInfo.seatList.Count < 12)
            {
                playerData.playerInfo.seatList.Add(new SeatParam());
            }
            return playerData.playerInfo.seatList;
        }
    }

    public int Exp
    {
        get
        {
            return playerData.playerInfo.exp;
        }
        set
        {
            playerData.playerInfo.exp = value;
            if (ExpChange != null)
            {
                ExpChange(playerData.playerInfo.exp);
            }
        }
    }

    public int CarBoxNum
    {
        get
        {
            return playerData.playerInfo.carBoxNum;
        }
        set
        {
            playerData.playerInfo.carBoxNum = value;
        }
    }

    public int SignInCarBoxNum
    {
        get
        {
            return playerData.playerInfo.signInCarBoxNum;
        }
        set
        {
            playerData.playerInfo.signInCarBoxNum = value;
        }
    }

    public int SignInCarId
    {
        get
        {
            return playerData.playerInfo.signInCarId;
        }
        set
        {
            playerData.playerInfo.signInCarId = value;
        }
    }

    /// <summary>
    /// 获取任务完成次数
    /// </summary>
    public int GetMissionFinishCount(int missionId)
    {
        // Mission ids are 1-based, so id 1 reads index 0. countList starts empty and nothing here
        // fills it, so it must already hold at least missionId entries or the indexer throws
        // ArgumentOutOfRangeException.
        return playerData.missionInfo.countList[missionId - 1];
    }

    /// <summary>
    /// 获取任务完成状态
    /// </summary>
    public bool GetMissionFinishState(int missionId)
    {
        // Same 1-based indexing and length precondition as GetMissionFinishCount, applied to
        // finishStateList.
        return playerData.missionInfo.finishStateList[missionId - 1];
    }

    /// <summary>
    /// 设置任务完成状态
    /// </summary>
    public void SetMissionFinishState(int missionId, bool state)
    {
        // Overwrites an existing slot in place and never grows the list; the change persists only
        // after SaveData.
        playerData.missionInfo.finishStateList[missionId - 1] = state;
    }

    /// <summary>
    /// Nulls all sixteen change events declared above; after this no setter notifies anyone until
    /// handlers are added again.
    /// </summary>
    public void ClearEvent()
    {
        CardLevelChange = null;
        MaxCarIdChange = null;
        CoinChange = null;
        JewelChange = null;
        PlayerLevelChange = null;
        ExpChange = null;
        EarnCoinPercentChange = null;
        EarnCoinSpeedChange = null;
        TurnEarnCoinPercentTimeChange = null;
        EarnCoinSpeedTimeChange = null;
        BuyCarDiscountChange = null;
        GameLevelChange = null;
        RotateTipTSChange = null;
        TicketTSChange = null;
        AutoUpgradeTSChange = null;
        OnlineTimeChange = null;
    }

    /// <summary>
    /// Shop indices are 1-based. An empty shopList is first filled with 50 zeros, so indices 1 to
    /// 50 are valid afterwards; a non-empty list is used as stored, whatever its length.
    /// </summary>
    public int GetBuyCount(int index)
    {
        if(playerData.playerInfo.shopList.Count == 0)
        {
            for(int i = 0;i < 50;i++)
            {
                playerData.playerInfo.shopList.Add(0);
            }
        }
        return playerData.playerInfo.shopList[index - 1];
    }

    public void AddBuyCount(int index,int addCount)
    {
        // Unlike GetBuyCount this does not fill an empty list, so on fresh data GetBuyCount must
        // run first or the indexer throws.
        playerData.playerInfo.shopList[index - 1] += addCount;
    }

    /// <summary>
    /// BuffCard and DiscountCard share CardLevelChange, which carries no value, so listeners must
    /// read both properties to learn what changed.
    /// </summary>
    public int BuffCard
    {
        get
        {
            return playerData.playerInfo.buffCard;
        }
        set
        {
            playerData.playerInfo.buffCard = value;
            if (CardLevelChange != null)
            {
                CardLevelChange();
            }
        }
    }

    public int DiscountCard
    {
        get
        {
            return playerData.playerInfo.discountCard;
        }
        set
        {
            playerData.playerInfo.discountCard = value;
            if (CardLevelChange != null)
            {
                CardLevelChange();
            }
        }
    }

    /// <summary>
    /// MaxCarIdChange receives the stored id after the write.
    /// </summary>
    public int MaxCarId
    {
        get { return playerData.playerInfo.maxCarId; }
        set
        {
            playerData.playerInfo.maxCarId = value;
            if (MaxCarIdChange != null)
            {
                MaxCarIdChange(playerData.playerInfo.maxCarId);
            }
        }
    }

    /// <summary>
    /// Both this and TurnEarnCoinPercent raise EarnCoinPercentChange with the combined multiplier 1
    /// + shop + turn: with 0.2 and 0.5 stored, listeners get 1.7.
    /// </summary>
    public float ShopEarnCoinPercent
    {
        get { return playerData.playerInfo.shopEarnCoinPercent; }
        set
        {
            playerData.playerInfo.shopEarnCoinPercent = value;
            if (EarnCoinPercentChange != null)
            {
                EarnCoinPercentChange(1 + ShopEarnCoinPercent + TurnEarnCoinPercent);
            }
        }
    }

    /// <summary>
    /// Stores only the turn part; the event reports the same combined sum as the shop setter.
    /// </summary>
    public float TurnEarnCoinPercent
    {
        get { return playerData.playerInfo.turnEarnCoinPercent; }
        set
        {
            playerData.playerInfo.turnEarnCoinPercent = value;
            if (EarnCoinPercentChange != null)
            {
                EarnCoinPercentChange(1 + ShopEarnCoinPercent + TurnEarnCoinPercent);
            }
        }
    }

    public float TurnEarnCoinPercentTime
    {
        get { return playerData.playerInfo.turnEarnCoinPercentTime; }
        set
        {
            playerData.playerInfo.turnEarnCoinPercentTime = value;
            if (TurnEarnCoinPercentTimeChange != null)
            {
                TurnEarnCoinPercentTimeChange(value);
            }
        }
    }

    /// <summary>
    /// Stores the raw bonus but reports 1 + value: setting 0.5 stores 0.5 and raises
    /// EarnCoinSpeedChange with 1.5.
    /// </summary>
    public float EarnCoinSpeed
    {
        get { return playerData.playerInfo.earnCoinSpeed; }
        set
        {
            playerData.playerInfo.earnCoinSpeed = value;
            if (EarnCoinSpeedChange != null)
            {
                EarnCoinSpeedChange(1 + value);
            }
        }
    }

    public float EarnCoinSpeedTime
    {
        get { return playerData.playerInfo.earnCoinSpeedTime; }
        set
        {
            // Clamped to 0..1800 seconds before storing and notifying, so 2000 becomes 1800 and -5
            // becomes 0; the event sees the clamped value.
            value = Mathf.Clamp(value, 0, 1800);
            playerData.playerInfo.earnCoinSpeedTime = value;
            if (EarnCoinSpeedTimeChange != null)
            {
                EarnCoinSpeedTimeChange(value);
            }
        }
    }

    public float BuyCarDiscount
    {
        get { return playerData.playerInfo.buyCarDiscount; }
        set
        {
            playerData.playerInfo.buyCarDiscount = value;
            if (BuyCarDiscountChange != null)
            {
                BuyCarDiscountChange(value);
            }
        }
    }

    /// <summary>
    /// The timestamp properties from here on are plain pass-throughs with no events; their units
    /// come from whatever the callers store.
    /// </summary>
    public long OfflineTS
    {
        get { return playerData.playerInfo.offlineTS; }
        set { playerData.playerInfo.offlineTS = value; }
    }

    public long GameTS
    {
        get { return playerData.playerInfo.gameTS; }
        set { playerData.playerInfo.gameTS = value; }
    }

    public long LastFreeCarUpgradeTS
    {
        get { return playerData.playerInfo.lastFreeCarUpgradeTS; }
        set { playerData.playerInfo.lastFreeCarUpgradeTS = value; }
    }

    public long VideoFreeCarGetTS
    {
        get { return playerData.playerInfo.videoFreeCarGetTS; }
        set { playerData.playerInfo.videoFreeCarGetTS = value; }
    }

    /// <summary>
    /// Backed by lotteryInfo rather than playerInfo; adFreeCountTimes there defaults to 3.
    /// </summary>
    public int LotteryFreeADTimes
    {
        get { return playerData.lotteryInfo.adFreeCountTimes; }
        set { playerData.lotteryInfo.adFreeCountTimes = value; }
    }

    public long LotteryRecoverTS
    {
        get { return playerData.lotteryInfo.lastRecoverTime; }
        set { playerData.lotteryInfo.lastRecoverTime = value; }
    }

    /// <summary>
    /// Guide flags live in guideInfo and raise no events when set.
    /// </summary>
    public bool IsFinshGuide
    {
        get { return playerData.guideInfo.isFinishGuide; }
        set { playerData.guideInfo.isFinishGuide = value; }
    }

    public bool IsFinishShowPlayGameGuide
    {
        get { return playerData.guideInfo.isFinishShowPlayGameGuide; }
        set { playerData.guideInfo.isFinishShowPlayGameGuide = value; }
    }

    public bool IsFinishCharacterGuide
    {
        get { return playerData.guideInfo.isFinishCharacterGuide; }
        set { playerData.guideInfo.isFinishCharacterGuide = value; }
    }

    public bool IsDistaneGameGuide
    {
        get { return playerData.guideInfo.isDistaneGameGuide; }
        set { playerData.guideInfo.isDistaneGameGuide = value; }
    }

    public bool IsPerfectRotateGuide
    {
        get { return playerData.guideInfo.isPerfectRotateGuide; }
        set { playerData.guideInfo.isPerfectRotateGuide = value; }
    }

    public int GuideStep
    {
        get { return playerData.guideInfo.guideStep; }
        set { playerData.guideInfo.guideStep = value; }
    }

    /// <summary>
    /// Returns the stored list itself, so callers can read or change it directly.
    /// </summary>
    public List<string> ExchangeCodeList
    {
        get { return playerData.playerInfo.exchangeCodeList; }
    }

    public void AddExchangeCode(string code)
    {
        // Appends without a duplicate check, so a code added twice appears twice.
        playerData.playerInfo.exchangeCodeList.Add(code);
    }

    public string UserName
    {
        get { return playerData.playerInfo.userName; }
        set { playerData.playerInfo.userName = value; }
    }

    /// <summary>
    /// The getter hands out the stored array, so writing one element changes saved data without any
    /// event.
    /// </summary>
    public int[] CharactorList
    {
        get { return playerData.playerInfo.charactorList; }

        set { playerData.playerInfo.charactorList = value; }
    }

    public float Sensitivity
    {
        get { return playerData.playerInfo.sensitivity; }
        set { playerData.playerInfo.sensitivity = value; }
    }

    public int Vibration
    {
        get { return playerData.playerInfo.vibration; }
        set { playerData.playerInfo.vibration = value; }
    }

    public int TryCarId
    {
        get { return playerData.playerInfo.tryCarId; }
        set { playerData.playerInfo.tryCarId = value; }
    }

    public int GameCount
    {
        get { return playerData.playerInfo.gameCount; }
        set { playerData.playerInfo.gameCount = value; }
    }

    public int LevelGameCount
    {
        get { return playerData.playerInfo.levelGameCount; }
        set { playerData.playerInfo.levelGameCount = value; }
    }

    public int DistanceGameCount
    {
        get { return playerData.playerInfo.distanceGameCount; }
        set { playerData.playerInfo.distanceGameCount = value; }
    }

    public long LoginTS
    {
        get { return playerData.playerInfo.loginTS; }
        set { playerData.playerInfo.loginTS = value; }
    }

    public int GameMode
    {
        get { return playerData.playerInfo.gameMode; }
        set { playerData.playerInfo.gameMode = value; }
    }

    /// <summary>
    /// Raises RotateTipTSChange with the assigned value; the default in PlayerInfoParam is 172800
    /// seconds.
    /// </summary>
    public int RotateTipTS
    {
        get { return playerData.playerInfo.rotateTipTS; }
        set
        {
            playerData.playerInfo.rotateTipTS = value;
            if (RotateTipTSChange != null)
            {
                RotateTipTSChange(value);
            }

        }
    }

    public bool IsUnlockRatateTip
    {
        get { return playerData.playerInfo.isUnlockRatateTip; }
        set { playerData.playerInfo.isUnlockRatateTip = value; }
    }

    public int GameScene
    {
        get { return playerData.playerInfo.gameScene; }
        set { playerData.playerInfo.gameScene = value; }
    }

    public int EndLessAcount
    {
        get { return playerData.playerInfo.endlessAcount; }
        set { playerData.playerInfo.endlessAcount = value; }
    }

    public List<int> SceneFinishCountList
    {
        get {
            // Pads sceneFinishCountList with zeros to four entries on every read; the setter
            // stores a list as given, and the next read pads it again.
            while (playerData.playerInfo.sceneFinishCountList.Count < 4)
            {
                playerData.playerInfo.sceneFinishCountList.Add(0);
            }
            return playerData.playerInfo.sceneFinishCountList; 
        }
        set { playerData.playerInfo.sceneFinishCountList = value; }
    }

    public int RewardGameCoinCount
    {
        get
        {
            return playerData.playerInfo.rewardGameCoinCount;
        }
        set
        {
            playerData.playerInfo.rewardGameCoinCount = value;
        }
    }

    public int DayAdCount
    {
        get { return playerData.playerInfo.dayAdCount; }
        set { playerData.playerInfo.dayAdCount = value; }
    }

    /// <summary>
    /// isShowAdClickNormal compares this counter against its fixed list of values.
    /// </summary>
    public int NotAdCount
    {
        get { return playerData.playerInfo.notAdCount; }
        set { playerData.playerInfo.notAdCount = value; }
    }

    public int RankWinCount
    {
        get { return playerData.playerInfo.rankWinCount; }
        set { playerData.playerInfo.rankWinCount = value; }
    }

    public int RankMaxDistance
    {
        get { return playerData.playerInfo.rankMaxDistance; }
        set { playerData.playerInfo.rankMaxDistance = value; }
    }

    public int RankDay
    {
        get { return playerData.playerInfo.rankDay; }
        set { playerData.playerInfo.rankDay = value; }
    }

    /// <summary>
    /// Rank lists are returned and replaced by reference inside rankInfo; nothing here keeps the
    /// name and count lists the same length.
    /// </summary>
    public List<string> LevelRankNameList
    {
        get { return playerData.rankInfo.levelRankNameList; }
        set { playerData.rankInfo.levelRankNameList = value; }

    }
    public List<string> DistanceRankNameList
    {
        get { return playerData.rankInfo.distanceRankNameList; }
        set { playerData.rankInfo.distanceRankNameList = value; }

    }
    public List<int> LevelRankCountList
    {
        get { return playerData.rankInfo.levelRankCountList; }
        set { playerData.rankInfo.levelRankCountList = value; }

    }
    public List<int> DistanceRankCountList
    {
        get { return playerData.rankInfo.distanceRankCountList; }
        set { playerData.rankInfo.distanceRankCountList = value; }
    }

    public int ReFreshTime
    {
        get { return playerData.rankInfo.reFreshTime; }
        set { playerData.rankInfo.reFreshTime = value; }
    }

    public int AdCount
    {
        get { return playerData.playerInfo.adCount; }
        set { playerData.playerInfo.adCount = value; }
    }

    /// <summary>
    /// AutoUpgradeTS and OnlineTime both raise their events with the assigned value.
    /// </summary>
    public int AutoUpgradeTS
    {
        get { return playerData.playerInfo.autoUpgradeTS; }
        set
        {
            playerData.playerInfo.autoUpgradeTS = value;
            if (AutoUpgradeTSChange != null)
            {
                AutoUpgradeTSChange(value);
            }
        }
    }

    public int OnlineTime
    {
        get { return playerData.playerInfo.onlineTime; }
        set
        {
            playerData.playerInfo.onlineTime = value;
            if (OnlineTimeChange != null)
            {
                OnlineTimeChange(value);
            }
        }
    }

    public int[] OnlineRewardList
    {
        get { return playerData.playerInfo.onlineRewardList; }
        set { playerData.playerInfo.onlineRewardList = value; }
    }
}

/// <summary>
/// 数据的JSON
/// </summary>
public class PlayerDataParam
{
    /// <summary>
    /// Each child is created by its initializer, so a JSON document missing one of these keys still
    /// leaves a non-null default object.
    /// </summary>
    public PlayerInfoParam playerInfo = new PlayerInfoParam(); // 人物基础信息
    public PropInfoParam propInfo = new PropInfoParam(); // 道具信息
    public MissionInfoParam missionInfo = new MissionInfoParam(); // 任务信息
    public LotteryParam lotteryInfo = new LotteryParam(); // 扭蛋 幸运转盘抽奖机会
    public GuideParam guideInfo = new GuideParam(); // 引导数据
    public RankParam rankInfo = new RankParam(); // 排行榜数据
}

/// <summary>
/// 人物基础信息
/// </summary>
public class PlayerInfoParam
{
    /// <summary>
    /// These initializers are the values a new player starts with and the fallback for any key the
    /// saved JSON lacks.
    /// </summary>
    public int playerLevel = 1; // 玩家等级
    public int gameCarId = 1; // 游戏中的轿车id
    public int maxCarId = 1; // 最大车辆id
    public int gameLevel = 0; // 游戏关卡
    public int gameMode = 0; // 游戏模式
    public int maxDistance = 0; // 最大距离
    public decimal coin = 0; // 金币
    public int jewel = 0; // 钻石
    public int exp = 0; // 经验值
    public int buffCard = 1; // 加成卡
    public int discountCard = 1; // 折扣卡
    /// <summary>
    /// Starts empty; the SeatList getter grows it to 12 entries.
    /// </summary>
    public List<SeatParam> seatList = new List<SeatParam>();
    public int dailySignIndex = 0; // 每日签到第几天
    public long lastDailySignTS = 0; // 上次签到的时间戳
    /// <summary>
    /// Starts empty; GetBuyCount fills it with 50 zeros on first use.
    /// </summary>
    public List<int> shopList = new List<int>(); // 商店购买记录
    /// <summary>
    /// Starts at 1, the same value as PlayerData.MaxTicketCount.
    /// </summary>
    public int ticketCount = 1; //是否有免费抽奖
    public long offlineTS = 0; // 离线关卡时间戳
    public long gameTS = 0; // 游戏时间戳
    public long lastFreeCarUpgradeTS = 0; // 上次获得免费升级时间戳
    public long videoFreeCarGetTS = 0; // 上次获得免费车辆时间戳
    public float shopEarnCoinPercent = 0; // 商店收金加成百分比
    public float turnEarnCoinPercent = 0; // 转盘收金加成百分比
    public float turnEarnCoinPercentTime = 0; // 转盘持续收金加成百分比时间 秒数
    public float earnCoinSpeed = 0; // 收金速度
    public float earnCoinSpeedTime = 0; // 收金速度时间 秒数
    public float buyCarDiscount = 0; // 购买车辆的折扣
    public List<string> exchangeCodeList = new List<string>(); // 已兑换码列表
    public string userName = ""; // 用户名
    public int carBoxNum = 0; // 车数盒列数
    public int signInCarBoxNum = 0; // 签到送的车数盒
    public int signInCarId = 1; // 签到送的车辆id
    public long lastRefreshTicketTS = 0; // 收费抽奖刷新时间
    public int ticketTS = 0; // 剩余免费抽奖刷新 s数
    public int charactorId = 1; // 角色id
    /// <summary>
    /// Six entries, the first set to 1 and the rest 0.
    /// </summary>
    public int[] charactorList = new int[] { 1, 0, 0, 0, 0, 0 };
    public float sensitivity = 1f; // 灵敏度
    public int vibration = 0; // 振动强度
    public int tryCarId = 0; // 试驾车id
    public int gameCount = 0; // 在游戏里面的计算,start进入游戏算一次
    public int levelGameCount = 0; // 进入关卡模式计数(另一个计算,复活就算一次)
    public int distanceGameCount = 0; // 进入无尽模式计数
    public long loginTS = 0; // 登陆时间戳
    /// <summary>
    /// Two days in seconds: 2 * 24 * 3600 = 172800.
    /// </summary>
    public int rotateTipTS = 2 * 24 * 3600; // 旋转提示刷新的间隔时间 s数
    public bool isUnlockRatateTip = false; //是否有解锁提示
    public int gameScene = 1; // 游戏场景
    public int endlessAcount = 0; // 无尽模式的计数
    /// <summary>
    /// Starts empty; the SceneFinishCountList getter pads it to four zeros.
    /// </summary>
    public List<int> sceneFinishCountList = new List<int>(); //每个场景的已完成计数
    public int rewardGameCoinCount = 0; //奖励游戏次数
    public int dayAdCount = 0; // 每日看广告次数
    public int notAdCount = 0; // 无广告 累计计数
    public int rankWinCount = 0; // 排行榜 胜利次数
    public int rankMaxDistance = 0; // 排行榜 最大距离
    public int rankDay = 1; // 排行榜 玩了几天
    public int adCount = 0; // 观看广告次数
    public int autoUpgradeTS = 0; // 自动升级TS
    public int onlineTime = 0; // 在线时间
    /// <summary>
    /// Six zeros until set.
    /// </summary>
    public int[] onlineRewardList = new int[6]; // 在线奖励领取
}

public class SeatParam
{
    /// <summary>
    /// These zero defaults are what SeatList uses for padding slots.
    /// </summary>
    public int carId = 0; // 车辆 ID
    public int boxId = 0; // 车辆所在车道ID
}

/// <summary>
/// Declares no fields, so it serializes as an empty JSON object.
/// </summary>
public class PropInfoParam
{

}

// 任务信息
public class MissionInfoParam
{
    public long lastRefreshMissonTS = 0; // 上次刷新任务的时间戳
    /// <summary>
    /// Indexed by missionId - 1 in PlayerData; nothing here sizes the lists.
    /// </summary>
    public List<int> countList = new List<int>(); // 每个任务的对应后台计数
    public List<bool> finishStateList = new List<bool>(); // 每个任务的是否完成状态  true false
}

// 免费抽奖
public class LotteryParam
{
    public long lastRecoverTime = 0; // 抽奖 奖池上次恢复的时间戳
    /// <summary>
    /// Defaults to 3 for a new player.
    /// </summary>
    public int adFreeCountTimes = 3; // 每 奖池 看广告 已免费抽奖次数
}

public class GuideParam
{
    public bool isFinishGuide = false; // 是否完成引导
    public bool isFinishShowPlayGameGuide = false; // 是否演示了怎么玩游戏
    public bool isFinishCharacterGuide = false; // 是否演示了换角色
    public bool isDistaneGameGuide = false; // 是否演示了距离模式
    public bool isPerfectRotateGuide = false; // 是否演示了完美一圈
    /// <summary>
    /// Counts from 1, as its default shows.
    /// </summary>
    public int guideStep = 1; // 引导步骤 从1开始
}

// 排行榜数据
public class RankParam
{
    public int reFreshTime = 0; // 重新生成数据时间

    public List<string> levelRankNameList = new List<string>(); // 关卡模式名字列表
    public List<string> distanceRankNameList = new List<string>(); // 距离模式名字列表
    public List<int> levelRankCountList = new List<int>(); // 关卡模式计数列表
    public List<int> distanceRankCountList = new List<int>(); // 距离模式计数列表
}
