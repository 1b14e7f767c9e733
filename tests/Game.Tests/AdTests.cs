using UnityEngine;
using Xunit;

/// <summary>A rewarded video through AndroidManager to the ad network and back.</summary>
public class AdTests
{
    [Fact]
    public void AWatchedAdIsCountedAndAnswersSuccess()
    {
        using var game = new GameSession();
        game.Do("wait 1");
        (bool, bool)? answer = null;
        AdManager.Instance.PlayerAD(AdType.GetCoin, (ok, loadFail) => answer = (ok, loadFail));
        Assert.Null(answer);
        game.Do("wait 0.1");

        game.AssertNoExceptions();
        Assert.Equal((true, false), answer);
        Assert.Equal(1, GameSession.Player.AdCount);
        Assert.Equal(1, GameSession.Player.DayAdCount);
        Assert.Equal(1, GameSession.Player.GetMissionFinishCount(2));
        Assert.Equal(1, new PlayerData().AdCount);
    }

    [Fact]
    public void AnAdThatFailsToLoadIsNotCounted()
    {
        using var game = new GameSession();
        game.Do("wait 1");
        (bool, bool)? answer = null;
        AndroidJavaObject.SetNextAdAnswer("LoadFail");
        AdManager.Instance.PlayerAD(AdType.GetCoin, (ok, loadFail) => answer = (ok, loadFail));
        game.Do("wait 0.1");

        Assert.Equal((false, true), answer);
        Assert.Equal(0, GameSession.Player.AdCount);
        Assert.DoesNotContain("[WaitPanel]", game.Do("screen"));
    }
}
