/*
 * Plays the bike race through the same GameSession text actions: start from the main screen, ride
 * by holding and dragging the screen control, crash with the debug key E and read the result from
 * the screen dump and from the race's static managers. Race builds a session at a given level with
 * one earning car and a started race; Crash speeds up and then crashes. The tests cover riding,
 * steering and braking, track pooling, jumps and landings, revives, distance and timed modes, the
 * tutorial, the HUD, focus pauses, sound and vibration settings, and debug keys. Tests that change
 * BuildSetting.Instance put the value back in a finally, since that instance outlives the session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telretor.Application.Entities;
using Telretor.Application.Managers;
using Telretor.Managers;
using UnityEngine;
using Xunit;
using AppEvents = Telretor.Application.Events;

/// <summary>The bike race of GameScene (jobs 34-42), played from the main screen.</summary>
public class RaceTests
{
    /// <summary>
    /// The rider controlled by the test, taken from PlayerManager on each use so it follows the
    /// current session.
    /// </summary>
    private static Player Rider => PlayerManager.player;

    /// <summary>A game at that level with an earning car, the race started by that main-screen button.</summary>
    private static GameSession Race(int level, string button = "LevelOnClick", int seed = 0)
    {
        // The seed makes random track and bot choices repeatable across runs.
        var game = new GameSession(seed);
        GameSession.Player.GameLevel = level;
        // A play count and a ticket set before the tap let the race start directly; the first test
        // below, which sets neither, meets TryPanel instead.
        GameSession.Player.LevelGameCount = 20;
        GameSession.Player.TicketCount = 1;
        GameSession.Player.SeatList[0].carId = 1;
        // The 4.6 s wait covers the start countdown, so callers begin with the race running.
        game.Do("wait 1", "tap MainPanel " + button, "wait 4.6");
        return game;
    }

    /// <summary>Up to speed, then the race's crash key.</summary>
    private static void Crash(GameSession game) => game.Do("hold control 2.5", "key E");

    /// <summary>The source the engine's speed-up sound was played through.</summary>
    private static AudioSource Engine() => AudioManager.Instance.GetComponents<AudioSource>()
        .First(a => a.clip.name.StartsWith("SpeedUp"));

    /// <summary>
    /// Default session with no seed: this test shows the path that starts at TryPanel.
    /// </summary>
    [Fact]
    public void LevelRaceIsRiddenToTheFinishRewardedAndRunAgain()
    {
        using var game = new GameSession();
        GameSession.Player.GameLevel = 6;
        GameSession.Player.SeatList[0].carId = 1;
        Assert.Contains("[TryPanel]", game.Do("wait 1", "tap MainPanel LevelOnClick", "screen"));
        // Closing TryPanel starts the countdown, which shows its number images.
        Assert.Contains("downTime/number: [reborn_", game.Do("tap TryPanel CloseBtnOnclick", "wait 2.6", "screen"));
        game.Do("wait 1.5", "hold control 2.5");
        float z = Rider.GetPositionZ();
        // The rider only moves while the control is held: 2.5 s brings it past z = 15.
        Assert.True(z > 15, "rides while held: " + z);
        game.Do("drag control 540 960 740 960", "wait 2");
        Assert.True(Rider.GetPositionX() > 1.5f, "steers right: " + Rider.GetPositionX());
        // After release the speed drops to 0 and it covers less than 15 more units in 2 s.
        Assert.True(Rider.GetPositionZ() - z < 15 && Rider.currentRegularSpeed == 0, "brakes when released");
        Assert.Contains(PoolsManager.GetPoolActiveElements<Bot>(), b => b.GetPositionZ() > 15 && b.GetSpeed() > 0);
        float cam = CameraManager.camera.GetPositionZ();
        var roads = PoolsManager.GetPoolsActiveElements<Road>().Select(r => r.GetPositionZ()).ToList();
        // Road pieces are pooled: none lie more than 30 behind the camera, and some reach over 100
        // ahead.
        Assert.True(roads.Min() > cam - 30 && roads.Max() > cam + 100, "track ahead, recycled behind");

        for (int race = 1; race <= 2; race++)
        {
            decimal coins = GameSession.Player.Coin;
            int jewels = GameSession.Player.Jewel;
            // Holding 45 s reaches the finish; WinPanel shows the rank coin multipliers.
            string win = game.Do("hold control 45", "wait 3", "screen");
            Assert.Contains("[WinPanel]", win);
            Assert.Contains("rank/rank1/coin/text: x2", win);
            Assert.Contains("rank/rank2/coin/text: x1.5", win);
            int collected = GamePanel.Instance.progress.coinCount;
            game.Do("tap WinPanel GetAwardOnclick");
            // At least 2 jewels are paid, and coins rise only if more than one coin was picked up
            // on the track.
            Assert.True(GameSession.Player.Jewel >= jewels + 2 && (GameSession.Player.Coin > coins) == (collected > 1));
            string main = game.Do("wait 2", "screen");
            Assert.Contains($"jewelText: {GameSession.Player.Jewel}", main);
            // Each won race raises the level: 7 after the first, 8 after the second.
            Assert.Equal(6 + race, GameSession.Player.GameLevel);
            // The second start comes straight from the main screen, without TryPanel.
            if (race == 1) game.Do("tap MainPanel LevelOnClick", "wait 4.6");
        }
        game.AssertNoExceptions();
    }

    [Fact]
    public void JumpsFlipsLandingsPadsTrampolinesCoinsAndBoxesOnTheTrack()
    {
        using GameSession game = Race(4, seed: 1);
        // Counters filled by the static race events below during the ride.
        int perfects = 0, boxes = 0, flipped = 0;
        bool pad = false, trampoline = false, perfectSeen = false, boosted = false;
        // A landing counts as perfect here only when it also had at least one flip; flips add up
        // over all landings.
        AppEvents.PlayerLanded += (perfect, flips) => { perfects += perfect && flips > 0 ? 1 : 0; flipped += flips; };
        AppEvents.PlayerCollidedWithBox += () => boxes++;
        // On each boost it records whether the rider stands on a flat boost pad or on a trampoline
        // at that moment.
        AppEvents.PlayerBoosted += () => { pad |= Rider.IsAnyPointsOnFlatBoostPlatform(); trampoline |= Rider.IsAnyPointsOnTrampoline(); };
        game.Do("hold control 2.5");
        // Rides in half-second steps until the race state leaves Game, that is until the finish.
        while (StatesManager.currentState == StatesManager.State.Game)
        {
            int before = perfects;
            string screen = game.Do("hold control 0.5", "screen");
            perfectSeen |= screen.Contains("progress/perfect: [perfect]");
            // A boost counts when a perfect flip landing came in this half-second step and the
            // rider's boost factor is above 0.
            boosted |= perfects > before && Rider.GetBoostFactor() > 0;
        }
        Assert.True(pad && trampoline && perfectSeen && boosted && boxes > 0 && flipped > 0, $"{pad} {trampoline} {perfectSeen} {boosted} {boxes} {flipped}");
        // The finish trail runs along the ground under the back wheel.
        game.Do("wait 1");
        Vector3 trail = UnityEngine.Object.FindObjectOfType<Trail>().transform.position - Rider.GetComponentInChildren<Bike>().backWheel.transform.position;
        // The trail sits 0.15–0.25 below the back wheel.
        Assert.InRange(trail.y, -0.25f, -0.15f);
        // Coins picked up on the track must show a non-zero multiplier.
        Assert.DoesNotContain("progress/coin/text: x0", game.Do("screen"));
        game.AssertNoExceptions();
    }

    [Fact]
    public void CrashRevivesByItselfInALevelRaceAndByAdInTheEndlessRace()
    {
        using (GameSession game = Race(6))
        {
            // In a level race a crash needs no panel: the rider revives on its own.
            Crash(game);
            Assert.Equal(Character.State.Crash, Rider.GetState());
            float z = Rider.GetPositionZ();
            // A box where the rider comes back is cleared before the revive.
            var crate = new GameObject("box") { layer = LayerMask.NameToLayer("Box") };
            crate.transform.position = new Vector3(0, 0.5f, z + 3);
            crate.AddComponent<BoxCollider>();
            crate.AddComponent<Rigidbody>();
            crate.AddComponent<Box>();
            game.Do("wait 2", "hold control 1");
            Assert.Equal(Character.State.Normal, Rider.GetState());
            Assert.True(Rider.GetPositionZ() > z, "rides on from the crash");
            // The revive must have turned the crate off.
            Assert.False(crate.activeSelf);
            game.AssertNoExceptions();
        }
        using (GameSession game = Race(6, "DistanceGameOnClick"))
        {
            game.Do("hold control 2.5");
            float crashed = Rider.GetPositionZ();
            // The endless race shows RebornPanel after a crash.
            Assert.Contains("[RebornPanel]", game.Do("key E", "wait 5", "screen"));
            game.Do("tap RebornPanel RebornAdOnClick", "wait 1.1");
            // The ad revive puts the rider back within 15 units ahead of the crash point.
            Assert.InRange(Rider.GetPositionZ() - crashed, 0, 15);
            string screen = game.Do("wait 2", "screen");
            Assert.DoesNotContain("[RebornPanel]", screen);
            Assert.Equal(Character.State.Normal, Rider.GetState());
            game.Do("hold control 3");
            // The revive reuses the rider rather than leaving a second Player in the pool.
            Assert.Single(PoolsManager.GetPoolActiveElements<Player>());
            Crash(game);
            // A second crash goes straight to the end panel, with no revive offered.
            Assert.Contains("[DistancePanel]", game.Do("wait 1", "screen"));
            game.AssertNoExceptions();
        }
    }

    [Fact]
    public void DistanceRacesEndOnTheDistancePanelAndKeepTheBest()
    {
        using (GameSession game = Race(6, "DistanceGameOnClick"))
        {
            Assert.Contains("progress/distance/desc: Distance", game.Do("screen"));
            game.Do("hold control 3");
            string shown = game.Do("screen").Split('\n').First(l => l.Contains("progress/distance/value: "));
            // The shown distance stays within 2 of the rider's z.
            Assert.InRange(int.Parse(shown.Split(": ")[1]) - Rider.GetPositionZ(), -2, 2);
            Crash(game);
            // Declining the revive ends the run and records the distance.
            game.Do("wait 1", "tap RebornPanel LoseBtnOnclick", "wait 4");
            int best = GameSession.Player.MaxDistance;
            Assert.True(best > 40);
            Assert.Contains($"moveDistanceText: {best} m", game.Do("screen"));
            Assert.Contains("[MainPanel]", game.Do("wait 2", "tap DistancePanel GetOnclick", "wait 2", "screen"));
            game.AssertNoExceptions();
            game.Restart();
            // The best distance is saved and survives Restart.
            Assert.Equal(best, GameSession.Player.MaxDistance);
        }
        // Variant B turns the distance race into a timed one.
        BuildSetting.Instance.DistanceGameTpye = TestType.B;
        try
        {
            using GameSession game = Race(6, "DistanceGameOnClick");
            // GameMode 2 is the mode chosen by the timed variant.
            Assert.Equal(2, GameSession.Player.GameMode);
            Assert.Contains("progress/distance/desc: Time left", game.Do("screen"));
            string end = game.Do("hold control 44", "wait 4", "screen");
            Assert.Contains("[DistancePanel]", end);
            int coins = GameSession.Player.RewardGameCoinCount;
            Assert.True(coins > 0);
            // In the timed race the end panel's distance label shows the coins earned.
            Assert.Contains($"moveDistanceText: {coins}", end);
            game.AssertNoExceptions();
        }
        finally
        {
            BuildSetting.Instance.DistanceGameTpye = TestType.A;
        }
    }

    [Fact]
    public void TutorialLevelGuidesTheFirstJumpAndEndsOnTheGuidePanel()
    {
        using GameSession game = Race(0);
        // Level 0 runs as the tutorial, with the guide panel over the race.
        Assert.Contains("[GamePlayGuidePanel]", game.Do("screen"));
        GamePlayGuidePanel guide = GamePlayGuidePanel.Instance;
        Assert.Equal((true, false), (guide.stepOne.activeSelf, guide.stepTwo.activeSelf));
        game.Do("hold control 2.5");
        // Rides in half-second steps, at most 10 s, until the first tutorial step is reached.
        for (int i = 0; i < 20 && TutorialManager.tutorialStep == 0; i++) game.Do("hold control 0.5");
        game.Do("wait 1");
        // The guide freezes time while it shows step two.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, TutorialManager.tutorialStep);
        Assert.True(CameraManager.camera.GetPositionZ() > 20, "the camera follows the rider");
        Assert.Equal((false, true, false), (guide.stepOne.activeSelf, guide.stepTwo.activeSelf, guide.stepThree.activeSelf));
        // Confirming resumes the race, and riding on moves to step three.
        game.Do("tap GamePlayGuidePanel SureBtnOnclick", "hold control 0.3");
        Assert.Equal(2, TutorialManager.tutorialStep);
        Assert.Equal((false, true), (guide.stepTwo.activeSelf, guide.stepThree.activeSelf));
        // Rides in 2 s steps, at most 40 s, until the race finishes.
        for (int i = 0; i < 20 && StatesManager.currentState != StatesManager.State.Finish; i++) game.Do("hold control 2");
        string end = game.Do("wait 3", "screen");
        Assert.Contains("[LosePanel]", end);
        Assert.Contains("descText: Tutorial complete!", end);
        LosePanel panel = UnityEngine.Object.FindObjectOfType<LosePanel>();
        // Key J hides the claim button, which comes back 2 s later.
        game.Do("key J");
        Assert.False(panel.getBtn.activeSelf);
        game.Do("wait 2");
        Assert.True(panel.getBtn.activeSelf);
        Assert.Contains("MainPanel", game.Do("tap LosePanel HomeOnclick", "wait 2", "screen"));
        // Finishing the tutorial moves the player to level 1.
        Assert.Equal(1, GameSession.Player.GameLevel);
        game.AssertNoExceptions();

        // Variant B of the guide setting gives a level race that ends on LosePanel with a coin
        // claim.
        BuildSetting.Instance.GameGuideType = TestType.B;
        try
        {
            using GameSession guided = Race(2);
            // Rides up to 60 s until the Complete state.
            for (int i = 0; i < 60 && StatesManager.currentState != StatesManager.State.Complete; i++) guided.Do("hold control 1");
            string lose = guided.Do("wait 3", "screen");
            Assert.Contains("btnText: Claim 1000", lose);
            decimal coins = GameSession.Player.Coin;
            guided.Do("tap LosePanel HomeOnclick");
            // Going home pays the 1000 coins shown on the button.
            Assert.Equal(coins + 1000, GameSession.Player.Coin);
            guided.Do("wait 2");
            Assert.Equal(3, GameSession.Player.GameLevel);
            guided.AssertNoExceptions();
        }
        finally
        {
            BuildSetting.Instance.GameGuideType = TestType.A;
        }
    }

    [Fact]
    public void HudShowsProgressPlaceCrownMissionsAndTaunts()
    {
        using GameSession game = Race(6, seed: 5);
        string start = game.Do("screen");
        // At the start the rider is placed 13th at level 6.
        Assert.Contains("progress/level/place: No.13", start);
        Assert.Contains("progress/level/levelText: 6", start);
        bool crown = false, paid = false, taunt = false;
        game.Do("hold control 2");
        var places = new HashSet<string>();
        while (StatesManager.currentState == StatesManager.State.Game)
        {
            string screen = game.Do("hold control 0.5", "screen");
            // Keeps each distinct place line seen; more than three means the place changed during
            // the race.
            places.Add(screen.Split('\n').FirstOrDefault(l => l.Contains("progress/level/place")));
            Character first = CharactersManager.characters.FirstOrDefault(c => CharactersManager.GetCharacterPlace(c) == 1);
            // The character placed first must show its crown at some point.
            crown |= first?.GetComponentInChildren<Crown>(true)?.IsShowed() == true;
            paid |= screen.Contains("missionsTip/count: +");
            taunt |= screen.Contains("DialogueItem/talkTxt: ");
        }
        Assert.True(places.Count > 3 && crown && paid && taunt, $"{places.Count} {crown} {paid} {taunt}");
        // Progress past 90 % shows the bar reached the finish.
        Assert.True(GamePanel.Instance.progress.progressBar.GetProgress() > 0.9f);
        game.AssertNoExceptions();
    }

    [Fact]
    public void RacePausesWhenTheGameLosesFocusAndGoesOnWhenItComesBack()
    {
        using GameSession game = Race(6);
        // Losing focus pauses the race: time scale 0 and the rider stays still.
        game.Do("hold control 2", "focus off");
        float z = Rider.GetPositionZ();
        game.Do("wait 2");
        Assert.Equal(z, Rider.GetPositionZ());
        Assert.Equal(0f, Time.timeScale);
        game.Do("focus on", "hold control 1");
        // After focus returns one held second moves the rider over 5 units.
        Assert.True(Rider.GetPositionZ() > z + 5);
        game.AssertNoExceptions();
    }

    [Fact]
    public void RaceSoundsAndVibrationFollowTheSettings()
    {
        var vibrations = new List<string>();
        // Vibration is only seen through the log, so lines starting "[device] Vibrate" are
        // collected.
        Application.LogCallback log = (text, stack, type) => { if (text.StartsWith("[device] Vibrate")) vibrations.Add(text); };
        Application.logMessageReceived += log;
        try
        {
            using (GameSession game = Race(6))
            {
                game.Do("hold control 2");
                // With default settings the engine plays at full volume and a crash vibrates.
                Assert.Equal(1f, Engine().volume);
                Crash(game);
                Assert.NotEmpty(vibrations);
            }
            vibrations.Clear();
            using (GameSession game = new GameSession())
            {
                // Each toggle is set on the control itself and then passed to the panel's handler,
                // as a real tap would.
                game.Do("wait 1", "tap MainPanel SettingOnClick", "tap soundToggle set_isOn False", "tap SettingPanel SoundToggleChange False",
                    "tap vibrationToggle set_isOn False", "tap SettingPanel VibrationToggleChange False", "tap SettingPanel CloseOnClick");
                GameSession.Player.GameLevel = 6;
                GameSession.Player.LevelGameCount = 1;
                game.Do("tap MainPanel LevelOnClick", "wait 4.6");
                game.Do("hold control 2");
                // With sound off the engine source is muted, and with vibration off the crash logs
                // no vibration.
                Assert.Equal(0f, Engine().volume);
                Crash(game);
                Assert.Equal(Character.State.Crash, Rider.GetState());
                Assert.Empty(vibrations);
                game.AssertNoExceptions();
            }
        }
        finally
        {
            // Unhooked in finally so later tests are not recorded here.
            Application.logMessageReceived -= log;
        }
    }

    [Fact]
    public void DebugKeysOfTheRaceAndOfTheMainScreen()
    {
        using GameSession game = Race(6);
        game.Do("hold control 2", "key E");
        Assert.Equal(Character.State.Crash, Rider.GetState());
        // Key R returns to the menu with the rider reset to z = 0.
        game.Do("wait 2", "key R", "wait 1");
        Assert.Equal(StatesManager.State.Menu, StatesManager.currentState);
        Assert.Equal(0f, Rider.GetPositionZ());
        game.Do("hold control 3", "key A");
        // Key A on a fresh ride: the rider is past 15 and grounded, and time is stopped
        // afterwards.
        Assert.True(Rider.GetPositionZ() > 15 && Rider.IsGrounded(), "rides the new track");
        Assert.Equal(0f, Time.timeScale);
        // Each "focus on" lifts the stop, so key B can be seen to stop time again.
        game.Do("focus on", "key B");
        Assert.Equal(0f, Time.timeScale);
        game.Do("focus on");
        int flips = Progress.allFlipCount;
        string screen = game.Do("key G", "key N", "key F", "screen");
        // Keys G, N and F together add one flip to the total and show a perfect landing.
        Assert.Equal(flips + 1, Progress.allFlipCount);
        Assert.Contains("progress/perfect: [perfect]", screen);
        game.Do("key O");
        // Key O switches to the Gift state and key M to Complete.
        Assert.Equal(StatesManager.State.Gift, StatesManager.currentState);
        game.Do("key M");
        Assert.Equal(StatesManager.State.Complete, StatesManager.currentState);
        game.AssertNoExceptions();

        using GameSession main = new GameSession();
        // On the main screen key Q turns auto merge on and key W turns it off.
        main.Do("wait 1", "key Q", "wait 2");
        Assert.True(SeatPanel.Instance.isAuto);
        main.Do("key W");
        Assert.False(SeatPanel.Instance.isAuto);
        main.AssertNoExceptions();
    }
}
