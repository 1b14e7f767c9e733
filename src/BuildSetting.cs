/*
 * Keeps build-wide switches for one game build in a ScriptableObject asset. Callers read them
 * through the static Instance, which loads that asset from Resources on first use and caches it.
 * The inspector headers label each switch. Each TestType field picks variant A or B of one
 * feature.
 */
using UnityEngine;

/// <summary>
/// BuildSetting通用脚本
/// </summary>
public class BuildSetting : ScriptableObject
{
    /// <summary>
    /// Cached asset; it stays null until the first successful load.
    /// </summary>
    private static BuildSetting _instance;
    public static BuildSetting Instance
    {
        get
        {
            // Unity's overloaded null check also counts a destroyed or unloaded asset as null, so
            // it gets loaded again. If no asset exists at Config/BuildSetting under a Resources
            // folder, Load returns null, Instance returns null, and every later access tries
            // again.
            if (_instance == null)
            {
                _instance = Resources.Load<BuildSetting>("Config/BuildSetting");
            }
            return _instance;
        }
    }

    [Header("游戏的语言")]
    public LanguageType languageType;

    public string versionName = "";

    [Header("\u007F版本号")]
    public int versionCode;

    [Header("测试包")]
    public bool IsTestMode;

    [Header("是否有广告")]
    public bool IsAdVersion;

    [Header("免费购买")]
    public bool IsFreeBuy;

    [Header("商店二次确认界面")]
    public bool IsShowShopSecondSure = true;

    [Header("显示著作权")]
    public bool IsShowCopyright = false;

    [Header("显示兑换码")]
    public bool IsExchangeCodeShow = true;

    [Header("普通领取广告开关(普通按钮也播放广告)")]
    public bool IsShowAdReward = false;

    [Header("广告标识开关(所有广告相关描述)")]
    public bool IsShowAdIcon = true;

    [Header("排行榜开关")]
    public bool IsShowRank = false;

    [Header("对话开关")]
    public bool IsShowTalk = true;

    [Header("设置面板版本号开关")]
    public bool IsShowVersion = true;

    [Header("oppo广告按钮标识开关（除oppo外关闭）")]
    public bool IsShowBtnAdIcon = false;

    /// <summary>
    /// All eight TestType switches default to A; only the asset can set them to B.
    /// </summary>
    [Space, Header("广告发送方式（A-Call，B-SendEvent）")]
    public TestType AdSentType = TestType.A;

    [Header("辅助线样式（A-小圆盘，B-大圆盘）")]
    public TestType RotateTipTpye = TestType.A;

    [Header("车辆顺序（A-正常，B-打乱）")]
    public TestType CarUnlockTpye = TestType.A;

    [Header("金币产出（A-正常，B-加速）")]
    public TestType CoinCreatTpye = TestType.A;

    [Header("广告弹出（A-正常，B-5次强制1次）")]
    public TestType ADTpye = TestType.A;

    [Header("距离赛样式（A-距离赛，B-奖励赛）")]
    public TestType DistanceGameTpye = TestType.A;

    [Header("广告出现方式（A-正常弹窗，B-无弹窗）")]
    public TestType ADShowType = TestType.A;

    [Header("游戏引导（A-旧版，B-详细版）")]
    public TestType GameGuideType = TestType.A;

    [Header("取消广告领取按钮延迟时间")]
    public float ShowGetBtnDelayTime = 2f;
}
