/*
 * Checks the first start and that progress survives quitting. The first test reads the opening
 * screen of a brand-new game and the swap between main and settings panels. The second changes
 * many saved values through the UI, restarts and compares them, then writes a save with two hours
 * away to check the offline payout, and finally wins a race and checks the level is kept.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 and 2: the start, and progress kept across a quit and the time away.</summary>
public class StartTests
{
    private static PlayerData Player => GameSession.Player;

    [Fact]
    public void TheGameStartsOnTheMainScreenWithThePlayersNumbers()
    {
        // A brand-new game shows zeros, level 1 and the guide over the main panel.
        using var game = new GameSession();
        string screen = game.Do("wait 3", "screen");

        Assert.StartsWith("[MainPanel]", screen);
        Assert.Contains("coinText: 0", screen);
        Assert.Contains("jewelText: 0", screen);
        Assert.Contains("playerLevelText: 1", screen);
        Assert.Contains("speedText: 0/s", screen);
        Assert.Contains("[GuidePanel]", screen);

        game.Do("tap MainPanel SettingOnClick");
        // Opening settings replaces the main panel; closing returns to it.
        Assert.Equal(PanelType.SettingPanel, UIManager.Instance.curUIPanelType);
        Assert.DoesNotContain("[MainPanel]", game.Do("screen"));
        game.Do("tap SettingPanel CloseOnClick");
        Assert.Equal(PanelType.MainPanel, UIManager.Instance.curUIPanelType);
        Assert.DoesNotContain("[SettingPanel]", game.Do("screen"));
        game.AssertNoExceptions();
    }

    [Fact]
    public void WhatThePlayerDidIsKeptAtQuitAndTheTimeAwayIsPaidOnTheNextStart()
    {
        using var game = new GameSession();
        // Waits for the first cars, merges two, then spends 10 jewels and changes sound, car and
        // name through the UI.
        game.Do("wait 11");
        game.Do(GameSession.Drag(0, 1), "wait 1", "tap CarUpgradePanel GetOnClick");
        Player.Jewel = 10;
        game.Do("tap MainPanel RotateTipOnclick", "tap RotateTipPanel BuyBtnOnclick", "tap RotateTipPanel CloseBtnOnclick",
            "tap MainPanel SettingOnClick", "tap soundToggle set_isOn False", "tap SettingPanel SoundToggleChange False", "tap SettingPanel CloseOnClick",
            "tap MainPanel ShowCarOnClick", "wait 0.5", "drag Canvas/UI/CarSelectPanel/carSelectPart/scroll 540 960 840 960", "wait 0.5",
            "tap CarSelectPanel SelectCarOnClick", "tap MainPanel NameOnClick", "type nameInputField Speedy", "tap NamePanel SureOnClick");
        var kept = (Player.Exp, Player.Jewel, Player.CurGameCarId, Player.UserName);
        Assert.Equal((5, 0, 1, "Speedy"), kept);
        (decimal coins, int rotateTip) = (Player.Coin, Player.RotateTipTS);

        game.Restart();
        Assert.Equal(kept, (Player.Exp, Player.Jewel, Player.CurGameCarId, Player.UserName));
        // Coins may grow by up to 20 during the restart from live income.
        Assert.InRange(Player.Coin, coins, coins + 20);
        // The rotate timestamp may come back up to two seconds lower than when read.
        Assert.InRange(Player.RotateTipTS, rotateTip - 2, rotateTip);
        Assert.Contains("soundToggle: (off)", game.Do("wait 1", "tap MainPanel SettingOnClick", "screen"));

        Host.Quit();
        var saved = new PlayerData();
        // A fresh save with two hours away; the offline panel must show what CarHelper computes
        // for 7200 seconds.
        saved.OfflineTS -= 7200;
        saved.IsFinshGuide = true;
        saved.SaveData();
        game.Restart();
        Assert.Contains("[OfflinePanel]\n  countText: " + CarHelper.Instance.GetOfflineReward(7200).Format(), game.Do("wait 1", "screen"));

        Player.GameLevel = 6;
        // Plays level 6 by holding the control 45 seconds until the win panel shows.
        game.Do("tap OfflinePanel NormalGetOnClick", "wait 2", "tap MainPanel LevelOnClick", "tap TryPanel CloseBtnOnclick", "wait 4", "hold control 45", "wait 3");
        Assert.Contains("[WinPanel]", game.Do("screen"));
        game.Do("tap WinPanel GetAwardOnclick", "wait 2");
        var won = (Player.GameLevel, Player.Jewel, Player.Coin);
        game.Restart();
        // The won level is saved as 7, with the jewels kept and coins within 20.
        Assert.Equal((7, won.Jewel), (Player.GameLevel, Player.Jewel));
        Assert.InRange(Player.Coin, won.Coin, won.Coin + 20);
        game.AssertNoExceptions();
    }
}
