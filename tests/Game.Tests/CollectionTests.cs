using UnityEngine;
using Xunit;

/// <summary>Jobs 26–33: choosing the car, rider and scene, the name, missions, ranks, settings, guides, trial car and ticket.</summary>
public class CollectionTests
{
    private const string CarScroll = "Canvas/UI/CarSelectPanel/carSelectPart/scroll";
    private const string RiderScroll = "Canvas/UI/CarSelectPanel/charactorSelectPart/scroll";

    [Fact]
    public void TheChosenCarAndRiderAreUsedAndShownInTheShowroom()
    {
        using var game = new GameSession();
        game.Do("wait 1");
        GameSession.Player.MaxCarId = 3;
        game.Do("tap MainPanel ShowCarOnClick", "wait 0.5", $"drag {CarScroll} 540 960 -60 960", "wait 0.5", "tap CarSelectPanel SelectCarOnClick");
        Assert.Equal(3, GameSession.Player.CurGameCarId);
        Assert.Equal("Bike_03", ShowCarPanel.Instance.carContainer.GetChild(0).name);

        game.Do("tap MainPanel ShowCarOnClick", "wait 0.5", $"drag {CarScroll} 540 960 240 960", "wait 0.5", "tap CarSelectPanel SelectCarOnClick");
        Assert.Equal(3, GameSession.Player.CurGameCarId);
        Assert.Contains("tipsTxt: This bike is locked", game.Do("screen"));

        GameSession.Player.AdCount = 5;
        game.Do("tap CarSelectPanel CloseClick", "tap MainPanel CharactorOnClick", "wait 0.5", $"drag {RiderScroll} 540 960 -420 960", "wait 0.5",
            "tap CarSelectPanel BuyCharactorOnclick");
        Assert.Equal(new[] { 1, 0, 0, 1, 0, 0 }, GameSession.Player.CharactorList);
        Assert.Equal(4, GameSession.Player.CurCharactorId);
        Assert.Equal("Girl_2_Show", ShowCarPanel.Instance.aoteManContainer.GetChild(0).name);
        game.AssertNoExceptions();
    }
}
