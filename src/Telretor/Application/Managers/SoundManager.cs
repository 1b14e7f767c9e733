/*
 * Chooses the driving and speed-up sounds for the current bike, then plays or stops AudioManager
 * sounds in response to game events. Initialize picks both sounds once and then subscribes the
 * handlers. Several handlers act only while StatesManager.currentState is Game and check the
 * player's height or speed through PlayerManager.player. Starting to move plays speedUpSound and
 * speed-up events keep drivingSound running on the ground. Stopping, falling, crashing or flipping
 * stop those sounds and play a speed-down, fall cheer, crash cheer or flip sound, chosen by
 * whether the character's sex in RoleData is "1".
 */
using UnityEngine;

namespace Telretor.Application.Managers
{
    public static class SoundManager
    {
        //Status
        private static float lastSwitchDelay;
        /// <summary>
        /// Picks which fall cheer plays next. It starts at 1 and is re-rolled to 1–3 after each
        /// cheer that actually plays.
        /// </summary>
        private static int soundId = 1;
        private static float flipCount;
        private static bool isPlayerMoved;

        /// <summary>
        /// Chosen once in Initialize. Handlers start and stop whichever sounds were picked.
        /// </summary>
        public static SoundName drivingSound;
        public static SoundName speedUpSound;


        //Methods
        public static void Initialize()
        {
            Subscribe();

            // A non-zero TryCarId takes precedence over CurGameCarId when choosing sounds.
            int currentBikeId = SingletonBase<PlayerData>.Instance.CurGameCarId;
            if (SingletonBase<PlayerData>.Instance.TryCarId != 0)
                currentBikeId = SingletonBase<PlayerData>.Instance.TryCarId;


            // Ids of 40 and up always get Driving4 and one of two speed-up sounds, and they return
            // before the three-way picks below. Unity's int Random.Range excludes its maximum, so
            // Range(1, 3) yields 1 or 2.
            if (currentBikeId >= 40)
            {
                drivingSound = SoundName.Driving4;
                int random = UnityEngine.Random.Range(1, 3);
                switch (random)
                {
                    case 1:
                        speedUpSound = SoundName.SpeedUp4;
                        break;
                    case 2:
                        speedUpSound = SoundName.SpeedUp5;
                        break;
                    default:
                        break;
                }
                return;
            }


            // Range(1, 4) yields 1 to 3. For example, drivingType 2 selects Driving2. The speed-up
            // sound is rolled on its own, so any of the nine pairs can occur.
            int drivingType = UnityEngine.Random.Range(1, 4);
            switch (drivingType)
            {
                case 1:
                    drivingSound = SoundName.Driving;
                    break;
                case 2:
                    drivingSound = SoundName.Driving2;
                    break;
                case 3:
                    drivingSound = SoundName.Driving3;
                    break;
                default:
                    break;
            }

            int speedUpType = UnityEngine.Random.Range(1, 4);
            switch (speedUpType)
            {
                case 1:
                    speedUpSound = SoundName.SpeedUp;
                    break;
                case 2:
                    speedUpSound = SoundName.SpeedUp2;
                    break;
                case 3:
                    speedUpSound = SoundName.SpeedUp3;
                    break;
                default:
                    break;
            }
        }

        private static void Subscribe()
        {
            Telretor.Events.ApplicationStarted += OnApplicationStarted;
            Events.SensitivityScrollbarValueChanged += OnSensitivityScrollbarValueChanged;
            Events.DefaultButtonPointerDown += OnDefaultButtonPointerDown;
            Events.DefaultButtonPointerUp += OnDefaultButtonPointerUp;
            Events.ToggleSwitchedOn += OnToggleSwitchedOn;
            Events.ToggleSwitchedOff += OnToggleSwitchedOff;
            Events.UpgradeBought += OnUpgradeBought;
            Events.DeniedPurchase += OnDeniedPurchase;
            Events.LoseState += OnLoseState;
            Events.CompleteState += OnCompleteState;
            Events.GameState += OnGameState;
            Events.StoreState += OnStoreState;
            Events.PauseState += OnPauseState;
            Events.StateChanged += OnStateChanged;
            Events.Reset += OnReset;
            Events.PlayerFallStarted += OnPlayerFallStarted;
            Events.PlayerCrashed += OnPlayerCrashed;
            Events.PlayerFlipped += OnPlayerFlipped;
            Events.PlayerPreFlipped += OnPlayerPreFlipped;
            Events.PlayerFirstWheelLanded += OnPlayerFirstWheelLanded;
            Events.PlayerStopMove += OnPlayerStopMove;
            Events.PlayerStartMove += OnPlayerStartMove;
            Events.PlayerFinished += OnPlayerFinished;
            Events.PlayerCoinCollected += OnPlayerCoinCollected;
            Events.PlayerCollidedWithBox += OnPlayerCollidedWithBox;
            Events.PlayerPerfectParticlesStart += OnPlayerPerfectParticlesStart;
            Events.PlayerPerfectParticlesEnd += OnPlayerPerfectParticlesEnd;
            Events.BotCollidedWithPlayer += OnBotCollidedWithPlayer;
            Events.StoreBikeSold += OnStoreBikeSold;
            Events.StoreBikeBought += OnStoreBikeBought;
            Events.StoreBikeSocialUnlock += OnStoreBikeSocialUnlock;
            Events.StoreCellViewSelected += OnStoreCellViewSelected;
            Events.StoreCellUnlocked += OnStoreCellUnlocked;
            Events.BikeUnlockAnimationStart += OnBikeUnlockAnimationStart;
            Events.BikeUnlockAnimationSkinShowed += OnBikeUnlockAnimationSkinShowed;
            Events.BikeUnlockAnimationBlackSkinChanged += OnBikeUnlockAnimationBlackSkinChanged;
            Events.BikeUnlockAnimationEnd += OnBikeUnlockAnimationEnd;
            Events.MissionProgressbarStarted += OnMissionProgressbarStarted;
            Events.MissionComplete += OnMissionComplete;
            Events.CoinToCounterStart += OnCoinToCounterStart;
            Events.CoinToCounterFinish += OnCoinToCounterFinish;
            Events.GemsToCounterStart += OnGemsToCounterStart;
            Events.GemsToCounterFinish += OnGemsToCounterFinish;

            Telretor.Events.SoundEnabled += OnSoundEnabled;

            Events.PlayerGiftBoxCollected += OnGiftBoxCollect;
            Events.GiftBoxFirstFall += OnGiftBoxFirstFall;
            Events.GiftBoxJump += OnGiftBoxJump;
            Events.GiftBoxLand += OnGiftBoxLand;
            Events.GiftBoxOpenStart += OnGiftBoxOpenStart;
            Events.GiftBoxOpenFinish += OnGiftBoxOpenFinish;
            Events.PlayerSpeedUp += OnPlayerSpeedUp;
        }

        /// <summary>
        /// Clears per-run fields when a run resets. The chosen driving and speed-up sounds are
        /// kept.
        /// </summary>
        private static void OnReset()
        {
            lastSwitchDelay = 0f;
            isPlayerMoved = false;
        }

        public static void OnApplicationStarted()
        {
        }

        public static void OnSoundEnabled()
        {
        }

        public static void OnStateChanged()
        {
        }

        private static void OnStoreState()
        {
        }

        private static void OnPauseState()
        {
            // Pause only calls the texture stop methods; sounds that are playing are not stopped
            // here.
            StopRollTexture();
            StopMoveTexture();
            StopBoostTexture();
        }

        private static void OnLoseState()
        {
        }

        private static void OnCompleteState()
        {
        }

        private static void OnGameState()
        {
        }

        private static void OnSensitivityScrollbarValueChanged(float value)
        {
        }

        private static void OnDefaultButtonPointerDown()
        {
        }

        private static void OnDefaultButtonPointerUp()
        {
        }

        private static void OnToggleSwitchedOn()
        {
        }

        private static void OnToggleSwitchedOff()
        {
        }

        private static void OnUpgradeBought()
        {
        }

        private static void OnDeniedPurchase()
        {
        }

        public static void OnMissionProgressbarStarted(float value)
        {

        }

        public static void OnMissionComplete()
        {

        }

        public static void OnCoinToCounterStart()
        {

        }

        public static void OnCoinToCounterFinish()
        {

        }

        public static void OnGemsToCounterStart()
        {

        }

        public static void OnGemsToCounterFinish()
        {

        }

        public static void OnGiftBoxCollect()
        {
        }

        public static void OnGiftBoxFirstFall()
        {

        }

        public static void OnGiftBoxJump()
        {
        }

        public static void OnGiftBoxLand()
        {
        }

        public static void OnGiftBoxOpenStart()
        {
        }

        public static void OnGiftBoxOpenFinish()
        {
        }



        /// <summary>
        /// Plays a crash cheer with no state check. It picks at random from three per sex: Cheer4–6
        /// when isMan is true, Cheer7–9 otherwise. It then stops drivingSound if it is playing,
        /// while speedUpSound is left alone.
        /// </summary>
        public static void OnPlayerCrashed()
        {
            int curRoldeId = SingletonBase<PlayerData>.Instance.CurCharactorId;
            // GetSex returns a string, and only the exact value "1" sets isMan.
            bool isMan = SingletonBase<RoleData>.Instance.GetSex(curRoldeId) == "1";

            int soundType = UnityEngine.Random.Range(1, 4);
            SoundName curSoundName = SoundName.Cheer1;
            //碰撞声音
            switch (soundType)
            {
                case 1:
                    curSoundName = isMan ? SoundName.Cheer4 : SoundName.Cheer7;
                    break;
                case 2:
                    curSoundName = isMan ? SoundName.Cheer5 : SoundName.Cheer8;
                    break;
                case 3:
                    curSoundName = isMan ? SoundName.Cheer6 : SoundName.Cheer9;
                    break;
                default:
                    break;
            }
            AudioManager.Instance.PlaySound(curSoundName);
            if (AudioManager.Instance.IsPlayingSound(drivingSound))
                AudioManager.Instance.StopSound(drivingSound);
        }

        public static void OnPlayerFallStarted()
        {
            // A fall counts only during Game with the player at least 2 units high. A lower fall
            // plays nothing and leaves both engine sounds running.
            if (StatesManager.currentState == StatesManager.State.Game)
            {
                if (PlayerManager.player.GetPositionY() < 2)
                    return;
                if (AudioManager.Instance.IsPlayingSound(drivingSound))
                    AudioManager.Instance.StopSound(drivingSound);
                if (AudioManager.Instance.IsPlayingSound(speedUpSound))
                    AudioManager.Instance.StopSound(speedUpSound);
                int curRoldeId = SingletonBase<PlayerData>.Instance.CurCharactorId;
                bool isMan = SingletonBase<RoleData>.Instance.GetSex(curRoldeId) == "1";
                SoundName curSoundName = SoundName.Cheer1;
                // soundId was rolled after the last cheer that played, so this fall's cheer is
                // already fixed. For example, soundId 3 with isMan false gives Cheer15.
                switch (soundId)
                {
                    case 1:
                        curSoundName = isMan ? SoundName.Cheer10 : SoundName.Cheer13;
                        break;
                    case 2:
                        curSoundName = isMan ? SoundName.Cheer11 : SoundName.Cheer14;
                        break;
                    case 3:
                        curSoundName = isMan ? SoundName.Cheer12 : SoundName.Cheer15;
                        break;
                    default:
                        break;
                }
                // A new cheer starts only after the previous fall cheer has finished, so rapid
                // falls do not stack cheers. soundId is re-rolled only when a cheer plays.
                if(!AudioManager.Instance.IsPlayingSound(lastFallCheer))
                {
                    lastFallCheer = curSoundName;
                    AudioManager.Instance.PlaySound(curSoundName);
                    soundId = UnityEngine.Random.Range(1, 4);
                }
                
            }
        }
        static SoundName lastFallCheer;
        public static void OnBotCollidedWithPlayer(bool crash)
        {

            // crash true plays Crash and false plays Hit. Outside Game nothing plays.
            if (StatesManager.currentState == StatesManager.State.Game)
            {
                if (crash)
                    AudioManager.Instance.PlaySound(SoundName.Crash);
                else
                    AudioManager.Instance.PlaySound(SoundName.Hit);
            }
        }

        /// <summary>
        /// Finishing reuses the stop-move logic, so it is skipped outside Game or with the player
        /// at y 0.5 or above.
        /// </summary>
        public static void OnPlayerFinished()
        {
            PlayerStopMove();
        }

        public static void OnPlayerFlipped()
        {
            // The flip sound plays only in Game, but drivingSound is stopped in any state.
            if (StatesManager.currentState == StatesManager.State.Game)
            {
                AudioManager.Instance.PlaySound(SoundName.Flip);
            }
            if (AudioManager.Instance.IsPlayingSound(drivingSound))
                AudioManager.Instance.StopSound(drivingSound);
        }

        public static void OnPlayerPreFlipped()
        {
            
        }

        public static void OnPlayerFirstWheelLanded()
        {

        }

        public static void OnPlayerCoinCollected()
        {

        }

        public static void OnPlayerCollidedWithBox()
        {

        }

        public static void OnPlayerPerfectParticlesStart()
        {
            StopBoostTexture();
        }

        public static void OnPlayerPerfectParticlesEnd()
        {
            StopBoostTexture();
        }

        /// <summary>
        /// Cuts off a SpeedDown that is still playing and starts speedUpSound without checking
        /// whether it is already playing.
        /// </summary>
        public static void OnPlayerStartMove()
        {
            if (StatesManager.currentState == StatesManager.State.Game)
            {
                if (AudioManager.Instance.IsPlayingSound(SoundName.SpeedDown))
                    AudioManager.Instance.StopSound(SoundName.SpeedDown);
                AudioManager.Instance.PlaySound(speedUpSound);
            }
        }

        public static void OnPlayerStopMove()
        {
            PlayerStopMove();
        }

        /// <summary>
        /// Acts only in Game with the player below y 0.5. It stops both engine sounds and plays
        /// SpeedDown; in the air it returns and changes nothing.
        /// </summary>
        private static void PlayerStopMove()
        {
            if (StatesManager.currentState == StatesManager.State.Game)
            {
                if (PlayerManager.player.GetPositionY() >= 0.5f)
                    return;
                if (AudioManager.Instance.IsPlayingSound(speedUpSound))
                    AudioManager.Instance.StopSound(speedUpSound);
                if (AudioManager.Instance.IsPlayingSound(drivingSound))
                    AudioManager.Instance.StopSound(drivingSound);
                AudioManager.Instance.PlaySound(SoundName.SpeedDown);
            }
        }

        /// <summary>
        /// Starts drivingSound while speed is at least 0.3 and the player is below y 0.5, and only
        /// when it is not already playing. For example, speed 0.2 returns with nothing played.
        /// </summary>
        static void OnPlayerSpeedUp() 
        {
            if (StatesManager.currentState == StatesManager.State.Game)
            {
                if (PlayerManager.player.currentRegularSpeed < 0.3f)
                    return;
                if (PlayerManager.player.GetPositionY() >= 0.5f)
                    return;
                if (!AudioManager.Instance.IsPlayingSound(drivingSound))
                    AudioManager.Instance.PlaySound(drivingSound);
            }

        }
        private static void StartMoveTexture()
        {

        }

        private static void StartRollTexture()
        {

        }

        private static void StopBoostTexture()
        {

        }

        private static void StopMoveTexture()
        {

        }

        private static void StopRollTexture()
        {

        }


        private static void OnStoreBikeSold(int cellIndex)
        {

        }



        private static void OnStoreBikeBought(int cellIndex)
        {

        }

        private static void OnStoreBikeSocialUnlock(int cellIndex)
        {

        }

        private static void OnStoreCellViewSelected(int cellIndex)
        {

        }

        private static void OnStoreCellUnlocked(int cellIndex)
        {

        }

        private static void OnBikeUnlockAnimationStart()
        {

        }

        private static void OnBikeUnlockAnimationSkinShowed()
        {

        }

        private static void OnBikeUnlockAnimationBlackSkinChanged()
        {

        }

        private static void OnBikeUnlockAnimationEnd()
        {

        }
    }

}
