/*
 * Tests the reward features by scripting a live game session with text commands such as tap, wait,
 * type and screen, then checking the screen dump and the player's saved fields. Begin builds each
 * starting state: it quits the host, writes a saved player, restarts so the game loads that save,
 * and waits one second for the main screen. Player is read fresh from GameSession on every use, so
 * it follows the session across Restart. Several tests move stored timestamps on the live player
 * (NextDay, LotteryRecoverTS) instead of waiting, because Now reads the real clock.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Jobs 19–25: sign-in, lottery, offline and online rewards, level-up, new car, redeem code.</summary>
public class RewardTests
{
    /// <summary>
    /// Read on every access, so after Restart it returns the newly loaded player rather than a
    /// stale object.
    /// </summary>
    private static PlayerData Player => GameSession.Player;

    /// <summary>A player past the guide, in the state setup gives, arriving at the main screen.</summary>
    private static GameSession Begin(Action<PlayerData> setup)
    {
        // The order matters: the session exists, the host is quit, the save is written, and only
        // then does Restart load it, so the game starts from exactly the state built here.
        var game = new GameSession();
        Host.Quit();
        var saved = new PlayerData();
        // These defaults (guide finished, sign-in already done now) come before setup, so a test
        // can undo them, as the sign-in tests do by setting lastDailySignTS to 0.
        saved.IsFinshGuide = true;
        saved.GetPlayerInfo().lastDailySignTS = Now;
        setup(saved);
        saved.SaveData();
        game.Restart();
        game.Do("wait 1");
        return game;
    }

    /// <summary>
    /// Seconds are the unit the tests assume: NextDay subtracts 86400 and the wheel countdown
    /// subtracts 8 * 3600.
    /// </summary>
    private static long Now => Util.DateTime2TimeStamp(DateTime.Now);

    /// <summary>
    /// Moves the last sign-in back one day on the live player, so the next open of the sign-in
    /// panel treats today as a new day without waiting.
    /// </summary>
    private static void NextDay() => Player.GetPlayerInfo().lastDailySignTS -= 86400;

    /// <summary>
    /// Polls at most 120 one-second waits for the wheel's reward text; if it never shows, the last
    /// screen is returned and the caller's assertion fails.
    /// </summary>
    private static string Spin(GameSession game, string action)
    {
        game.Do(action);
        for (int i = 0; i < 120 && !game.Do("screen").Contains("lotteryRewardPage/descText"); i++) game.Do("wait 1");
        return game.Do("screen");
    }

    [Fact]
    public void SignInPaysTheDaysRewardTriplesItByAdAndStartsAgainAfterDaySeven()
    {
        // Sign-in is due, no time away is owed and every seat is emptied of cars, so no income
        // blurs the 500-coin check.
        using var game = Begin(p => { p.GetPlayerInfo().lastDailySignTS = 0; p.OfflineTS = Now; p.SeatList.ForEach(s => s.carId = 0); });
        game.Do("tap MainPanel SignOnClick", "wait 2.5", "tap SignInPanel GetClick", "wait 1.5");
        Assert.Contains("coinText: 500", game.Do("screen"));

        NextDay();
        // Claiming through the ad closes the panel by itself; the second day's reward shows as 30
        // jewels.
        game.Do("tap MainPanel SignOnClick", "tap SignInPanel AdGetClick", "wait 1.5");
        string screen = game.Do("screen");
        Assert.Contains("jewelText: 30", screen);
        Assert.DoesNotContain("[SignInPanel]", screen);

        NextDay();
        game.Do("tap MainPanel SignOnClick", "wait 2.5", "tap SignInPanel GetClick", "wait 1.5");
        // Day three's car boxes all land in seats: two seats hold a box and none are left counted
        // in SignInCarBoxNum.
        Assert.Equal(2, Player.SeatList.Count(s => s.boxId > 0));
        Assert.Equal(0, Player.SignInCarBoxNum);

        // Jumping the index to 6 makes the next sign-in the seventh day, whose reward is the
        // character at CharactorList[2].
        Player.GetPlayerInfo().dailySignIndex = 6;
        NextDay();
        game.Do("tap MainPanel SignOnClick", "wait 2.5", "tap SignInPanel GetClick", "wait 1.5");
        Assert.Equal(1, Player.CharactorList[2]);

        NextDay();
        game.Do("tap MainPanel SignOnClick", "wait 2.5");
        // Coins are read after the panel opens and before the claim, so only the claim is
        // measured: the day after day seven pays 500 again.
        decimal coins = Player.Coin;
        game.Do("tap SignInPanel GetClick");
        Assert.Equal(coins + 500, Player.Coin);
        game.AssertNoExceptions();
        game.Restart();
        // Index 6 plus two more sign-ins gives 8: the index keeps counting while the rewards cycle
        // back to the first day.
        Assert.Equal(8, Player.GetPlayerInfo().dailySignIndex);
        game.AssertNoExceptions();
    }

    [Fact]
    public void TheWheelPaysTheWeightedRewardItStopsOnForJewelsOrAFreeVideoSpin()
    {
        // Jewel sums: 60 minus the 50-jewel spin (49 is refused in the next test) plus the 20 won
        // leaves 30, so the prize is paid before its page is closed.
        using var game = Begin(p => { p.PlayerLevel = 4; p.Jewel = 60; });
        game.Do("tap MainPanel TurnOnClick");
        // Seeding Unity's generator just before the spin makes the weighted pick repeatable; with
        // seed 4 it lands on 20 jewels and the wheel stops near 240 degrees.
        UnityEngine.Random.InitState(4);
        string screen = Spin(game, "tap LotteryPanel JewelOnClick");
        Assert.Contains("lotteryRewardPage/descText: 20 jewels", screen);
        Assert.Equal(30, Player.Jewel);
        Assert.InRange(GameObject.Find("Canvas/UI/LotteryPanel/rotate").transform.eulerAngles.z, 239f, 241f);

        game.Do("tap lotteryRewardPage GetOnClick", "wait 0.5");
        screen = Spin(game, "tap LotteryPanel VideoOnClick");
        Assert.Contains("freeCount: Free spins: 2", screen);
        Assert.Contains("lotteryRewardPage/descText", screen);
        game.AssertNoExceptions();
    }

    [Fact]
    public void TheWheelNeedsJewelsOrAVideoAndGivesAFreeSpinBackEveryEightHours()
    {
        // No jewels for a spin, no free spins, and the eight-hour countdown started just now.
        using var game = Begin(p => { p.PlayerLevel = 4; p.Jewel = 49; p.LotteryFreeADTimes = 0; p.LotteryRecoverTS = Now; });
        game.Do("tap MainPanel TurnOnClick", "tap LotteryPanel JewelOnClick", "wait 5");
        string screen = game.Do("screen");
        Assert.Contains("freeCount: Free spins: 0", screen);
        Assert.Contains("tipsTxt: Not enough jewels", screen);
        Assert.DoesNotContain("lotteryRewardPage", screen);
        // The refused spin shows a tip, opens no reward page and leaves all 49 jewels.
        Assert.Equal(49, Player.Jewel);

        // A video spin works even at zero free spins and counts one ad.
        screen = Spin(game, "tap LotteryPanel VideoOnClick");
        Assert.Contains("lotteryRewardPage/descText", screen);
        Assert.Equal(1, Player.AdCount);

        // Backdating the countdown by eight hours makes it already run out, so reopening the wheel
        // shows one free spin.
        Player.LotteryRecoverTS -= 8 * 3600;
        game.Do("tap lotteryRewardPage GetOnClick", "wait 0.5", "tap LotteryPanel CloseOnClick", "tap MainPanel TurnOnClick");
        Assert.Contains("freeCount: Free spins: 1", game.Do("screen"));

        // A countdown that runs out with the wheel open gives one spin for its eight hours; at
        // three the clock stops until a spin is used.
        for (int spins = 1; spins <= 2; spins++)
        {
            // Two seconds are left on the countdown when the wheel opens; the real sleep lets the
            // clock pass it because the countdown is checked against DateTime.Now, not game time.
            Player.LotteryRecoverTS = Now - 8 * 3600 + 2;
            game.Do("tap LotteryPanel CloseOnClick", "tap MainPanel TurnOnClick");
            Thread.Sleep(2500);
            Assert.Contains($"freeCount: Free spins: {spins + 1}", game.Do("wait 2", "screen"));
        }
        // Reaching three free spins clears the countdown timestamp to 0.
        Assert.Equal(0, Player.LotteryRecoverTS);
        game.AssertNoExceptions();
    }

    [Fact]
    public void OfflineEarningsShowOnArrivalAndAVideoPaysFiveTimesThenTheSignInFollows()
    {
        // One car earning, ten minutes away, and sign-in due: the offline panel must come first
        // and hold the sign-in back.
        using var game = Begin(p => { p.PlayerLevel = 3; p.SeatList[0].carId = 1; p.OfflineTS = Now - 600; p.GetPlayerInfo().lastDailySignTS = 0; });
        string screen = game.Do("screen");
        Assert.Contains("[OfflinePanel]\n  countText: 600", screen);
        Assert.DoesNotContain("[SignInPanel]", screen);

        decimal coins = Player.Coin;
        game.Do("tap OfflinePanel VideoOnClick", "wait 1.5");
        // Five times the 600 offline coins is 3000; the extra 10 allows for the car's live income
        // during the 1.5-second wait.
        Assert.InRange(Player.Coin - coins, 3000, 3010);
        screen = game.Do("screen");
        Assert.DoesNotContain("[OfflinePanel]", screen);
        Assert.Contains("[SignInPanel]", screen);
        // Claiming clears OfflineTS to 0, so the same time away is not paid twice.
        Assert.Equal(0, Player.OfflineTS);
        game.AssertNoExceptions();
    }

    [Fact]
    public void OfflineEarningsPayOnceOrThreeTimesForTenJewels()
    {
        // Nine jewels is one short of the triple claim's price of ten.
        using var game = Begin(p => { p.SeatList[0].carId = 1; p.OfflineTS = Now - 600; p.Jewel = 9; });
        decimal coins = Player.Coin;
        Assert.Contains("tipsTxt: Not enough jewels", game.Do("tap OfflinePanel GetOnClick", "screen"));
        game.Do("wait 2.5", "tap OfflinePanel NormalGetOnClick", "wait 1.5");
        // The plain claim pays the 600 once and spends no jewels.
        Assert.InRange(Player.Coin - coins, 600, 610);
        Assert.Equal(9, Player.Jewel);

        Host.Quit();
        // A fresh save with exactly ten jewels and ten minutes away; the guide flag is left unset.
        var saved = new PlayerData { OfflineTS = Now - 600, Jewel = 10 };
        saved.SaveData();
        game.Restart();
        coins = Player.Coin;
        game.Do("wait 1", "tap OfflinePanel GetOnClick", "wait 1.5");
        // The first arrival filled the three empty seats with free cars: four cars earn now.
        Assert.InRange(Player.Coin - coins, 7200, 7210);
        Assert.DoesNotContain("[OfflinePanel]", game.Do("screen"));
        // The triple claim takes all 10 jewels: 4 cars × 600 s × 3 gives the 7200.
        Assert.Equal(0, Player.Jewel);
        game.AssertNoExceptions();
    }

    [Fact]
    public void TheLotteryPopsUpOnEveryThirdArrivalAtTheMainScreen()
    {
        // The arrival in Begin is the first; the two races below bring the second and third.
        using var game = Begin(p => { p.GameLevel = 6; p.LevelGameCount = 1; });
        for (int race = 0; race < 2; race++)
        {
            Assert.DoesNotContain("[LotteryPanel]", game.Do("screen"));
            game.Do("tap MainPanel LevelOnClick", "wait 4");
            // Holds the control in 5-second steps, at most 20 times, while the race scene is
            // active, taking the win award whenever its panel shows.
            for (int i = 0; i < 20 && SceneManager.GetActiveScene().name == "GameScene"; i++)
            {
                game.Do("hold control 5");
                if (game.Do("screen").Contains("[WinPanel]")) game.Do("tap WinPanel GetAwardOnclick", "wait 3");
            }
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
            game.Do("wait 1");
        }
        Assert.Contains("[LotteryPanel]", game.Do("screen"));
    }

    [Fact]
    public void OnlineRewardsCanBeClaimedOnceTheirTimeHasPassed()
    {
        // One car earns and the online time is 59 seconds, one short of the first reward's minute.
        using var game = Begin(p => { p.SeatList[0].carId = 1; p.OnlineTime = 59; });
        game.Do("tap MainPanel OnlineRewardPanelClick");
        string screen = game.Do("screen");
        // The one-minute row is claimable with a yellow button while the three-minute row stays
        // grey.
        Assert.Contains("titleTxt: Online 1 min\n  content/OnlineRewardItem/descTxt: 60 coins\n  content/OnlineRewardItem/btnTxt: Claim\n  content/OnlineRewardItem/icon: [turn_coin]\n  content/OnlineRewardItem/btnImage: [btn_yellow]", screen);
        Assert.Contains("titleTxt: Online 3 mins\n  content/OnlineRewardItem/descTxt: 5 jewels\n  content/OnlineRewardItem/btnTxt: Claim\n  content/OnlineRewardItem/icon: [turn_jewel]\n  content/OnlineRewardItem/btnImage: [btn-grey]", screen);

        decimal coins = Player.Coin;
        game.Do("tap OnlineRewardItem GetBtnOnclick");
        // 60 coins plus at most 5 earned by the car in the meantime.
        Assert.InRange(Player.Coin - coins, 60, 65);
        Assert.Contains("Online 1 min\n  content/OnlineRewardItem/descTxt: 60 coins\n  content/OnlineRewardItem/btnTxt: Claimed", game.Do("screen"));
        // Only the first reward is marked claimed, as 1 in the first of six slots.
        Assert.Equal(new[] { 1, 0, 0, 0, 0, 0 }, Player.OnlineRewardList);
        game.AssertNoExceptions();
    }

    [Fact]
    public void ALevelUpPaysItsRewardOrThreeTimesItByVideo()
    {
        using var game = Begin(p => { });
        // Twenty experience lifts a fresh player to level 2, whose panel offers 360 coins and 5
        // jewels.
        Player.Exp += 20;
        string screen = game.Do("wait 2.5", "screen");
        Assert.Contains("[LevelUpgradePanel]\n  levelText: 2\n  coinText: +360\n  jewelText: +5", screen);
        Assert.NotNull(GameObject.Find("Canvas/UI/LevelUpgradePanel/UI_Upgrade02"));
        game.Do("tap LevelUpgradePanel GetOnClick", "wait 1.5");
        // Exact totals hold because the fresh player starts with no coins, no jewels and no car
        // earning.
        Assert.Equal((360m, 5), (Player.Coin, Player.Jewel));
        Assert.DoesNotContain("[LevelUpgradePanel]", game.Do("screen"));

        Player.Exp += 80;
        game.Do("tap LevelUpgradePanel VideoOnClick", "wait 1.5");
        // Another 80 experience reaches level 3; the video pays three times its 648 coins and 5
        // jewels.
        Assert.Equal((360m + 3 * 648, 5 + 3 * 5), (Player.Coin, Player.Jewel));
        Assert.Equal(3, Player.PlayerLevel);
        game.AssertNoExceptions();
    }

    [Fact]
    public void ANewCarPaysJewelsByVideoAndStartsARace()
    {
        // Two seats hold car 7, the highest unlocked, so merging them makes the first car 8.
        using var game = Begin(p => { p.GameLevel = 6; p.MaxCarId = 7; p.SeatList[0].carId = 7; p.SeatList[1].carId = 7; });
        game.Do(GameSession.Drag(0, 1), "wait 1");
        Assert.Contains("nameText: lv8 Bike 8", game.Do("screen"));

        game.Do("tap CarUpgradePanel VideoOnClick", "wait 1.5");
        // The video pays 25 jewels and leaves the panel open so the race can be started from it.
        Assert.Equal(25, Player.Jewel);
        Assert.Contains("[CarUpgradePanel]", game.Do("screen"));
        game.Do("tap CarUpgradePanel StartGameOnclick", "wait 0.1");
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.Equal(8, Player.CurGameCarId);
        game.AssertNoExceptions();
    }

    [Fact]
    public void AKnownCodeIsRedeemedOnceAndPaysEachRowAndAnUnknownOneIsRefused()
    {
        using var game = Begin(p => { });
        // Confirming with the input empty only shows a prompt.
        game.Do("tap MainPanel SettingOnClick", "tap SettingPanel ExchangeCodeOnClick", "tap exchangeCodePage SureOnClick");
        Assert.Contains("tipsTxt: Enter a code", game.Do("screen"));
        // The wait lets the earlier tip go before an unknown code is tried; it is refused and
        // opens no reward page.
        string wrong = game.Do("wait 2.1", "type codeInput GIFT2025", "tap exchangeCodePage SureOnClick", "screen");
        Assert.Contains("tipsTxt: This code is not valid", wrong);
        Assert.DoesNotContain("rewardPage", wrong);

        game.Do("type codeInput GIFT2024", "tap exchangeCodePage SureOnClick");
        Assert.Contains("rewardPage/descText: 3 car boxes", game.Do("screen"));
        // Each GetOnClick moves to the code's next reward row; the car boxes come first and 5000
        // coins third.
        game.Do("tap rewardPage GetOnClick", "tap rewardPage GetOnClick");
        Assert.Contains("rewardPage/descText: 5000 coins", game.Do("screen"));
        game.Do("tap rewardPage GetOnClick");
        // Car boxes are counted both pending and already placed in seats, since either is a valid
        // outcome.
        Assert.Equal((5000m, 50, 3), (Player.Coin, Player.Jewel, Player.CarBoxNum + Player.SeatList.Count(s => s.boxId == (int)CarBoxType.Car)));
        Assert.DoesNotContain("rewardPage", game.Do("screen"));

        // After a restart the redemption is still remembered, so the same code is refused.
        game.Restart();
        game.Do("wait 1", "tap MainPanel SettingOnClick", "tap SettingPanel ExchangeCodeOnClick", "type codeInput GIFT2024", "tap exchangeCodePage SureOnClick");
        Assert.Contains("tipsTxt: This code has been redeemed", game.Do("screen"));
        Assert.DoesNotContain("rewardPage", game.Do("screen"));
        game.AssertNoExceptions();
    }

    [Fact]
    public void AnAdThatFailsToLoadTwiceGivesThePlainReward()
    {
        // Only the sign-in is left due, so its panel is the first ad reward tried.
        using var game = Begin(p => p.GetPlayerInfo().lastDailySignTS = 0);
        game.Do("tap MainPanel SignOnClick");
        for (int i = 0; i < 2; i++)
        {
            // Each failed load is answered before the tap; after the second failure the plain 500
            // coins are paid.
            AndroidJavaObject.SetNextAdAnswer("LoadFail");
            game.Do("tap SignInPanel AdGetClick", "wait 0.1");
        }
        Assert.Equal(500m, Player.Coin);

        Player.Exp += 20;
        for (int i = 0; i < 2; i++)
        {
            AndroidJavaObject.SetNextAdAnswer("LoadFail");
            game.Do("tap LevelUpgradePanel VideoOnClick", "wait 0.1");
        }
        // 500 from sign-in plus the plain 360 level-up coins gives 860, with 5 jewels, and the
        // panel closes.
        Assert.Equal((860m, 5), (Player.Coin, Player.Jewel));
        Assert.DoesNotContain("[LevelUpgradePanel]", game.Do("screen"));
        game.AssertNoExceptions();
    }
}
