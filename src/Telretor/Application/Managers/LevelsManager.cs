/*
 * Tracks level state and computes level length. It turns state changes into level events: start,
 * succeed, fail and restart, with each outcome followed by LevelFinished. It keeps
 * currentLevelSucceed, which other managers read to offset the next run. Initialize sets the
 * tutorial and perfect-guide flags from the saved level, mode and guide type, and GetLevelLength
 * gives fixed lengths for early levels and a computed length otherwise.
 */
namespace Telretor.Application.Managers
{
    using UnityEngine;

    public static class LevelsManager
    {
        /// <summary>
        /// True only after a non-tutorial success; failure, restart and finishing the tutorial set
        /// it back to false.
        /// </summary>
        public static bool currentLevelSucceed;
        public static bool isTutorial = false;
        public static bool isPerfectGuide = false;

        private static float boostModification = 1.15f;
        private static float playerSpeed
        {
            get { return SettingsManager.application.playerRegularSpeed; }
        }
        private static float levelTime
        {
            get { return SettingsManager.application.levelTime; }
        }

        public static void Initialize()
        {
            Subscribe();
            // Guide type A: only level 0 is the tutorial, and the perfect guide applies only on
            // level 1 in LevelMode while IsPerfectRotateGuide is unset. Otherwise, levels 0 to 4
            // in LevelMode are the tutorial and isPerfectGuide keeps its value.
            if (BuildSetting.Instance.GameGuideType == TestType.A)
            {
                isTutorial = SingletonBase<PlayerData>.Instance.GameLevel == 0;
                if(SingletonBase<PlayerData>.Instance.GameLevel == 1 && SingletonBase<PlayerData>.Instance.GameMode == GameMode.LevelMode && !SingletonBase<PlayerData>.Instance.IsPerfectRotateGuide)
                {
                    isPerfectGuide = true;
                } else {
                    isPerfectGuide = false;
                }
                
            } else {
                isTutorial = SingletonBase<PlayerData>.Instance.GameLevel <= 4 && SingletonBase<PlayerData>.Instance.GameMode == GameMode.LevelMode;
            }
            
        }

        private static void Subscribe()
        {
            Events.GameState += OnGameState;
            Events.CompleteState += OnCompleteState;
            Events.LoseState += OnLoseState;
            Events.LevelSucceed += OnLevelSucceed;
            Events.LevelFailed += OnLevelFailed;
            Events.LevelRestarted += OnLevelRestarted;
            Events.TutorialFinishRequest += OnTutorialFinishRequest;
            Events.PauseRestartButtonClicked += OnPauseRestartButtonClicked;
        }

        private static void OnGameState()
        {
            Events.OnLevelStarted();
        }

        private static void OnCompleteState()
        {
            // The outcome event comes before LevelFinished, so its listeners see
            // currentLevelSucceed already updated.
            Events.OnLevelSucceed();
            Events.OnLevelFinished();
        }

        private static void OnLoseState()
        {
            Events.OnLevelFailed();
            Events.OnLevelFinished();
        }

        private static void OnPauseRestartButtonClicked()
        {
            Events.OnLevelRestarted();
            Events.OnLevelFinished();
        }

        private static void OnLevelRestarted()
        {
            currentLevelSucceed = false;
        }

        private static void OnLevelSucceed()
        {
            if(!isTutorial)
            {
                currentLevelSucceed = true;
            }
        }

        private static void OnLevelFailed()
        {
            currentLevelSucceed = false;
        }

        private static void OnTutorialFinishRequest()
        {
            currentLevelSucceed = false;
            isTutorial = false;
        }

        public static float GetPlayerProgress()
        {
            // Endless modes report float.MaxValue as the length, so progress stays near 0.
            return PlayerManager.player.GetPositionZ() / GetLevelLength();
        }

        

        public static float GetLevelLength()
        {
            if (SingletonBase<PlayerData>.Instance.GameMode == GameMode.EndLessMode || SingletonBase<PlayerData>.Instance.GameMode == 2)
            {
                return float.MaxValue;
            }

            // Guide type A outside the tutorial falls through to the computed length.
            if (BuildSetting.Instance.GameGuideType == TestType.A)
            {
                if (isTutorial)
                {
                    return 200f;
                }
            } else {
                if (SingletonBase<PlayerData>.Instance.GameLevel == 0)
                {
                    return 100;
                }

                if (SingletonBase<PlayerData>.Instance.GameLevel <= 2)
                {
                    return 150;
                }

                if (SingletonBase<PlayerData>.Instance.GameLevel <= 4)
                {
                    return 200;
                }
            }

            // Example: speed 10 and levelTime 1 give 10 * 60 * 1.15 * 1 = 690, which rounds to
            // 700.
            return GetClosestMultipleToFiftyNumber(playerSpeed * 60 * boostModification * levelTime);
        }

        private static float GetClosestMultipleToFiftyNumber(float value)
        {
            // Mathf.RoundToInt rounds halves to the even integer, so 625 gives 12.5, then 12, then
            // 600.
            return Mathf.RoundToInt(value / 50) * 50;
        }
    }
}
