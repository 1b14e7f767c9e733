using UnityEngine;

/// <summary>
/// MainScene's panels and the garage's clock. Starting the scene starts the managers the main screen uses, queues the
/// pop-ups due on arrival (offline earnings, sign-in, lottery) and opens MainPanel; leaving it drops
/// the handlers its panels added.
/// </summary>
public class UIManager : PanelManager<UIManager>
{
    private static readonly PanelType[] scenePanels =
    {
        PanelType.MainPanel, PanelType.GuidePanel, PanelType.NamePanel, PanelType.SettingPanel,
        PanelType.MissionPanel, PanelType.RankPanel, PanelType.ShopPanel, PanelType.JewelPanel,
        PanelType.ExchangeCoinPanel, PanelType.GetCoinPanel, PanelType.GetCurrencyPanel,
        PanelType.EarnCoinSpeedPanel, PanelType.LevelUpgradePanel, PanelType.CarUpgradePanel,
        PanelType.FreeCarLevelUpPanel, PanelType.CarSelectPanel, PanelType.SelectScenePanel,
        PanelType.RichBoxPanel, PanelType.FlyBoxPanel, PanelType.AutoPanel, PanelType.RotateTipPanel,
        PanelType.SignInPanel, PanelType.LotteryPanel, PanelType.OfflinePanel,
        PanelType.OnlineRewardPanel, PanelType.TryPanel, PanelType.TicketPanel
    };

    public override void Init()
    {
        MonoSingletonBase<ResourcesManager>.Instance.Init();
        MonoSingletonBase<AdManager>.Instance.Init();
        MonoSingletonBase<MissionCheckMgr>.Instance.Init();
        MonoSingletonBase<SceneParticleController>.Instance.Init();
        GamePSPool.Instance.Init();
        LoadPanels(scenePanels, "TipsPanel", "WaitPanel");
        guidePanel = GuidePanel.Instance;
        MonoSingletonBase<AutoShowPanel>.Instance.CheckAutoPanel();
        ShowPanel(PanelType.MainPanel);
    }

    /// <summary>
    /// The garage runs while MainScene does: the cars on the seats earn and the free boxes drop.
    /// </summary>
    private void Update()
    {
        SeatPanel.Instance.OnUpdate(Time.deltaTime);
    }

    /// <summary>
    /// The effects the panels play through GamePSPool are placed after their delay and recycled.
    /// </summary>
    private void LateUpdate()
    {
        GamePSPool.Instance.LateUpdateFrame(Time.deltaTime);
    }

    private void OnDestroy()
    {
        EventManager.Clear();
        SingletonBase<PlayerData>.Instance.ClearEvent();
    }
}
