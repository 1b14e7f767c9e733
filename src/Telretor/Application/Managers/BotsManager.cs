/*
 * Spawns, places and removes opponent bots along the track. A repeating tween calls SlowUpdate,
 * which in the Game state removes bots far behind the camera and then places bots ahead. In level
 * mode they are spread evenly over the rest of the level; in endless mode they come in small
 * groups with gaps between them. Removed bots that had not crashed are banked in deletedBotCount
 * and brought back 60 units behind the camera by a timer that runs while the player is slowed.
 * Reset clears the pool and counters and then places the starting bots.
 */
namespace Telretor.Application.Managers
{
    using System.Linq;
    using UnityEngine;
    using System.Collections.Generic;

    using DG.Tweening;

    using Telretor.Managers;
    using Telretor.Application.Entities;

    public static class BotsManager
    {
        /// <summary>
        /// -1 means no next spawn point has been chosen yet. SpawnBotsAhead computes one on its
        /// next call, and ClearBots puts the -1 back.
        /// </summary>
        private static float nextBotZ = -1;
        private static float destroyDistance = 70f;
        private static float xRange = 3;

        /// <summary>
        /// Counts bots placed in the current run, starting bots included; it decides how many bots
        /// are still to come ahead.
        /// </summary>
        private static int spawnedBotCount;
        /// <summary>
        /// Each non-crashed bot removed behind the camera adds one credit here, and SpawnBotsBehind
        /// spends one credit per bot it brings back.
        /// </summary>
        private static int deletedBotCount;

        private static List<int> skins = new List<int>(10);
        private static int lastSkin;

        private static int randomBotCount = 0;

        private static Sequence backSpawner;

        /// <summary>
        /// Returns 0 when GameMode is 2. For guide type A it is 0 in the tutorial and 12 otherwise;
        /// for the other guide type it is 12 only above level 4.
        /// </summary>
        private static int totalBotCount
        {
            get
            {
                if (SingletonBase<PlayerData>.Instance.GameMode == 2)
                {
                    return 0;
                }

                if (BuildSetting.Instance.GameGuideType == TestType.A)
                {
                    return LevelsManager.isTutorial ? 0 : 12;
                } else
                {
                   return SingletonBase<PlayerData>.Instance.GameLevel > 4 ? 12 : 0;
                }
            }
        }

        /// <summary>
        /// Uses the same conditions as totalBotCount but gives 3. These bots count toward
        /// spawnedBotCount, so with 12 in total, 9 are left for SpawnBotsAhead.
        /// </summary>
        private static int startBotCount
        {
            get
            {
                if (SingletonBase<PlayerData>.Instance.GameMode == 2)
                {
                    return 0;
                }

                if (BuildSetting.Instance.GameGuideType == TestType.A)
                {
                    if (LevelsManager.isTutorial)
                    {
                        return 0;
                    } else {
                        return 3;
                    }
                } else if (SingletonBase<PlayerData>.Instance.GameLevel > 4)
                {
                    return 3;
                } else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Bots yet to appear in level mode; CharactersManager adds this number to places, treating
        /// these bots as ahead of the player.
        /// </summary>
        public static int notSpawnedBotsCount
        {
            get { return totalBotCount - spawnedBotCount; }
        }

        private static float spawnDistance
        {
            get { return 30; }
        }

        private static float levelLength
        {
            get { return LevelsManager.GetLevelLength(); }
        }

        public static void Initialize()
        {
            Subscribe();
            DOTween.Sequence().AppendCallback(SlowUpdate).SetLoops(-1);
        }

        private static void Subscribe()
        {
            Events.Reset += OnReset;
            Events.PlayerSlowDown += OnPlayerSlowDown;
            Events.PlayerSpeedUp += OnPlayerSpeedUp;
            Events.PlayerFinished += OnPlayerFinised;
        }

        private static void OnReset()
        {
            ClearBots();
            SpawnStartingBots();
        }

        private static void OnPlayerSlowDown()
        {
            StartSpawnTimer();
        }

        /// <summary>
        /// Chains itself: it waits 2 or 3 seconds (the int overload of Random.Range excludes its
        /// upper bound), then, if still in the Game state, spawns behind and schedules the next
        /// wait. backSpawner always holds the latest link, so Kill stops the chain.
        /// </summary>
        private static void StartSpawnTimer()
        {
            backSpawner = DOTween.Sequence();
            backSpawner.AppendInterval(UnityEngine.Random.Range(2, 4));
            backSpawner.AppendCallback(() =>
            {
                if (StatesManager.currentState == StatesManager.State.Game)
                {
                    SpawnBotsBehind();
                    StartSpawnTimer();
                }
            });
        }

        private static void OnPlayerSpeedUp()
        {
            backSpawner.Kill(false);
        }
        private static void OnPlayerFinised()
        {
            backSpawner?.Kill(false);
            // On finish, bots more than 5 units behind the camera are removed, a much tighter cut
            // than the 70 used during play.
            ClearBotsBehind(5);
        }

        /// <summary>
        /// Resetting nextBotZ to -1 makes the next spawn-ahead pass work out its spacing from
        /// scratch.
        /// </summary>
        private static void ClearBots()
        {
            PoolsManager.GetPool<Bot>().Clear();
            backSpawner.Kill(false);
            spawnedBotCount = 0;
            deletedBotCount = 0;
            nextBotZ = -1;
        }

        private static void SpawnStartingBots()
        {
            // After a succeeded level the starting bots are pushed 20 units further on; for
            // example, 3 bots land at 25, 30 and 35 instead of 5, 10 and 15.
            float startOffset = LevelsManager.currentLevelSucceed ? 20 : 0;
            for (int i = 0; i < startBotCount; i++)
            {
                SpawnBotAt(startOffset + (5 * (i + 1)));
                spawnedBotCount++;
            }

            Events.OnStartBotsSpawned();
        }

        private static void ClearBotsBehind(float distance)
        {
            Vector3 cameraPosition = CameraManager.camera.GetPosition();

            var bots = PoolsManager.GetPoolActiveElements<Bot>();
            foreach (Bot bot in bots)
            {
                // Example: with the camera at 200 and distance 70, a bot at 129 gives 199 < 200
                // and is removed; a bot at 131 stays.
                if (bot.GetPositionZ() + distance < cameraPosition.z)
                {
                    bot.Destroy();

                    // Crashed bots are not banked, so only bots that were racing normally come
                    // back behind.
                    if (bot.GetState() != Character.State.Crash)
                    {
                        deletedBotCount++;
                    }

                    Events.OnBotDestroyedBehind(bot);
                }
            }
        }

        private static void SpawnBotsBehind()
        {
            if (SingletonBase<PlayerData>.Instance.GameMode == GameMode.EndLessMode)
            {
                return;
            }

            Vector3 cameraPosition = CameraManager.camera.GetPosition();
            // Each call spends at most one credit. With no credits, nothing is spawned.
            if (deletedBotCount > 0)
            {
                Bot bot = SpawnBotAt(cameraPosition.z - 60);
                deletedBotCount--;
                bot.SetState(Character.State.Start);
                bot.SetState(Character.State.Normal);
                Events.OnBotSpawnedBehind(bot);
            }
        }

        private static Bot SpawnBotAt(float z)
        {
            return SpawnBotAt(new Vector3(Math.Random(-xRange, xRange), 0, z));
        }

        private static Bot SpawnBotAt(Vector3 position)
        {
            Bot bot = PoolsManager.CreateElement<Bot>();
            bot.SetPosition(position);
            bot.Reset();
            return bot;
        }

        private static void SpawnBotsAhead()
        {
            if (SingletonBase<PlayerData>.Instance.GameMode == 2)
            {
                return;
            }

            if (SingletonBase<PlayerData>.Instance.GameMode == GameMode.EndLessMode)
            {
                float distance = SettingsManager.application.botMaxGenerationDistance;
                Vector3 cameraPosition = CameraManager.camera.GetPosition();

                // First pass of a run: it picks a group of 1 to 3 bots and aims 90 units
                // (spawnDistance * 3) ahead of the camera.
                if(nextBotZ == -1)
                {
                    randomBotCount = UnityEngine.Random.Range(1, 4);
                    nextBotZ = cameraPosition.z + spawnDistance * 3;
                }
                // While the player's place is worse than 3rd, the target is pulled back to 90
                // units ahead on every pass, so bots keep appearing near the player.
                if(CharactersManager.GetPlayerPosition() > 3)
                {
                    nextBotZ = cameraPosition.z + spawnDistance * 3;
                }

                if (nextBotZ <= cameraPosition.z + distance)
                {
                    Bot bot = SpawnBotAt(nextBotZ);
                    randomBotCount--;
                    bot.SetState(Character.State.Start);
                    bot.SetState(Character.State.Normal);
                    Events.OnBotSpawnedAhead(bot);

                    // Bots in a group are 10 units apart (30 / 3). After a group's last bot, a new
                    // size of 1 to 3 is drawn and the next group starts 180 units (30 * 6) further
                    // on.
                    if (randomBotCount == 0)
                    {
                        randomBotCount = UnityEngine.Random.Range(1, 4);
                        nextBotZ += (spawnDistance * 6);
                    }
                    else
                    {
                        nextBotZ += (spawnDistance /3);
                    }
                }
            }
            else
            {
                if (notSpawnedBotsCount != 0)
                {
                    float distance = SettingsManager.application.botMaxGenerationDistance;
                    Vector3 cameraPosition = CameraManager.camera.GetPosition();

                    // Remaining bots are spread between 30 units ahead of the camera and a point
                    // two generation distances short of the level end.
                    float botsOffset = distance * 2;
                    float spawn = cameraPosition.z + spawnDistance;
                    float range = (levelLength - spawn) - botsOffset;

                    if (nextBotZ == -1)
                    {
                        // Example: level length 1000, camera at 0, distance 100 and 9 bots left
                        // give spawn 30, range 1000 - 30 - 200 = 770, and a first target of 30 +
                        // 770 / 9 ≈ 115.6.
                        nextBotZ = spawn + (range / notSpawnedBotsCount);
                    }

                    if (nextBotZ >= spawn && nextBotZ <= cameraPosition.z + distance)
                    {
                        Bot bot = SpawnBotAt(nextBotZ);
                        spawnedBotCount++;
                        bot.SetState(Character.State.Start);
                        bot.SetState(Character.State.Normal);
                        Events.OnBotSpawnedAhead(bot);

                        // notSpawnedBotsCount has already dropped by one, so adding 1 divides by
                        // the count from before this spawn. In the example, (1000 - 115.6 - 200) /
                        // 9 ≈ 76, so the next target is about 191.6.
                        range = (levelLength - nextBotZ) - botsOffset;
                        nextBotZ += (range / (notSpawnedBotsCount + 1));
                    }
                }
            }
        }

        /// <summary>
        /// Draws skin numbers 1 to 7 from a shuffled bag without repeats until the bag is empty.
        /// After a refill, a first number equal to the last one drawn is dropped, so the same skin
        /// never comes twice in a row.
        /// </summary>
        private static Texture RandomizeTexture()
        {
            if (skins.Count == 0)
            {
                for (int i = 1; i <= 7; i++)
                {
                    skins.Add(i);
                }

                skins.Shuffle();
                if (skins[0] == lastSkin)
                {
                    skins.RemoveAt(0);
                }
            }

            lastSkin = skins[0];
            skins.RemoveAt(0);

            return Resources.Load(string.Format("Textures/Bots/ColorBot.{0}", lastSkin)) as Texture;
        }

        private static void SlowUpdate()
        {
            if (StatesManager.currentState == StatesManager.State.Game)
            {
                ClearBotsBehind(destroyDistance);
                SpawnBotsAhead();
            }
        }
    }
}
