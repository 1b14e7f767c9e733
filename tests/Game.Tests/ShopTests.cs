/*
 * Tests the shop, the currency bars, double income and jewel buying on a freshly started game.
 * Started waits twelve seconds so the first four cars are out of their boxes and the income is 4
 * coins a second, which the expected amounts build on. P always reads the live player, and Row
 * fetches a component from a named object to check button and image states the screen dump does
 * not show.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 12 to 18: the shop, the currencies, double income and buying jewels.</summary>
public class ShopTests
{
    private static PlayerData P => GameSession.Player;

    /// <summary>The game started and its first four cars out of their boxes (4 coins a second).</summary>
    private static GameSession Started()
    {
        var game = new GameSession();
        game.Do("wait 12");
        return game;
    }

    /// <summary>
    /// Looks up the object by name through Host and returns its component of the requested type.
    /// </summary>
    private static T Row<T>(string name) where T : Component => Host.Find(name).GetComponent<T>();

    [Fact]
    public void TheCarTabSellsForCoinsJewelsOrAVideoAndShowsLockedRows()
    {
        using var game = Started();
        // Raises the level one step at a time from 2 to 4 rather than setting 4 directly.
        for (int level = 2; level <= 4; level++) P.PlayerLevel = level;
        P.MaxCarId = 5;
        P.Coin = 1000;
        P.Jewel = 100;
        // Buys row 1 for coins and row 4 for jewels, and takes row 3 by video.
        game.Do("tap MainPanel ShopOnClick", "tap ShopItem#1 BuyOnClick", "tap ShopItem#4 BuyOnClick",
            "tap ShopItem#3 VideoOnClick", "wait 0.1");
        string screen = game.Do("screen");

        game.AssertNoExceptions();
        Assert.InRange(P.Coin, 900, 910);
        // 100 minus row 4's price of 18 jewels leaves 82.
        Assert.Equal(82, P.Jewel);
        // All three bought cars are placed in seats as shop boxes.
        Assert.Equal(new[] { 1, 3, 4 }, P.SeatList.Where(s => s.boxId == (int)CarBoxType.Shop).Select(s => s.carId).OrderBy(i => i));
        // Takes the value after ": " on every price line; after buying, row 1 costs 115, row 2
        // costs 220, and row 4 still costs 18.
        string[] prices = screen.Split('\n').Where(l => l.Contains("ShopItem/countText")).Select(l => l.Split(": ")[1].Trim()).ToArray();
        Assert.Equal(("115", "220", "18"), (prices[0], prices[1], prices[3]));
        Assert.True(Row<ShopItem>("ShopItem#3").btnBuy.activeSelf && !Row<ShopItem>("ShopItem#3").btnVideo.activeSelf);
        ShopItem locked = Row<ShopItem>("ShopItem#6");
        // Row 6 is above MaxCarId 5, so it shows only the lock and a black silhouette.
        Assert.True(locked.unLock.activeSelf && !locked.btnBuy.activeSelf && !locked.btnVideo.activeSelf);
        Assert.Equal(Color.black, locked.carImage.color);
    }

    [Fact]
    public void IncomeAndDiscountCardsTakeEffect()
    {
        using var game = Started();
        P.Coin = 2000;
        P.Jewel = 20;
        // Buys the first and sixth cards on the prop tab, spending all 20 jewels.
        game.Do("tap MainPanel ShopOnClick", "tap ShopPanel PropOnClick", "tap CardItem#1 BuyOnClick",
            "tap CardItem#6 BuyOnClick", "tap ShopPanel CarOnClick");
        string screen = game.Do("screen");

        Assert.Equal((2, 2, 0), (P.BuffCard, P.DiscountCard, P.Jewel));
        // The discount card takes the shown price 5% off, down to 95.
        Assert.Contains("ShopItem/countText: 95", screen);
        Assert.Contains("ShopItem/discountText: 5% off", screen);
        game.Do("tap ShopPanel PropOnClick");
        Assert.True(Row<CardItem>("CardItem#1").hasBuy.activeSelf && Row<CardItem>("CardItem#2").btnBuy.activeSelf);
        screen = game.Do("tap ShopPanel CloseOnClick", "screen");
        Assert.Contains("allSpeedTxt: Bonus +110%", screen);
        // Income of 4 coins a second with a 10% bonus gives 4.4.
        Assert.Contains("speedText: 4.4/s", screen);
        game.AssertNoExceptions();
    }

    [Fact]
    public void ShortOfCoinsAnAdGivesTwoMinutesOfIncome()
    {
        using var game = Started();
        // The first ad fails to load and the panel stays with a tip; 480 is two minutes of 4 coins
        // a second.
        P.PlayerLevel = 2;
        AndroidJavaObject.SetNextAdAnswer("LoadFail");
        game.Do("tap MainPanel CarOnClick False", "tap GetCoinPanel AdBtnOnclick", "wait 0.1");
        string screen = game.Do("screen");
        Assert.Contains("[GetCoinPanel]", screen);
        Assert.Contains("numTxt: 480", screen);
        Assert.Contains("tipsTxt: The video is not ready yet", screen);

        decimal coins = P.Coin;
        game.Do("tap GetCoinPanel AdBtnOnclick", "wait 0.1");
        // The second tap, with no failure queued, pays the 480 plus up to 5 coins of live income.
        Assert.InRange(P.Coin, coins + 480, coins + 485);
        Assert.DoesNotContain("[GetCoinPanel]", game.Do("wait 1.1", "screen"));
        game.AssertNoExceptions();
    }

    [Fact]
    public void TheCoinAndJewelBarsGiveCurrencyAfterAnAd()
    {
        using var game = Started();
        game.Do("tap MainPanel GetCoinClick", "wait 0.1");
        string screen = game.Do("screen");
        Assert.Contains("[GetCurrencyPanel]", screen);
        Assert.Contains("numTxt: 480", screen);
        decimal coins = P.Coin;
        game.Do("tap GetCurrencyPanel RewardBtnOnclick");
        Assert.InRange(P.Coin, coins + 480, coins + 485);

        game.Do("wait 1.1", "tap MainPanel BuyCoinOnClick", "tap infoBar GetJewelClick", "wait 0.1");
        // The jewel bar offers 10 jewels for its ad.
        Assert.Contains("numTxt: 10", game.Do("screen"));
        screen = game.Do("tap GetCurrencyPanel RewardBtnOnclick", "wait 1.1", "screen");
        Assert.Equal(10, P.Jewel);
        Assert.DoesNotContain("[GetCurrencyPanel]", screen);
        Assert.Contains("infoBar/jewelTxt: 10", screen);
        game.AssertNoExceptions();
    }

    [Fact]
    public void DoubleIncomeForJewelsOrAVideoCountsForANewCarRunsDownAndEnds()
    {
        using var game = Started();
        P.Jewel = 30;
        // Both the jewel and video options are taken; the 30 jewels are spent and the speed factor
        // is set to 1.
        game.Do("tap MainPanel EarnCoinSpeedOnClick", "tap earnCoinSpeedPage JewelOnClick",
            "tap earnCoinSpeedPage VideoOnClick", "wait 0.1", "tap EarnCoinSpeedPanel CloseOnClick");
        Assert.Equal((0, 1f), (P.Jewel, P.EarnCoinSpeed));
        // Doubling 4 coins a second shows 8.
        Assert.Contains("speedText: 8/s", game.Do("wait 10", "screen"));
        Assert.InRange(P.EarnCoinSpeedTime, 287, 290);
        // Replaces a car with a new one to check the boost also counts for it: 60 seconds at 8 a
        // second is about 480.
        game.Do(GameSession.ToTrash(0), "tap MainPanel CarOnClick");
        decimal boosted = P.Coin;
        game.Do("wait 60");
        Assert.InRange(P.Coin - boosted, 460, 500);

        // After 230 more seconds the boost has run out and income is back to 4 a second, about 80
        // over 20 seconds.
        string screen = game.Do("wait 230", "screen");
        Assert.Contains("earnCoinSpeedText: x2", screen);
        Assert.Contains("speedText: 4/s", screen);
        decimal coins = P.Coin;
        game.Do("wait 20");
        Assert.InRange(P.Coin - coins, 60, 100);
        game.AssertNoExceptions();
    }

    [Fact]
    public void JewelsAreExchangedForHoursOfIncome()
    {
        using var game = Started();
        P.Jewel = 20;
        // 14400 is one hour at 4 coins a second, the first row's price being 10 jewels.
        decimal coins = P.Coin + 14400;
        game.Do("tap MainPanel BuyCoinOnClick", "tap ExchangeCoinItem#1 ExchangeOnClick");
        Assert.Equal(10, P.Jewel);
        Assert.InRange(P.Coin, coins, coins + 5);
        game.Do("tap ExchangeCoinPanel CloseOnClick", "tap MainPanel CoinOnClick");
        Assert.Contains("exchangeCoinPage/container/ExchangeCoinItem/title: 8 hours of income", game.Do("screen"));

        // The exchange persists: jewels and coins match after a restart.
        game.Restart();
        Assert.Equal(10, P.Jewel);
        Assert.InRange(P.Coin, coins, coins + 5);
        game.AssertNoExceptions();
    }

    [Fact]
    public void UnpaidJewelsAreNotAddedAndNothingIsSaid()
    {
        using var game = Started();
        // The first purchase is not paid, so no jewels arrive and no tip is shown.
        string screen = game.Do("tap MainPanel JewelOnClick", "tap JewelItem#1 BuyOnClick", "screen");
        Assert.Contains("itemContainer/JewelItem/countText: x60", screen);
        Assert.DoesNotContain("tipsTxt", screen);
        Assert.Equal(0, P.Jewel);

        // The payment hook is told to complete the next purchase, which adds row 2's 300 jewels.
        PayBuild.PayBuildPayManage.Instance.PayNextForTest();
        game.Do("tap JewelItem#2 BuyOnClick");
        Assert.Equal(300, P.Jewel);
        game.AssertNoExceptions();
    }

    [Fact]
    public void TooFewCoinsOrJewelsBuyNothing()
    {
        using var game = Started();
        // No coins and no jewels, so every purchase below must fail.
        P.PlayerLevel = 2;
        P.Coin = 0;
        game.Do("tap MainPanel ShopOnClick", "tap ShopItem#1 BuyOnClick");
        Assert.Contains("tipsTxt: Not enough coins", game.Do("screen"));
        game.Do("wait 2.1", "tap ShopPanel PropOnClick", "tap CardItem#6 BuyOnClick");
        Assert.Contains("tipsTxt: Not enough jewels", game.Do("screen"));
        game.Do("wait 2.1", "tap ShopPanel CloseOnClick", "tap MainPanel EarnCoinSpeedOnClick", "tap earnCoinSpeedPage JewelOnClick",
            "tap EarnCoinSpeedPanel CloseOnClick", "tap MainPanel BuyCoinOnClick", "tap ExchangeCoinItem#1 ExchangeOnClick");

        // Card count, buy count and speed are unchanged from their starting values.
        Assert.Equal((1, 0, 0f), (P.DiscountCard, P.GetBuyCount(1), P.EarnCoinSpeed));
        Assert.True(P.Coin < 100);
        Assert.Contains("tipsTxt: Not enough jewels", game.Do("screen"));
        game.AssertNoExceptions();
    }
}
