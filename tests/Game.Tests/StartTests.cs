using System;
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
        Assert.Contains("speedText: 0/s", screen);
        Assert.Contains("[GuidePanel]", screen);

        game.Do("tap MainPanel SettingOnClick");
        Assert.Equal(PanelType.SettingPanel, UIManager.Instance.curUIPanelType);
        Assert.DoesNotContain("[MainPanel]", game.Do("screen"));
        game.Do("tap SettingPanel CloseOnClick");
        Assert.Equal(PanelType.MainPanel, UIManager.Instance.curUIPanelType);
        Assert.DoesNotContain("[SettingPanel]", game.Do("screen"));
        game.AssertNoExceptions();
    }

    [Fact]
    public void ProgressAndTheTimeAwayAreCountedOnTheNextStart()
    {
        using var game = new GameSession();
        game.Do("wait 20", "tap MainPanel LevelOnClick", "wait 1");
        Assert.Equal("GameScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        decimal coins = GameSession.Player.Coin;
        int[] cars = GameSession.Player.SeatList.ConvertAll(seat => seat.carId).ToArray();
        Assert.True(coins > 0);
        Assert.Contains(1, cars);

        Host.Quit();
        var saved = new PlayerData();
        saved.GameTS -= 600;
        saved.SaveData();
        game.Restart();
        game.Do("wait 1");

        Assert.Equal(cars, GameSession.Player.SeatList.ConvertAll(seat => seat.carId).ToArray());
        Assert.InRange(GameSession.Player.Coin, coins, coins + 100);
        Assert.Equal(1, GameSession.Player.GameCount);
        Assert.InRange(GameSession.Player.OnlineTime, 600, 700);
        Assert.Contains("coinText: " + Util.Format(GameSession.Player.Coin), game.Do("screen"));
    }
}
