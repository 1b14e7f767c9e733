/*
 * Drives a headless GameSession through text actions to check the garage and the main screen's
 * offers: income from seated cars, merging, moving, selling, quick buy, free and rich boxes, the
 * free level-up offer, auto merge, the fly box and rotate-tip time. Each test builds its own
 * session, plays actions through Play or WaitFor, then reads the shared state through
 * GameSession.Player, SeatPanel, MainPanel and UIManager singletons. Cars trims the saved seat
 * list to the seats the panel shows, so seat arrays grow when a level adds a seat. Every test ends
 * with AssertNoExceptions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 3–11: the garage and the main screen's offers.</summary>
public class MainScreenTests
{
    /// <summary>
    /// Live player state of the current session; tests both read it and write it directly to skip
    /// play time.
    /// </summary>
    private static PlayerData Player => GameSession.Player;

    /// <summary>
    /// Only as many seats as SeatPanel shows: with four seat items this gives four car ids, and
    /// after the level-up below five, even if SeatList holds more entries.
    /// </summary>
    private static int[] Cars => Player.SeatList.Take(SeatPanel.Instance.seatItemList.Count).Select(s => s.carId).ToArray();

    /// <summary>Plays the actions, each of which must be carried out; gives back the last screen.</summary>
    private static string Play(GameSession game, params string[] actions)
    {
        // Stays empty when no "screen" action is given, so callers that only act ignore the
        // result.
        string screen = "";
        foreach (string a in actions)
        {
            string answer = game.Do(a);
            // Only "screen" answers with text; any other action that answers non-empty fails the
            // test at once, so a refused tap or drag is caught where it happens.
            if (a == "screen") screen = answer;
            else Assert.Equal("", answer);
        }
        return screen;
    }

    /// <summary>Waits in short steps until the screen shows text; gives back that screen.</summary>
    private static string WaitFor(GameSession game, string text, float seconds)
    {
        string screen = game.Do("screen");
        // Polls every 0.25 s of game time: with seconds = 5 that is at most 20 waits before the
        // final Contains fails.
        for (float t = 0; t < seconds && !screen.Contains(text); t += 0.25f) screen = game.Do("wait 0.25", "screen");
        Assert.Contains(text, screen);
        return screen;
    }

    [Fact]
    public void CarsOnTheSeatsEarnCoins()
    {
        using var game = new GameSession();
        // After 11 s the garage holds four level-1 cars, each earning 1 coin per second, hence
        // "4/s".
        string screen = Play(game, "wait 11", "screen");
        Assert.Equal(new[] { 1, 1, 1, 1 }, Cars);
        Assert.Contains("speedText: 4/s", screen);
        decimal before = Player.Coin;

        Play(game, "wait 10");
        // 4/s over 10 s is 40; the 30–50 range leaves room for payouts that fall just before or
        // after the window.
        Assert.InRange(Player.Coin - before, 30, 50);
        screen = WaitFor(game, "countText: +$5", 5);
        // The coin label must match Util.Format of the same Coin value, not just any number.
        Assert.Contains("coinText: " + Util.Format(Player.Coin), screen);
        game.AssertNoExceptions();
    }

    [Fact]
    public void MergingTwoEqualCarsGivesTheNextCarExpAndLevels()
    {
        using var game = new GameSession();
        Play(game, "wait 11");
        // Set just below a level-up so the merge's experience pushes the player to level 2,
        // leaving 3 Exp over.
        Player.Exp = 18;
        string screen = Play(game, GameSession.Drag(0, 1), "wait 1", "screen");
        // The two level-1 cars on seats 0 and 1 merge into one level-2 car on seat 1, seat 0
        // empties, and the level-up adds a fifth, empty seat.
        Assert.Equal(new[] { 0, 2, 1, 1, 0 }, Cars);
        Assert.Equal((2, 2, 3), (Player.MaxCarId, Player.PlayerLevel, Player.Exp));
        Assert.Contains("[CarUpgradePanel]", screen);
        Assert.Contains("nameText: lv2 Bike 2", screen);

        // The level panel is queued behind the car panel and only appears after the car panel is
        // closed.
        Assert.Contains("[LevelUpgradePanel]", Play(game, "tap CarUpgradePanel CloseOnClick", "screen"));
        screen = Play(game, "tap LevelUpgradePanel CloseOnClick", "screen");
        Assert.Contains("playerLevelText: 2", screen);
        Assert.Equal(5, SeatPanel.Instance.seatItemList.Count);
        // Counting the split parts minus one counts the level labels: three occupied seats, one
        // level-2 car and two level-1 cars.
        Assert.Equal(3, screen.Split("carLevel/levelText").Length - 1);
        game.AssertNoExceptions();

        // Restart reloads from saved data, so the new car, the level and the fifth seat must have
        // been saved.
        game.Restart();
        Play(game, "wait 1");
        Assert.Equal((2, 2, 2), (Player.MaxCarId, Player.PlayerLevel, Cars[1]));
        Assert.Equal(5, SeatPanel.Instance.seatItemList.Count);
    }

    [Fact]
    public void CarsMoveSwapAndSell()
    {
        using var game = new GameSession();
        Play(game, "wait 11");
        // Merges seats 0 and 1 and closes the new-car panel so later drags are not blocked.
        Play(game, GameSession.Drag(0, 1), "wait 1", "tap CarUpgradePanel CloseOnClick");
        Assert.Equal(new[] { 0, 2, 1, 1 }, Cars);

        // Dragging a car onto an empty seat moves it.
        Play(game, GameSession.Drag(1, 0));
        Assert.Equal(new[] { 2, 0, 1, 1 }, Cars);
        // Dragging a level-1 car onto the level-2 car swaps them instead of merging, since only
        // equal cars merge.
        Play(game, GameSession.Drag(2, 0));
        Assert.Equal(new[] { 1, 0, 2, 1 }, Cars);
        decimal coins = Player.Coin;
        // Selling seat 3's level-1 car pays $50; the 50–65 range also allows the few seconds of
        // income earned meanwhile.
        string screen = Play(game, GameSession.ToTrash(3), "screen");
        Assert.Equal(new[] { 1, 0, 2, 0 }, Cars);
        // No dragged CarItem copy may stay under the seat panel after the drop on the trash.
        Assert.Empty(SeatPanel.Instance.GetComponentsInChildren<CarItem>(true));
        Assert.InRange(Player.Coin - coins, 50, 65);
        Assert.Contains("countText: +$50", screen);
        Assert.Contains("speedText: 3/s", screen);
        game.AssertNoExceptions();
    }

    [Fact]
    public void QuickBuyPaysARisingPriceOrAsksForCoins()
    {
        using var game = new GameSession();
        // At 1 s all seats are still taken, so buying is refused with a tip instead of charging.
        Assert.Contains("tipsTxt: The garage is full", Play(game, "wait 1", "tap MainPanel CarOnClick", "screen"));

        Play(game, "wait 11");
        // With a free seat but too few coins, buying opens GetCoinPanel.
        Play(game, GameSession.ToTrash(0), "tap MainPanel CarOnClick");
        Assert.Equal(PanelType.GetCoinPanel, UIManager.Instance.curUIPanelType);

        Play(game, "tap GetCoinPanel CloseBtnOnclick");
        Player.Coin = 1000;
        string screen = Play(game, "tap MainPanel CarOnClick", "screen");
        // The first buy costs 100, and the next price shown rises to 115.
        Assert.Equal(900, Player.Coin);
        Assert.Equal(new[] { 1, 1, 1, 1 }, Cars);
        Assert.Contains("carText: 115", screen);
        game.AssertNoExceptions();
    }

    [Fact]
    public void FreeBoxesDropAndEveryFourthIsRich()
    {
        using var game = new GameSession();
        Play(game, "wait 11");
        // Emptying all four seats leaves room; within 10 s exactly one free box lands.
        Play(game, GameSession.ToTrash(0), GameSession.ToTrash(1), GameSession.ToTrash(2), GameSession.ToTrash(3), "wait 10");
        Assert.Equal(1, Player.SeatList.Count(s => s.boxId == (int)CarBoxType.Free));
        Play(game, "tap FreeBoxItem OpenOnClick");
        // Sorting ignores which seat the box opened on: one level-1 car, three empty seats.
        Assert.Equal(new[] { 1, 0, 0, 0 }, Cars.OrderByDescending(c => c));

        Play(game, "wait 60");
        // Three free boxes by now; the fourth drop is a rich box instead of a car.
        Assert.Equal(new[] { 1, 1, 1, 0 }, Cars.OrderByDescending(c => c));
        Assert.Equal(1, Player.SeatList.Count(s => s.boxId == (int)CarBoxType.Rich));
        Play(game, "tap RichBoxItem OpenOnClick");
        Assert.Equal(PanelType.RichBoxPanel, UIManager.Instance.curUIPanelType);
        Play(game, "tap RichBoxPanel VideoOnClick", "wait 1");
        Assert.Equal(PanelType.MainPanel, UIManager.Instance.curUIPanelType);
        // Watching the video turns the rich box into boxes: one lands as a car box on a seat and
        // CarBoxNum reads 3.
        Assert.Equal((1, 3), (Player.SeatList.Count(s => s.boxId == (int)CarBoxType.Car), Player.CarBoxNum));
        game.AssertNoExceptions();
    }

    [Fact]
    public void ABuyMayOfferAFreeLevelUpForAVideo()
    {
        using var game = new GameSession();
        Play(game, "wait 11");
        Play(game, GameSession.ToTrash(0), GameSession.ToTrash(1), GameSession.ToTrash(2), GameSession.ToTrash(3));
        Player.MaxCarId = 7;
        Player.Coin = 1000000;
        // Before each try it trashes the first occupied seat so a buy always has room, or just
        // waits when none is occupied; it returns how many buys happened before
        // FreeCarLevelUpPanel opened, or tries if it never did.
        int BuyUntilOffered(int tries)
        {
            int i = 0;
            for (; i < tries && UIManager.Instance.curUIPanelType != PanelType.FreeCarLevelUpPanel; i++)
            {
                int seat = System.Array.FindIndex(Cars, c => c > 0);
                Play(game, seat >= 0 ? GameSession.ToTrash(seat) : "wait 0", "tap MainPanel CarOnClick");
            }
            return i;
        }
        // The offer is random per buy, so it must show within 40 buys, but not before the first
        // one.
        Assert.InRange(BuyUntilOffered(40), 1, 39);
        string screen = Play(game, "screen");
        Assert.Contains("descText: Upgrade this car for free?", screen);
        // With MaxCarId 7 the bought car is offered a free rise to level 4.
        Assert.Contains("rightLevelText: Lv.4", screen);
        Play(game, "wait 2", "tap FreeCarLevelUpPanel CloseOnClick");
        // Closing the panel declines: no level-4 car is placed.
        Assert.DoesNotContain(4, Cars);
        // Right after a decline the offer is held back: ten more buys never open it.
        Assert.Equal(10, BuyUntilOffered(10));

        // Clearing the stored time of the last offer lets it come back.
        Player.LastFreeCarUpgradeTS = 0;
        Assert.InRange(BuyUntilOffered(40), 1, 39);
        Play(game, "tap FreeCarLevelUpPanel VideoOnClick", "wait 0.5");
        Assert.Equal(PanelType.MainPanel, UIManager.Instance.curUIPanelType);
        // Watching the video places the level-4 car.
        Assert.Contains(4, Cars);
        game.AssertNoExceptions();
    }

    [Fact]
    public void AnAdGivesFiveMinutesOfAutoMerge()
    {
        using var game = new GameSession();
        // A high MaxCarId and many coins let auto merge keep buying and merging for the whole
        // test.
        Player.MaxCarId = 15;
        Player.Coin = 100000000;
        Play(game, "wait 11");
        Assert.True(MainPanel.Instance.autoBtn.activeSelf);
        Play(game, "tap MainPanel AutoBtnOnclick", "tap AutoPanel AdBtnOnclick", "wait 0.5");
        // The ad grants 300 s; up to 2 s may already have run down.
        Assert.InRange(Player.AutoUpgradeTS, 298, 300);
        Assert.Contains("autoTimeText: " + Util.SecondsToTimeStr(Player.AutoUpgradeTS), Play(game, "screen"));

        string screen = Play(game, "tap AutoPanel CloseBtnOnclick", "wait 10", "screen");
        Assert.True(Player.Coin < 100000000);
        // Ten more seconds pass while auto merge runs.
        Assert.InRange(Player.AutoUpgradeTS, 288, 290);
        Assert.Contains("autoTimeText: " + Util.SecondsToTimeStr(Player.AutoUpgradeTS), screen);
        // While auto merge runs, new cars and level-ups raise no panels, yet cars and level still
        // rise.
        Assert.DoesNotContain("[CarUpgradePanel]", screen);
        Assert.DoesNotContain("[LevelUpgradePanel]", screen);
        Assert.True(Cars.Max() > 1 && Player.PlayerLevel > 1);

        // Two equal cars of id 50 on cleared seats; the test expects auto merge to leave them
        // unmerged for 2.5 s.
        Player.SeatList[0].carId = Player.SeatList[1].carId = 50;
        Player.SeatList[0].boxId = Player.SeatList[1].boxId = 0;
        Play(game, "wait 2.5");
        Assert.Equal(new[] { 50, 50 }, Cars.Take(2));

        // Two seconds left, so waiting 3 s runs auto merge out: the button shows "Add time" and
        // SeatPanel stops merging.
        Player.AutoUpgradeTS = 2;
        Assert.Contains("autoTimeText: Add time", Play(game, "wait 3", "screen"));
        Assert.False(SeatPanel.Instance.isAuto);
        game.AssertNoExceptions();
    }

    [Fact]
    public void TheFlyBoxBoughtWithJewelsGivesAMinuteOfFiveFoldIncome()
    {
        using var game = new GameSession();
        // The fly box only shows up after about 50 s on the main screen.
        Play(game, "wait 51");
        Assert.True(MainPanel.Instance.flyBoxGO.activeSelf);
        Player.Jewel = 20;
        // Seeds Unity's random generator so the box offers the income reward.
        Random.InitState(1);
        Assert.Contains("rewardText: Income x5 for 60 s", Play(game, "tap MainPanel FlyBoxOnClick", "screen"));

        string screen = Play(game, "tap FlyBoxPanel JewelOnClick", "screen");
        // The jewel price is 20, so exactly 20 jewels drop to 0.
        Assert.Equal(0, Player.Jewel);
        Assert.Contains("[MainPanel]", screen);
        // Five-fold income: 4/s becomes 20/s for 60 s.
        Assert.Contains("speedText: 20/s", screen);
        Assert.Contains("hintText: Income x5 for 60 s", screen);
        // After 61 s the boost has ended and income is back to 4/s.
        Assert.Contains("speedText: 4/s", Play(game, "wait 61", "screen"));
        game.AssertNoExceptions();
    }

    [Fact]
    public void TheFlyBoxNeedsTwentyJewelsOrAWatchedVideoForItsCarBoxes()
    {
        using var game = new GameSession();
        Play(game, "wait 51");
        // Two emptied seats give car boxes from the reward somewhere to land.
        Play(game, GameSession.ToTrash(0), GameSession.ToTrash(1));
        Player.Jewel = 19;
        // A different seed makes the same box offer four car boxes.
        Random.InitState(2);
        Assert.Contains("rewardText: 4 car boxes", Play(game, "tap MainPanel FlyBoxOnClick", "screen"));
        // 19 jewels is one short of the price, so the buy is refused and nothing is taken.
        Assert.Contains("tipsTxt: Not enough jewels", Play(game, "tap FlyBoxPanel JewelOnClick", "screen"));
        // Makes the next ad answer a load failure: the panel stays open and nothing is granted.
        AndroidJavaObject.SetNextAdAnswer("LoadFail");
        Play(game, "tap FlyBoxPanel VideoOnClick", "wait 0.1");
        Assert.Equal((PanelType.FlyBoxPanel, 19, 0), (UIManager.Instance.curUIPanelType, Player.Jewel, Player.CarBoxNum));

        // The next video plays; two of the four boxes land on the emptied seats and CarBoxNum
        // reads 2.
        string screen = Play(game, "tap FlyBoxPanel VideoOnClick", "wait 0.1", "screen");
        Assert.Contains("hintText: 4 car boxes", screen);
        Assert.Equal((2, 2), (Player.SeatList.Count(s => s.boxId == (int)CarBoxType.Car), Player.CarBoxNum));
        game.AssertNoExceptions();
    }

    [Fact]
    public void FailedAdsAndTooFewJewelsAddNoTime()
    {
        using var game = new GameSession();
        // A running rotate-tip time of 100 s, and 9 jewels, one short of its price.
        Player.RotateTipTS = 100;
        Player.Jewel = 9;
        AndroidJavaObject.SetNextAdAnswer("LoadFail");
        // The forced ad failure shows a tip and grants no auto-merge time.
        string screen = Play(game, "wait 1", "tap MainPanel AutoBtnOnclick", "tap AutoPanel AdBtnOnclick", "wait 0.1", "screen");
        Assert.Contains("tipsTxt: The video is not ready yet", screen);
        Assert.Equal(0, Player.AutoUpgradeTS);
        // A second ad tap, with no failure set, grants the time, and auto merge starts.
        Play(game, "tap AutoPanel AdBtnOnclick", "wait 0.1", "tap AutoPanel CloseBtnOnclick", "wait 2");
        Assert.True(Player.AutoUpgradeTS > 290 && SeatPanel.Instance.isAuto);

        screen = Play(game, "tap MainPanel RotateTipOnclick", "tap RotateTipPanel BuyBtnOnclick", "screen");
        Assert.Contains("tipsTxt: Not enough jewels", screen);
        Assert.Equal(9, Player.Jewel);
        // The failed buy leaves the jewels untouched while the time still counts down from 100.
        Assert.InRange(Player.RotateTipTS, 90, 99);
        game.AssertNoExceptions();
    }

    [Fact]
    public void RotateTipTimeIsBoughtWithJewelsOrAnAd()
    {
        using var game = new GameSession();
        Player.RotateTipTS = 100;
        Player.Jewel = 10;
        Play(game, "wait 1");
        Assert.True(MainPanel.Instance.rotateTipBtn.activeSelf);
        string screen = Play(game, "tap MainPanel RotateTipOnclick", "screen");
        // Opening the panel does not change the time; only a second or two has run down.
        Assert.InRange(Player.RotateTipTS, 98, 99);
        Assert.Contains("rotateTimeText: " + Util.SecondsToTimeStr(Player.RotateTipTS), screen);

        Play(game, "tap RotateTipPanel BuyBtnOnclick", "tap RotateTipPanel AdBtnOnclick", "wait 0.1");
        Assert.Equal(0, Player.Jewel);
        // Both purchases count: about 99 s left plus about 1200 s added gives 1290–1300, and the
        // 10 jewels are spent.
        Assert.InRange(Player.RotateTipTS, 1290, 1300);
        Assert.Contains("rotateTimeText: " + Util.SecondsToTimeStr(Player.RotateTipTS), Play(game, "screen"));
        game.AssertNoExceptions();
    }
}
