using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Jobs 26–33: choosing the car, rider and scene, the name, missions, ranks, settings, guides, trial car and ticket.</summary>
public class CollectionTests
{
    /// <summary>
    /// Scroll views that the drag commands below act on; the car list and the rider list differ
    /// only in the part name, which is used as the scene spells it.
    /// </summary>
    private const string CarScroll = "Canvas/UI/CarSelectPanel/carSelectPart/scroll";
    private const string RiderScroll = "Canvas/UI/CarSelectPanel/charactorSelectPart/scroll";

    [Fact]
    public void TheChosenCarAndRiderAreUsedAndShownInTheShowroom()
    {
        using var game = new GameSession();
        game.Do("wait 1");
        GameSession.Player.MaxCarId = 3;
        // With MaxCarId at 3, the drag moves 600 units left, from x 540 to -60, and the test
        // expects that to centre car 3 so the select tap picks it; the showroom then holds Bike_03
        // as its first child.
        game.Do("tap MainPanel ShowCarOnClick", "wait 0.5", $"drag {CarScroll} 540 960 -60 960", "wait 0.5", "tap CarSelectPanel SelectCarOnClick");
        Assert.Equal(3, GameSession.Player.CurGameCarId);
        Assert.Equal("Bike_03", ShowCarPanel.Instance.carContainer.GetChild(0).name);

        // The list reopens on car 3, and a further 300-unit drag to the left lands on a car above
        // MaxCarId, so the select is refused with the locked tip and car 3 stays current.
        game.Do("tap MainPanel ShowCarOnClick", "wait 0.5", $"drag {CarScroll} 540 960 240 960", "wait 0.5", "tap CarSelectPanel SelectCarOnClick");
        Assert.Equal(3, GameSession.Player.CurGameCarId);
        Assert.Contains("tipsTxt: This bike is locked", game.Do("screen"));

        GameSession.Player.AdCount = 5;
        // A 960-unit drag on the rider list reaches rider 4; the purchase runs with AdCount
        // already at 5.
        game.Do("tap CarSelectPanel CloseClick", "tap MainPanel CharactorOnClick", "wait 0.5", $"drag {RiderScroll} 540 960 -420 960", "wait 0.5",
            "tap CarSelectPanel BuyCharactorOnclick", "wait 0.5");
        // Rider 4 is index 3 of CharactorList, so the list shows it owned beside the rider at
        // index 0.
        Assert.Equal(new[] { 1, 0, 0, 1, 0, 0 }, GameSession.Player.CharactorList);
        Assert.Equal(4, GameSession.Player.CurCharactorId);
        Assert.Equal("Girl_2_Show", ShowCarPanel.Instance.aoteManContainer.GetChild(0).name);

        // Car 50 is both the highest owned car and the current one, so the reopened list is
        // expected to be scrolled to its right end, at normalized position 1 within 0.001.
        GameSession.Player.MaxCarId = GameSession.Player.CurGameCarId = 50;
        game.Do("tap CarSelectPanel CloseClick", "tap MainPanel ShowCarOnClick", "wait 0.5");
        Assert.InRange(CarSelectPanel.Instance.carScrollRect.horizontalNormalizedPosition, 0.999f, 1.001f);
        game.AssertNoExceptions();
    }

    [Fact]
    public void AFurtherSceneIsLockedUntilEnoughRacesAreFinishedBeforeIt()
    {
        using var game = new GameSession();
        game.Do("wait 1", "tap MainPanel ShowCarOnClick", "tap CarSelectPanel SceneOnclick");
        Assert.Contains("progressText: 0%", game.Do("screen"));
        game.Do("tap SelectScenePanel RightBtnOnclick");
        Assert.False(SelectScenePanel.Instance.selectBtn.activeSelf);
        Assert.True(SelectScenePanel.Instance.maskImage.activeSelf);

        // With three finished races in scene 1, scene 2 unlocks; the panel is closed and reopened
        // so it reads the new count.
        GameSession.Player.SceneFinishCountList[1] = 3;
        game.Do("tap SelectScenePanel CloseBtnOnclick", "tap MainPanel ShowCarOnClick", "tap CarSelectPanel SceneOnclick",
            "tap SelectScenePanel RightBtnOnclick");
        Assert.True(SelectScenePanel.Instance.selectBtn.activeSelf);
        // After scene 2 is chosen, stepping left shows scene 1's select button again, and stepping
        // back right shows scene 2 as the one in use.
        game.Do("tap SelectScenePanel SelectBtnOnclick", "tap SelectScenePanel LeftBtnOnclick");
        Assert.True(SelectScenePanel.Instance.selectBtn.activeSelf);
        game.Do("tap SelectScenePanel RightBtnOnclick");
        Assert.True(SelectScenePanel.Instance.useBtn.activeSelf);
        game.Do("tap SelectScenePanel CloseBtnOnclick", "tap MainPanel LevelOnClick", "wait 1");
        Assert.Equal(2, GameSession.Player.GameScene);
        // Adding 3 makes this check that scene 2's finish count is 1 after the single race.
        Assert.Equal(4, GameSession.Player.SceneFinishCountList[2] + 3);
        game.AssertNoExceptions();
    }

    [Fact]
    public void ARandomNameIsGivenASensitiveWordRefusedAndATypedNameKept()
    {
        using var game = new GameSession();
        game.Do("wait 1", "tap MainPanel NameOnClick");
        string random = GameSession.Player.UserName;
        Assert.EndsWith("Rider", random);

        // "admin" is refused as a sensitive word, so the random name given on opening the panel
        // stays unchanged.
        game.Do("type nameInputField admin");
        Assert.Equal(random, GameSession.Player.UserName);
        Assert.Contains("tipsTxt: That name is not allowed", game.Do("screen"));

        game.Do("type nameInputField Speedy", "tap NamePanel SureOnClick");
        Assert.Equal("Speedy", GameSession.Player.UserName);
        Assert.Contains("nameText: Speedy", game.Do("screen"));
        game.AssertNoExceptions();
    }

    [Fact]
    public void AMissionCountsAsThePlayerPlaysAndPaysOnceClaimed()
    {
        using var game = new GameSession();
        game.Do("wait 1");
        for (int ad = 0; ad < 3; ad++)
        {
            // Each pass opens the coin panel, taps the reward button, and waits 1.5 so the ad can
            // finish before the next pass.
            game.Do("tap MainPanel GetCoinClick", "wait 0.2", "tap GetCurrencyPanel RewardBtnOnclick", "wait 1.5");
        }
        // The count is read through a new PlayerData rather than GameSession.Player.
        Assert.Equal(3, new PlayerData().AdCount);
        game.Do("tap MainPanel TaskOnClick");
        string screen = game.Do("screen");
        // In the screen dump, each line after the first starts with a newline and an indent before
        // the object's path, which is why the text here carries "\n  ".
        Assert.Contains("MissionItem/descTxt: Watch 3 videos\n  missionPage/container/MissionItem/progressTxt: 3/3", screen);

        int jewels = GameSession.Player.Jewel;
        // A double tap must pay only once: the jewel count rises by 20 a single time, and mission
        // 2 is then marked finished.
        game.Do("tap MissionItem ItemClick", "tap MissionItem ItemClick");
        Assert.Equal(jewels + 20, GameSession.Player.Jewel);
        Assert.True(new PlayerData().GetMissionFinishState(2));

        game.Do("tap MissionPanel AchievementClick");
        Assert.Contains("achievementPage/container/MissionItem/descTxt: Get the level 5 car", game.Do("screen"));
        game.AssertNoExceptions();
    }

    [Fact]
    public void TheRankListsPlaceThePlayerAmongTheRidersAndKeepTheWeeksWins()
    {
        using var game = new GameSession();
        game.Do("wait 1");
        GameSession.Player.UserName = "Speedy";
        GameSession.Player.RankWinCount = 100;
        // The game restarts so the main panel and rank lists are built from the new name and win
        // count.
        game.Restart();
        string main = game.Do("wait 1", "screen");
        Assert.True(MainPanel.Instance.rankBtn.activeSelf);
        string screen = game.Do("tap MainPanel RankBtnOnckick", "screen");
        // The trailing newline makes sure the rank is exactly 1 and not, for example, 10 or 12.
        Assert.Contains("playerRank: 1\n", screen);
        Assert.Contains("Speedy", screen);

        string distance = game.Do("tap RankPanel DistanceBtnOnclick", "screen");
        Assert.Contains("playerRank: No entry", distance);
        // No CJK ideograph may appear on the main screen or in either rank list.
        Assert.DoesNotMatch(@"\p{IsCJKUnifiedIdeographs}", main + screen + distance);
        game.AssertNoExceptions();
    }

    [Fact]
    public void SoundVibrationAndSensitivityAreSetAndKept()
    {
        using var game = new GameSession();
        // Each control's own setter runs before the panel's handler, so the handler sees the new
        // value; turning sound off silences both sound and music.
        game.Do("wait 1", "tap MainPanel SettingOnClick",
            "tap soundToggle set_isOn False", "tap SettingPanel SoundToggleChange False",
            "tap sensitivitySlider set_value 0.8", "tap SettingPanel SensitivitySliderChange",
            "tap vibrationToggle set_isOn False", "tap SettingPanel VibrationToggleChange False");
        Assert.Equal(0f, AudioManager.Instance.SoundVolume);
        Assert.Equal(0f, AudioManager.Instance.MusicVolume);

        // After a relaunch, both toggles and the sensitivity must come back as they were set.
        game.Restart();
        game.Do("wait 1", "tap MainPanel SettingOnClick");
        string screen = game.Do("screen");
        Assert.Contains("vibrationToggle: (off)", screen);
        Assert.Contains("soundToggle: (off)", screen);
        Assert.Equal(0.8f, GameSession.Player.Sensitivity);

        game.Do("tap SettingPanel QuitGameOnClick");
        Assert.True(Application.isQuitting);
        game.AssertNoExceptions();
    }

    [Fact]
    public void TheGuideLeadsToTheFirstRaceThenToBuyingAndMergingCars()
    {
        using var game = new GameSession();
        // On a first launch the guide asks for a race, and tapping through it loads GameScene.
        Assert.Contains("dialogText: Tap to race", game.Do("wait 1", "screen"));
        game.Do("tap GuidePanel ClickAreaNext", "wait 1");
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);

        game.Restart();
        // After the relaunch, waiting 11 gives the guide time to reach its buying step; there, a
        // full garage turns the guide toward merging instead.
        Assert.Contains("dialogText: Tap to buy a car", game.Do("wait 11", "screen"));
        game.Do("tap GuidePanel ClickAreaNext");
        string screen = game.Do("screen");
        Assert.Contains("tipsTxt: The garage is full", screen);
        Assert.Contains("dialogText: Drag a car onto the same car", screen);

        // Dragging the car in the first slot onto the second merges them and ends the guide at
        // step 4, so GuidePanel leaves the screen.
        game.Do(GameSession.Drag(0, 1), "wait 0.5");
        Assert.Equal(4, GameSession.Player.GuideStep);
        Assert.DoesNotContain("[GuidePanel]", game.Do("screen"));
        game.AssertNoExceptions();
    }

    [Fact]
    public void TheWaitPanelCoversTheScreenWhileAnAdPlays()
    {
        using var game = new GameSession();
        game.Do("wait 1");
        // The handler is called directly rather than through Do, so no time passes, and
        // Host.Screen still shows WaitPanel; a 0.1 wait later it has given way to
        // GetCurrencyPanel.
        MainPanel.Instance.GetCoinClick();
        Assert.Contains("[WaitPanel]", Host.Screen());
        game.Do("wait 0.1");
        Assert.DoesNotContain("[WaitPanel]", game.Do("screen"));
        Assert.Contains("[GetCurrencyPanel]", game.Do("screen"));
    }

    [Fact]
    public void ATrialCarIsOfferedBeforeTheSecondRaceAndATicketStartsTheDistanceRace()
    {
        using var game = new GameSession();
        game.Do("wait 1");
        // With GameLevel at 1, the next race is the second one, which is where the trial car is
        // offered.
        GameSession.Player.GameLevel = 1;
        game.Do("tap MainPanel LevelOnClick");
        Assert.Contains("[TryPanel]", game.Do("screen"));
        game.Do("tap TryPanel SelectBtnOnclick", "wait 1");
        Assert.InRange(GameSession.Player.TryCarId, 40, 50);
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);

        game.Restart();
        game.Do("wait 1", "tap MainPanel DistanceGameOnClick");
        // After the one race run before the restart, 19 more are needed to reach 20; setting
        // LevelGameCount to 20 unlocks the mode.
        Assert.Contains("tipsTxt: Play 19 more races to unlock", game.Do("screen"));
        GameSession.Player.LevelGameCount = 20;
        // With no tickets, the ticket panel appears, and watching its ad starts the distance race
        // as GameMode 1.
        GameSession.Player.TicketCount = 0;
        game.Do("tap MainPanel DistanceGameOnClick", "tap TicketPanel AdOnClick", "wait 1");
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1, GameSession.Player.GameMode);
        Assert.InRange(GameSession.Player.TicketTS, 595, 600);
        game.AssertNoExceptions();
    }
}
