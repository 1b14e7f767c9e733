using System;
using System.Collections.Generic;
using Xunit;

/// <summary>The number and time texts the panels show, events, and the seat grid.</summary>
public class FormatTests
{
    [Theory]
    [InlineData(999, "999")]
    [InlineData(1500, "1.5K")]
    [InlineData(999999, "999.99K")]
    [InlineData(2500000, "2.5M")]
    public void CoinAmountsAreShortenedWithAUnit(long coins, string shown)
    {
        Assert.Equal(shown, Util.Format((decimal)coins));
    }

    [Fact]
    public void CountdownsShowHoursMinutesAndSeconds()
    {
        Assert.Equal("01:02:05", Util.SecondsToTimeStr(3725));
        Assert.Equal("02:30", Util.Seconds2Minute(149.5f));
    }

    [Fact]
    public void ATimeStampReadsBackAsTheSameDay()
    {
        DateTime now = DateTime.Now;
        long stamp = Util.DateTime2TimeStamp(now);
        Assert.True(Util.IsSameDay(now, Util.TimeStamp2DateTime(stamp)));
        Assert.False(Util.IsSameDay(now, Util.TimeStamp2DateTime(stamp - 86400)));
    }

    [Fact]
    public void EveryHandlerAddedToAnEventRunsOnEachTrigger()
    {
        var seen = new List<int>();
        EventManager.Add<int>("FormatTests.Test", v => seen.Add(v));
        EventManager.Add<int>("FormatTests.Test", v => seen.Add(v * 10));
        EventManager.Trigger("FormatTests.Test", 3);
        Assert.Equal(new[] { 3, 30 }, seen);
    }

    [Fact]
    public void TheSeatGridGrowsOneSeatALevelUpToTwelve()
    {
        Assert.Equal(4, PositionData.Instance.GetSeatCount(1));
        Assert.Equal(5, PositionData.Instance.GetPositionList(2).Count);
        Assert.Equal(12, PositionData.Instance.GetSeatCount(20));
    }
}
