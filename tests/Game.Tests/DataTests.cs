using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The tables as the panels read them, and the save kept across starts.</summary>
public class DataTests
{
    [Fact]
    public void ACarRowIsReadByIntAndByStringId()
    {
        Assert.Equal("Bike_03", CarData.Instance.GetName("3"));
        Assert.Equal(484m, CarData.Instance.GetBuyGold(3));
        Assert.Equal(1.15f, CarData.Instance.GetAddGold(3));
        Assert.Equal(50, CarData.Instance.GetIDList().Count);
    }

    [Fact]
    public void AnEmptyCellIsEmptyAndAMissingRowIsNull()
    {
        Assert.Equal("", SceneData.Instance.GetProperty("Unlocking", 1));
        Assert.Null(SceneData.Instance.GetProperty("Unlocking", 99));
        Assert.Equal(0, SceneData.Instance.GetPropertyToInt("UnlockCount", 99));
    }

    [Fact]
    public void ProgressIsSavedAndReadBackByTheNextStart()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
        Application.persistentDataPath = folder;

        var first = new PlayerData();
        first.Coin = 12345m;
        first.SaveData();

        var next = new PlayerData();
        Assert.Equal(12345m, next.Coin);
        Directory.Delete(folder, true);
    }
}
