using Telretor.Managers;

/// <summary>
/// GameScene's panels, shown over the race; the first is the one MatchPanel opens once the race
/// engine has started. Leaving the scene drops the race engine's static handlers, pools and
/// tweens, so the next race starts as the first did.
/// </summary>
public class GameUIManager : PanelManager<GameUIManager>
{
    private static readonly PanelType[] scenePanels =
    {
        PanelType.GamePanel, PanelType.RebornPanel, PanelType.WinPanel, PanelType.LosePanel,
        PanelType.DistancePanel
    };

    public override void Init()
    {
        MonoSingletonBase<SceneParticleController>.Instance.Init();
        LoadPanels(scenePanels, "GamePlayGuidePanel", "WaitPanel");
        guidePanel = GamePlayGuidePanel.Instance;
    }

    public void ShowGuidePanel()
    {
        guidePanel.Show();
    }

    private void OnDestroy()
    {
        Telretor.Events.Clear();
        Telretor.Application.Events.ClearEvent();
        PoolsManager.Clear();
        DG.Tweening.DOTween.KillAll();
        EventManager.Clear();
        SingletonBase<PlayerData>.Instance.ClearEvent();
    }
}
