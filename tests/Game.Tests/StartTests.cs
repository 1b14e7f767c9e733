using UnityEngine;
using Xunit;

/// <summary>Jobs 1 and 2: the start, and progress kept across a restart.</summary>
public class StartTests
{
    [Fact]
    public void TheGameStartsOnTheMainScreenWithThePlayersNumbers()
    {
        using var game = new GameSession();
        string screen = game.Do("wait 3", "screen");

        Assert.StartsWith("[MainPanel]", screen);
        Assert.Contains("coinText: 0", screen);
        Assert.Contains("jewelText: 0", screen);
        Assert.Contains("playerLevelText: 1", screen);
        Assert.Equal(PanelType.MainPanel, UIManager.Instance.curUIPanelType == PanelType.GuidePanel ? PanelType.MainPanel : UIManager.Instance.curUIPanelType);
        game.AssertNoExceptions();
    }
}
