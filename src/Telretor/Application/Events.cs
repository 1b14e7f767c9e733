/*
 * Acts as a central static event hub. Each event has a static On method that raises it, so any
 * code can publish a signal and any object can subscribe with += without either side holding a
 * reference to the other. Raising is synchronous: an On call runs every current handler in
 * subscription order before it returns. ClearEvent removes all subscriptions of the events it
 * lists in one call. Names that also exist on Telretor.Events are redeclared with new.
 */
using System;
using Telretor.Application.Entities;
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application
{
    /// <summary>
    /// Deriving from Telretor.Events makes that class's static members that are not redeclared here
    /// reachable through this class as well. For a redeclared name, whether a publisher and a
    /// subscriber meet depends on which class each of them names.
    /// </summary>
    public class Events : Telretor.Events
    {
        /// <summary>
        /// The same pattern repeats throughout: outside code can only add or remove handlers, and
        /// raising goes through the matching public On method. A field-like event can only be
        /// invoked or assigned inside the class that declares it.
        /// </summary>
        public static event Action AdSquareHideRequest;
        public static void OnAdSquareHideRequest()
        {
            // The null-conditional call makes a raise with no subscribers do nothing. If a handler
            // throws, the exception reaches the caller of the On method, and handlers later in the
            // list are skipped for that raise. A handler added twice runs twice.
            AdSquareHideRequest?.Invoke();
        }

        //Bots
        public static event Action StartBotsSpawned;
        /// <summary>
        /// This event carries no data, so handlers learn only that the signal happened.
        /// </summary>
        public static void OnStartBotsSpawned()
        {
            StartBotsSpawned?.Invoke();
        }

        //Bots
        public static event Action<Bot> BotSpawnedAhead;
        /// <summary>
        /// The Bot is passed on without a null check, so every handler receives exactly the
        /// instance the caller supplied, null included.
        /// </summary>
        public static void OnBotSpawnedAhead(Bot bot)
        {
            BotSpawnedAhead?.Invoke(bot);
        }

        // Bots
        public static event Action<Bot> BotSpawnedBehind;
        /// <summary>
        /// Spawns ahead and spawns behind are separate events, so a handler that listens to one is
        /// never told about the other.
        /// </summary>
        public static void OnBotSpawnedBehind(Bot bot)
        {
            BotSpawnedBehind?.Invoke(bot);
        }

        // Bots
        public static event Action<Bot> BotDestroyedBehind;
        /// <summary>
        /// Nothing here links a destroy to an earlier spawn. Raising this for a bot that was never
        /// announced still reaches every handler.
        /// </summary>
        public static void OnBotDestroyedBehind(Bot bot)
        {
            BotDestroyedBehind?.Invoke(bot);
        }

        /// <summary>
        /// Carries no data. Nothing here ties a revive animation to any crash or level event.
        /// </summary>
        public static event Action AnimateRevive;
        public static void OnAnimateRevive()
        {
            AnimateRevive?.Invoke();
        }

        /// <summary>
        /// Carries no data. The On method only raises the event and changes no camera state itself.
        /// </summary>
        public static event Action CameraResetRequest;
        public static void OnCameraResetRequest()
        {
            CameraResetRequest?.Invoke();
        }

        //PlayerController
        public static event Action CharacterFinished;
        /// <summary>
        /// CharacterFinished and PlayerFinished further down are separate events, and raising one
        /// never raises the other.
        /// </summary>
        public static void OnCharacterFinished()
        {
            CharacterFinished?.Invoke();
        }

        /// <summary>
        /// PointerDown and PointerUp are independent events. Nothing here keeps them paired, so a
        /// handler can receive a down with no later up.
        /// </summary>
        public static event Action PointerDown;
        public static void OnPointerDown()
        {
            PointerDown?.Invoke();
        }

        public static event Action PointerUp;
        public static void OnPointerUp()
        {
            PointerUp?.Invoke();
        }

        public static event Action<Vector2> PointerMove;
        /// <summary>
        /// The delta is forwarded exactly as given. This method applies no scaling, clamping or
        /// sensitivity to it.
        /// </summary>
        public static void OnPointerMove(Vector2 delta)
        {
            PointerMove?.Invoke(delta);
        }

        //GameCounters
        public static event Action ScoreChanged;
        /// <summary>
        /// Unlike CoinsChanged and GemsChanged below, ScoreChanged carries no value, so its
        /// handlers get no new score from the event itself.
        /// </summary>
        public static void OnScoreChanged()
        {
            ScoreChanged?.Invoke();
        }

        public static event Action<int> CoinsChanged;
        /// <summary>
        /// The int is passed on with no range or change check. Raising with a negative value, or
        /// with the same value twice, still reaches every handler.
        /// </summary>
        public static void OnCoinsChanged(int value)
        {
            CoinsChanged?.Invoke(value);
        }

        public static event Action<int> GemsChanged;
        /// <summary>
        /// Same contract as CoinsChanged: the value is forwarded unchecked.
        /// </summary>
        public static void OnGemsChanged(int value)
        {
            GemsChanged?.Invoke(value);
        }

        /// <summary>
        /// Coin particles can be requested in two forms: this one with a Vector2 start position,
        /// and the one below with a Node. They are separate events, so a handler must subscribe to
        /// each form it serves.
        /// </summary>
        public static event Action<Vector2> CoinsParticleRequest;

        public static void OnCoinsParticleRequest(Vector2 startPos)
        {
            CoinsParticleRequest?.Invoke(startPos);
        }
        /// <summary>
        /// Node is forwarded without a null check, just like the Vector2 form's position.
        /// </summary>
        public static event Action<Node> CoinsParticleNodeRequest;

        public static void OnCoinsParticleNodeRequest(Node startNode)
        {
            CoinsParticleNodeRequest?.Invoke(startNode);
        }

        /// <summary>
        /// CoinToCounterStart and CoinToCounterFinish are paired only by name. Nothing here checks
        /// that a finish follows a start, and the gem pair below works the same way.
        /// </summary>
        public static event Action CoinToCounterStart;

        public static void OnCoinToCounterStart()
        {
            CoinToCounterStart?.Invoke();
        }

        /// <summary>
        /// A finish can be raised on its own, or more than once, and still reaches every handler
        /// each time.
        /// </summary>
        public static event Action CoinToCounterFinish;

        public static void OnCoinToCounterFinish()
        {
            CoinToCounterFinish?.Invoke();
        }

        public static event Action<Vector2> GemsParticleRequest;

        public static void OnGemsParticleRequest(Vector2 startPos)
        {
            GemsParticleRequest?.Invoke(startPos);
        }
        public static event Action<Node> GemsParticleNodeRequest;

        public static void OnGemsParticleNodeRequest(Node startNode)
        {
            GemsParticleNodeRequest?.Invoke(startNode);
        }

        public static event Action GemsToCounterStart;

        public static void OnGemsToCounterStart()
        {
            GemsToCounterStart?.Invoke();
        }

        public static event Action GemsToCounterFinish;

        public static void OnGemsToCounterFinish()
        {
            GemsToCounterFinish?.Invoke();
        }

        /// <summary>
        /// Like most events here, GiftReceived, GameShowed and GameHidden carry no data.
        /// </summary>
        public static event Action GiftReceived;
        public static void OnGiftReceived()
        {
            GiftReceived?.Invoke();
        }

        /// <summary>
        /// GameShowed and GameHidden are separate events. Nothing here records whether the game is
        /// currently shown.
        /// </summary>
        public static event Action GameShowed;
        public static void OnGameShowed()
        {
            GameShowed?.Invoke();
        }

        public static event Action GameHidden;
        public static void OnGameHidden()
        {
            GameHidden?.Invoke();
        }

        //LevelManager
        public static event Action GenerationGenerateRequest;
        /// <summary>
        /// The three generation requests are independent. This class imposes no order among
        /// generate, update and clear, so any ordering comes from the callers.
        /// </summary>
        public static void OnGenerationGenerateRequest()
        {
            GenerationGenerateRequest?.Invoke();
        }

        public static event Action GenerationUpdateRequest;
        public static void OnGenerationUpdateRequest()
        {
            GenerationUpdateRequest?.Invoke();
        }

        public static event Action GenerationClearRequest;
        public static void OnGenerationClearRequest()
        {
            GenerationClearRequest?.Invoke();
        }

        // Gift Box
        public static event Action GiftBoxFirstFall;
        /// <summary>
        /// The gift box stages are separate events and no stage is tracked here. For example, a
        /// land raised before any jump is not rejected.
        /// </summary>
        public static void OnGiftBoxFirstFall()
        {
            GiftBoxFirstFall?.Invoke();
        }

        public static event Action GiftBoxJump;
        public static void OnGiftBoxJump()
        {
            GiftBoxJump?.Invoke();
        }

        public static event Action GiftBoxLand;
        public static void OnGiftBoxLand()
        {
            GiftBoxLand?.Invoke();
        }

        public static event Action GiftBoxOpenStart;
        public static void OnGiftBoxOpenStart()
        {
            GiftBoxOpenStart?.Invoke();
        }

        public static event Action GiftBoxOpenFinish;
        public static void OnGiftBoxOpenFinish()
        {
            GiftBoxOpenFinish?.Invoke();
        }

        //LevelManager
        public static event Action LevelStarted;
        /// <summary>
        /// LevelStarted fires only through this method. Restarting through OnLevelRestarted does
        /// not raise it.
        /// </summary>
        public static void OnLevelStarted()
        {
            LevelStarted?.Invoke();
        }

        public static event Action LevelFinished;
        /// <summary>
        /// OnLevelFinished raises only LevelFinished. LevelSucceed and LevelFailed have their own
        /// On methods and must be raised separately when a caller wants them.
        /// </summary>
        public static void OnLevelFinished()
        {
            LevelFinished?.Invoke();
        }

        public static event Action LevelSucceed;
        public static void OnLevelSucceed()
        {
            LevelSucceed?.Invoke();
        }

        public static event Action LevelFailed;
        /// <summary>
        /// Raising LevelFailed does not raise LevelFinished. A handler that needs every end of a
        /// level has to subscribe to each event involved.
        /// </summary>
        public static void OnLevelFailed()
        {
            LevelFailed?.Invoke();
        }

        public static event Action LevelRestarted;
        /// <summary>
        /// LevelRestarted is separate from Reset and LevelStarted, and raising it runs neither of
        /// them.
        /// </summary>
        public static void OnLevelRestarted()
        {
            LevelRestarted?.Invoke();
        }

        //Mission
        public static event Action MissionsReset;
        /// <summary>
        /// MissionsReset and MissionsShown carry no data and are independent of MissionComplete
        /// further down.
        /// </summary>
        public static void OnMissionsReset()
        {
            MissionsReset?.Invoke();
        }

        public static event Action MissionsShown;
        public static void OnMissionsShown()
        {
            MissionsShown?.Invoke();
        }

        //Player
        public static event Action PlayerFallStarted;
        /// <summary>
        /// The player events carry no data, except PlayerLanded below.
        /// </summary>
        public static void OnPlayerFallStarted()
        {
            PlayerFallStarted?.Invoke();
        }

        /// <summary>
        /// Raising PlayerCrashed does not raise LevelFailed or any state event. Any such chain is
        /// up to the handlers.
        /// </summary>
        public static event Action PlayerCrashed;
        public static void OnPlayerCrashed()
        {
            PlayerCrashed?.Invoke();
        }

        public static event Action PlayerFinished;
        public static void OnPlayerFinished()
        {
            PlayerFinished?.Invoke();
        }

        public static event Action PlayerBoosted;
        public static void OnPlayerBoosted()
        {
            PlayerBoosted?.Invoke();
        }

        public static event Action PlayerFlipped;
        public static void OnPlayerFlipped()
        {
            PlayerFlipped?.Invoke();
        }

        /// <summary>
        /// PlayerPreFlipped and PlayerFlipped are separate events. Nothing here makes one follow
        /// the other.
        /// </summary>
        public static event Action PlayerPreFlipped;
        public static void OnPlayerPreFlipped()
        {
            PlayerPreFlipped?.Invoke();
        }

        /// <summary>
        /// PlayerFirstWheelLanded is independent of PlayerLanded, and raising it passes no landing
        /// details.
        /// </summary>
        public static event Action PlayerFirstWheelLanded;

        public static void OnPlayerFirstWheelLanded()
        {
            PlayerFirstWheelLanded?.Invoke();
        }

        //Coin
        public static event Action PlayerCoinCollected;

        /// <summary>
        /// PlayerCoinCollected carries no amount. Changes to the coin count travel separately
        /// through CoinsChanged.
        /// </summary>
        public static void OnPlayerCoinCollected()
        {
            PlayerCoinCollected?.Invoke();
        }

        //GiftBox
        public static event Action PlayerGiftBoxCollected;
        public static void OnPlayerGiftBoxCollected()
        {
            PlayerGiftBoxCollected?.Invoke();
        }

        /// <summary>
        /// Handlers take a bool and an int in this order.
        /// </summary>
        public static event Action<bool, int> PlayerLanded;
        /// <summary>
        /// Both arguments reach the handlers unchecked: flips may be zero or negative. For example,
        /// OnPlayerLanded(true, 2) invokes each handler with (true, 2).
        /// </summary>
        public static void OnPlayerLanded(bool perfect, int flips)
        {
            PlayerLanded?.Invoke(perfect, flips);
        }

        /// <summary>
        /// Start/stop move and slow down/speed up form pairs only by name. Nothing here tracks the
        /// current movement state or rejects repeated calls.
        /// </summary>
        public static event Action PlayerStartMove;
        public static void OnPlayerStartMove()
        {
            PlayerStartMove?.Invoke();
        }
        public static event Action PlayerStopMove;
        public static void OnPlayerStopMove()
        {
            PlayerStopMove?.Invoke();
        }

        public static event Action PlayerSlowDown;
        public static void OnPlayerSlowDown()
        {
            PlayerSlowDown?.Invoke();
        }

        public static event Action PlayerSpeedUp;
        public static void OnPlayerSpeedUp()
        {
            PlayerSpeedUp?.Invoke();
        }

        /// <summary>
        /// Handlers take a single bool named crash.
        /// </summary>
        public static event Action<bool> BotCollidedWithPlayer;
        /// <summary>
        /// One event covers both outcomes of a bot collision. A raise with false reaches the same
        /// subscribers as one with true, so handlers have to branch on the flag.
        /// </summary>
        public static void OnBotCollidedWithPlayer(bool crash)
        {
            BotCollidedWithPlayer?.Invoke(crash);
        }

        //GiftBox
        public static event Action PlayerCollidedWithBox;
        /// <summary>
        /// PlayerCollidedWithBox and PlayerGiftBoxCollected are separate events, and raising one
        /// does not raise the other.
        /// </summary>
        public static void OnPlayerCollidedWithBox()
        {
            PlayerCollidedWithBox?.Invoke();
        }

        //PlayerController
        public static event Action PlayerPerfectParticlesStart;

        /// <summary>
        /// The perfect particle start and end events are not paired by any check. An end raised
        /// without a start still reaches every handler.
        /// </summary>
        public static void OnPlayerPerfectParticlesStart()
        {
            PlayerPerfectParticlesStart?.Invoke();
        }

        public static event Action PlayerPerfectParticlesEnd;

        public static void OnPlayerPerfectParticlesEnd()
        {
            PlayerPerfectParticlesEnd?.Invoke();
        }

        /// <summary>
        /// Carries no data. The On method only raises the event.
        /// </summary>
        public static event Action RateUsPopupShowRequest;
        public static void OnRateUsPopupShowRequest()
        {
            RateUsPopupShowRequest?.Invoke();
        }

        //Settings
        public static event Action SettingsChanged;
        /// <summary>
        /// ApplicationSettings.OnValidate raises this event. So in the editor its handlers can run
        /// when that asset loads or is edited, not only during play.
        /// </summary>
        public static void OnSettingsChanged()
        {
            SettingsChanged?.Invoke();
        }

        public static event Action HideSetting;
        public static void OnHideSetting()
        {
            HideSetting?.Invoke();
        }

        /// <summary>
        /// SettingsSensitivityChanged carries no value, while SensitivityScrollbarValueChanged
        /// further down carries a float. They are separate events.
        /// </summary>
        public static event Action SettingsSensitivityChanged;
        public static void OnSettingsSensitivityChanged()
        {
            SettingsSensitivityChanged?.Invoke();
        }

        /// <summary>
        /// The minimum, maximum and center-crossed signals fire only when a caller invokes their On
        /// methods. Nothing here watches a value to detect those thresholds.
        /// </summary>
        public static event Action SensitivityPointerReachedMinimum;
        public static void OnSensitivityPointerReachedMinimum()
        {
            SensitivityPointerReachedMinimum?.Invoke();
        }

        public static event Action SensitivityPointerReachedMaximum;
        public static void OnSensitivityPointerReachedMaximum()
        {
            SensitivityPointerReachedMaximum?.Invoke();
        }

        public static event Action SensitivityPointerCenterCrossed;
        public static void OnSensitivityPointerCenterCrossed()
        {
            SensitivityPointerCenterCrossed?.Invoke();
        }

        /// <summary>
        /// Carries no data. The On method only raises the event.
        /// </summary>
        public static event Action WhiteSplashRequest;
        public static void OnWhiteSplashRequest()
        {
            WhiteSplashRequest?.Invoke();
        }

        /// <summary>
        /// Members marked new hide same-named members of Telretor.Events and are separate events. A
        /// handler added through the base class is not called by the On methods here, and the
        /// reverse is true as well.
        /// </summary>
        public new static event Action Reset;
        /// <summary>
        /// LateReset has no raiser of its own and is raised only inside OnReset.
        /// </summary>
        public new static event Action LateReset;
        public new static void OnReset()
        {
            // All Reset handlers finish before any LateReset handler starts, so LateReset handlers
            // can rely on whatever the Reset handlers set up.
            Reset?.Invoke();
            // If a Reset handler throws, this line is not reached and LateReset is skipped for
            // that call.
            LateReset?.Invoke();
        }

        /// <summary>
        /// OnPause raises Pause and OnResume raises Resume. Each is a separate event.
        /// </summary>
        public new static event Action Pause;
        public new static event Action Resume;

        public new static void OnPause()
        {
            Pause?.Invoke();
            // PauseState has no On method of its own, so its handlers run only through OnPause,
            // after every Pause handler. OnResume raises no second event.
            PauseState?.Invoke();
        }

        /// <summary>
        /// This Update is a static event, not a Unity message.
        /// </summary>
        public new static event Action Update;
        /// <summary>
        /// Handlers run once per OnUpdate call, at whatever rate callers choose to make that call.
        /// </summary>
        public new static void OnUpdate()
        {
            Update?.Invoke();
        }

        /// <summary>
        /// Only Resume is raised here. No state event accompanies it, unlike OnPause.
        /// </summary>
        public new static void OnResume()
        {
            Resume?.Invoke();
        }

        //GameManager
        public new static event Action MenuState;
        public new static event Action GameState;
        public new static event Action BotGameState;
        public new static event Action FinishState;
        public new static event Action LoseState;
        public new static event Action CompleteState;
        public new static event Action SettingsState;
        public new static event Action PauseState;
        public new static event Action StoreState;
        public new static event Action MissionsState;
        public new static event Action GiftState;
        public new static event Action MenuTutorialState;
        public new static event Action ExchangeState;
        public new static event Action PrepareState;

        /// <summary>
        /// StateChanged carries no state, so handlers learn only that some change happened.
        /// </summary>
        public new static event Action StateChanged;

        /// <summary>
        /// Each of OnMenu through OnGift raises exactly one state event. None of them raises
        /// StateChanged, so a caller that wants both must also call OnStateChanged.
        /// </summary>
        public new static void OnMenu()
        {
            MenuState?.Invoke();
        }
        public new static void OnGame()
        {
            GameState?.Invoke();
        }
        public new static void OnBotGame()
        {
            BotGameState?.Invoke();
        }
        public new static void OnFinish()
        {
            FinishState?.Invoke();
        }
        public new static void OnLose()
        {
            LoseState?.Invoke();
        }
        public new static void OnComplete()
        {
            CompleteState?.Invoke();
        }
        public new static void OnSettings()
        {
            SettingsState?.Invoke();
        }
        public new static void OnStore()
        {
            StoreState?.Invoke();
        }
        public new static void OnMissions()
        {
            MissionsState?.Invoke();
        }
        public new static void OnGift()
        {
            GiftState?.Invoke();
        }

        /// <summary>
        /// These three methods are not marked new. They are the only raisers of MenuTutorialState,
        /// ExchangeState and PrepareState.
        /// </summary>
        public static void OnMenuTutorialState()
        {
            MenuTutorialState?.Invoke();
        }

        public static void OnExchangeState()
        {
            ExchangeState?.Invoke();
        }

        public static void OnPrepareState()
        {
            PrepareState?.Invoke();
        }

        /// <summary>
        /// Calling this raises StateChanged alone and no specific state event.
        /// </summary>
        public new static void OnStateChanged()
        {
            StateChanged?.Invoke();
        }

        //Store
        public static event Action<int> StoreBikeForGameSelected;
        /// <summary>
        /// The store events pass a cell index with no bounds check, so handlers receive whatever
        /// int the caller gives, including negative or out-of-range values.
        /// </summary>
        public static void OnStoreBikeForGameSelected(int cellIndex)
        {
            StoreBikeForGameSelected?.Invoke(cellIndex);
        }

        /// <summary>
        /// Sold and Bought below are separate events. Raising one leaves the other's handlers
        /// untouched.
        /// </summary>
        public static event Action<int> StoreBikeSold;
        public static void OnStoreBikeSold(int cellIndex)
        {
            StoreBikeSold?.Invoke(cellIndex);
        }

        public static event Action<int> StoreBikeBought;
        public static void OnStoreBikeBought(int cellIndex)
        {
            StoreBikeBought?.Invoke(cellIndex);
        }

        public static event Action<int> StoreBikeSocialUnlock;
        public static void OnStoreBikeSocialUnlock(int cellIndex)
        {
            StoreBikeSocialUnlock?.Invoke(cellIndex);
        }

        public static event Action<int> StoreBikePresetAdded;
        public static void OnStoreBikePresetAdded(int cellIndex)
        {
            StoreBikePresetAdded?.Invoke(cellIndex);
        }

        /// <summary>
        /// StoreCellViewSelected and StoreBikeForGameSelected are distinct events, even though both
        /// carry a cell index.
        /// </summary>
        public static event Action<int> StoreCellViewSelected;
        public static void OnStoreCellViewSelected(int cellIndex)
        {
            StoreCellViewSelected?.Invoke(cellIndex);
        }

        /// <summary>
        /// Nothing here updates cell info itself. The index is simply forwarded to the handlers.
        /// </summary>
        public static event Action<int> StoreCellInfoUpdateRequest;
        public static void OnStoreCellInfoUpdateRequest(int cellIndex)
        {
            StoreCellInfoUpdateRequest?.Invoke(cellIndex);
        }

        public static event Action<int> StoreCellUnlocked;
        public static void OnStoreCellUnlocked(int cellIndex)
        {
            StoreCellUnlocked?.Invoke(cellIndex);
        }

        /// <summary>
        /// Handlers take the Transform passed to OnStoreShowed.
        /// </summary>
        public static event Action<Transform> StoreShowed;
        /// <summary>
        /// Transform is a reference type, so every handler gets the same camera Transform, and a
        /// handler that moves it moves it for all of them.
        /// </summary>
        public static void OnStoreShowed(Transform cameraTransform)
        {
            StoreShowed?.Invoke(cameraTransform);
        }

        /// <summary>
        /// The misspelling StoreUpdateReqest appears in both the event and its raiser, so
        /// subscribers must use the name exactly as written.
        /// </summary>
        public static event Action StoreUpdateReqest;
        public static void OnStoreUpdateReqest()
        {
            StoreUpdateReqest?.Invoke();
        }

        public static event Action StoreBackButtonClicked;
        public static void OnStoreBackButtonClicked()
        {
            StoreBackButtonClicked?.Invoke();
        }

        /// <summary>
        /// The five bike unlock animation events are raised by separate calls. Nothing here
        /// enforces their order, or ensures an end follows a start.
        /// </summary>
        public static event Action BikeUnlockAnimationStart;
        public static void OnBikeUnlockAnimationStart()
        {
            BikeUnlockAnimationStart?.Invoke();
        }
        public static event Action BikeUnlockAnimationSkinShowed;
        public static void OnBikeUnlockAnimationSkinShowed()
        {
            BikeUnlockAnimationSkinShowed?.Invoke();
        }

        public static event Action BikeUnlockAnimationBlackSkinChanged;
        public static void OnBikeUnlockAnimationBlackSkinChanged()
        {
            BikeUnlockAnimationBlackSkinChanged?.Invoke();
        }
        public static event Action BikeUnlockAnimationSkinLanded;
        public static void OnBikeUnlockAnimationSkinLanded()
        {
            BikeUnlockAnimationSkinLanded?.Invoke();
        }
        /// <summary>
        /// Raising the end event does not check that the earlier animation events were raised.
        /// </summary>
        public static event Action BikeUnlockAnimationEnd;
        public static void OnBikeUnlockAnimationEnd()
        {
            BikeUnlockAnimationEnd?.Invoke();
        }

        //Tutorial
        public static event Action TutorialFinishRequest;
        /// <summary>
        /// Show and hide requests for each hint are separate events. Nothing tracks whether a hint
        /// is currently shown, so a hide with no earlier show still reaches handlers.
        /// </summary>
        public static event Action TutorialReleaseHintShowRequest;
        public static event Action TutorialReleaseHintHideRequest;
        public static event Action TutorialFlipHintShowRequest;
        public static event Action TutorialFlipHintHideRequest;
        public static event Action TutorialDragHintShowRequest;
        public static event Action TutorialDragHintHideRequest;
        public static void OnTutorialDragHintShowRequest()
        {
            TutorialDragHintShowRequest?.Invoke();
        }
        public static void OnTutorialDragHintHideRequest()
        {
            TutorialDragHintHideRequest?.Invoke();
        }
        public static void OnTutorialReleaseHintShowRequest()
        {
            TutorialReleaseHintShowRequest?.Invoke();
        }
        public static void OnTutorialReleaseHintHideRequest()
        {
            TutorialReleaseHintHideRequest?.Invoke();
        }
        public static void OnTutorialFlipHintShowRequest()
        {
            TutorialFlipHintShowRequest?.Invoke();
        }
        public static void OnTutorialFlipHintHideRequest()
        {
            TutorialFlipHintHideRequest?.Invoke();
        }

        /// <summary>
        /// TutorialFinishRequest raises no hint hide requests. Any hints still shown are left to
        /// the handlers.
        /// </summary>
        public static void OnTutorialFinishRequest()
        {
            TutorialFinishRequest?.Invoke();
        }

        /// <summary>
        /// Handlers take a float, forwarded unchanged.
        /// </summary>
        public static event Action<float> MissionProgressbarStarted;
        /// <summary>
        /// The value is not clamped, so a value outside any expected range reaches handlers as
        /// given.
        /// </summary>
        public static void OnMissionProgressbarStarted(float value)
        {
            MissionProgressbarStarted?.Invoke(value);
        }

        /// <summary>
        /// This event is raised by OnMissionCompleteRequest, whose name differs from the event's.
        /// </summary>
        public static event Action MissionComplete;

        /// <summary>
        /// Despite ending in Request, this raises MissionComplete, so subscribers listen on
        /// MissionComplete.
        /// </summary>
        public static void OnMissionCompleteRequest()
        {
            MissionComplete?.Invoke();
        }
        /// <summary>
        /// This float is forwarded as is, without rounding or clamping.
        /// </summary>
        public static event Action<float> SensitivityScrollbarValueChanged;
        public static void OnSensitivityScrollbarValueChanged(float value)
        {
            SensitivityScrollbarValueChanged?.Invoke(value);
        }

        /// <summary>
        /// The default button down/up pair carries no button reference, so handlers cannot tell
        /// which button fired.
        /// </summary>
        public static event Action DefaultButtonPointerDown;
        public static event Action DefaultButtonPointerUp;

        public static void OnDefaultButtonPointerDown()
        {
            DefaultButtonPointerDown?.Invoke();
        }
        public static void OnDefaultButtonPointerUp()
        {
            DefaultButtonPointerUp?.Invoke();
        }

        /// <summary>
        /// The toggle events carry no toggle reference or value, so handlers cannot tell from the
        /// event which toggle changed.
        /// </summary>
        public static event Action ToggleSwitchedOn;
        public static void OnToggleSwitchedOn()
        {
            ToggleSwitchedOn?.Invoke();
        }
        public static event Action ToggleSwitchedOff;
        public static void OnToggleSwitchedOff()
        {
            ToggleSwitchedOff?.Invoke();
        }

        /// <summary>
        /// UpgradeBought and UpgradeButtonClicked further down are separate events. A click does
        /// not raise a purchase.
        /// </summary>
        public static event Action UpgradeBought;
        public static void OnUpgradeBought()
        {
            UpgradeBought?.Invoke();
        }

        /// <summary>
        /// Lock and unlock requests are not counted here. Two locks followed by one unlock simply
        /// raise three separate events, and any nesting is up to the handlers.
        /// </summary>
        public static event Action LockControlRequest;
        public static void OnLockControlRequest()
        {
            LockControlRequest?.Invoke();
        }

        public static event Action UnlockControlRequest;
        public static void OnUnlockControlRequest()
        {
            UnlockControlRequest?.Invoke();
        }

        /// <summary>
        /// FinishRestartButtonClicked, PauseRestartButtonClicked and RestartButtonClicked are three
        /// separate events, and raising one does not raise the others.
        /// </summary>
        public static event Action FinishRestartButtonClicked;
        public static void OnFinishRestartButtonClicked()
        {
            FinishRestartButtonClicked?.Invoke();
        }

        public static event Action PauseRestartButtonClicked;
        public static void OnPauseRestartButtonClicked()
        {
            PauseRestartButtonClicked?.Invoke();
        }

        public static event Action FinishNextButtonClicked;
        public static void OnFinishNextButtonClicked()
        {
            FinishNextButtonClicked?.Invoke();
        }

        /// <summary>
        /// Three separate denial events exist, one general and one per currency.
        /// </summary>
        public static event Action DeniedCoinsPurchase;
        public static event Action DeniedGemsPurchase;
        public static event Action DeniedPurchase;

        /// <summary>
        /// Neither currency-specific raiser also raises DeniedPurchase, so a handler that wants
        /// every denial must subscribe to all three.
        /// </summary>
        public static void OnDeniedCoinsPurchase()
        {
            DeniedCoinsPurchase?.Invoke();
        }

        public static void OnDeniedGemsPurchase()
        {
            DeniedGemsPurchase?.Invoke();
        }

        /// <summary>
        /// OnDeniedPurchase raises DeniedPurchase only and none of the currency-specific events.
        /// </summary>
        public static void OnDeniedPurchase()
        {
            DeniedPurchase?.Invoke();
        }

        public static event Action MissionNextButtonClicked;
        public static void OnMissionNextButtonClicked()
        {
            MissionNextButtonClicked?.Invoke();
        }

        public static event Action UpgradeButtonClicked;
        public static void OnUpgradeButtonClicked()
        {
            UpgradeButtonClicked?.Invoke();
        }

        public static event Action StoreElementClicked;
        public static void OnStoreElementClicked()
        {
            StoreElementClicked?.Invoke();
        }

        public static event Action BuyBikeButtonClicked;
        public static void OnBuyBikeButtonClicked()
        {
            BuyBikeButtonClicked?.Invoke();
        }

        public static event Action SellBikeButtonClicked;
        public static void OnSellBikeButtonClicked()
        {
            SellBikeButtonClicked?.Invoke();
        }

        public static event Action RestartButtonClicked;
        public static void OnRestartButtonClicked()
        {
            RestartButtonClicked?.Invoke();
        }

        public static event Action CoinCounterIncremented;
        public static void OnCoinCounterIncremented()
        {
            CoinCounterIncremented?.Invoke();
        }

        public static event Action GemCounterIncremented;
        public static void OnGemCounterIncremented()
        {
            GemCounterIncremented?.Invoke();
        }

        public static event Action NotificationBounced;
        public static void OnNotificationBounced()
        {
            NotificationBounced?.Invoke();
        }

        /// <summary>
        /// Carries no page index, so handlers get no scroll position from the event.
        /// </summary>
        public static event Action StorePageScrolled;
        public static void OnStorePageScrolled()
        {
            StorePageScrolled?.Invoke();
        }

        /// <summary>
        /// Handlers take a single int, passed through as neededCoins.
        /// </summary>
        public static event Action<int> ExchangeScreenRequest;

        /// <summary>
        /// neededCoins is forwarded unchecked, so zero or a negative amount still raises the event.
        /// </summary>
        public static void OnExchangeScreenRequest(int neededCoins)
        {
            ExchangeScreenRequest?.Invoke(neededCoins);
        }

        /// <summary>
        /// Show and hide are separate events, and nothing here records whether the gift currency is
        /// shown.
        /// </summary>
        public static event Action GiftCurrencyShowRequest;

        public static void OnGiftCurrencyShowRequest()
        {
            GiftCurrencyShowRequest?.Invoke();
        }

        public static event Action GiftCurrencyHideRequest;

        public static void OnGiftCurrencyHideRequest()
        {
            GiftCurrencyHideRequest?.Invoke();
        }

        /// <summary>
        /// Sets each listed event to null, dropping all of its subscribers at once. Static events
        /// outlive scenes, so handlers belonging to destroyed objects stay referenced and keep
        /// being called until they are removed. Only events assigned here are cleared, so a newly
        /// added event has to be listed here too. The assignments target this class's events, which
        /// leaves same-named events of Telretor.Events untouched.
        /// </summary>
        public static void ClearEvent()
        {
            // Each handler that is subscribed now is dropped and must subscribe again to keep
            // receiving the event. The order of these assignments does not matter, because each
            // one touches only its own event.
            AdSquareHideRequest = null;
            //start
            StartBotsSpawned = null;
            // Clearing from inside a handler does not stop a raise already in progress, because
            // Invoke runs on the delegate that was read before the assignment. Only later raises
            // see null.
            BotSpawnedAhead = null;
            BotSpawnedBehind = null;
            BotDestroyedBehind = null;
            AnimateRevive = null;
            CameraResetRequest = null;
            //controller
            CharacterFinished = null;
            PointerDown = null;
            PointerUp = null;
            PointerMove = null;
            //game counter
            ScoreChanged = null;
            CoinsChanged = null;
            GemsChanged = null;
            CoinsParticleRequest = null;
            CoinsParticleNodeRequest = null;
            CoinToCounterStart = null;
            CoinToCounterFinish = null;
            GemsParticleRequest = null;
            GemsParticleNodeRequest = null;
            GemsToCounterStart = null;
            GemsToCounterFinish = null;
            GiftReceived = null;
            GameShowed = null;
            GameHidden = null;
            //Generation
            GenerationGenerateRequest = null;
            GenerationUpdateRequest = null;
            GenerationClearRequest = null;
            //giftBox
            GiftBoxFirstFall = null;
            GiftBoxJump = null;
            GiftBoxLand = null;
            GiftBoxOpenStart = null;
            GiftBoxOpenFinish = null;
            //level manager
            LevelStarted = null;
            LevelFinished = null;
            LevelSucceed = null;
            LevelFailed = null;
            LevelRestarted = null;
            //mission
            MissionsReset = null;
            MissionsShown = null;
            //player
            PlayerFallStarted = null;
            PlayerCrashed = null;
            PlayerFinished = null;
            PlayerBoosted = null;
            //coin
            PlayerCoinCollected = null;
            //gift box
            PlayerGiftBoxCollected = null;

            PlayerFlipped = null;
            PlayerPreFlipped = null;
            PlayerFirstWheelLanded = null;
            PlayerLanded = null;

            PlayerStartMove = null;
            PlayerStopMove = null;
            PlayerSlowDown = null;
            PlayerSpeedUp = null;

            BotCollidedWithPlayer = null;
            PlayerCollidedWithBox = null;


            // player controller
            PlayerPerfectParticlesStart = null;
            PlayerPerfectParticlesEnd = null;

            RateUsPopupShowRequest = null;

            // settings
            SettingsChanged = null;
            HideSetting = null;
            SettingsSensitivityChanged = null;
            SensitivityPointerReachedMinimum = null;
            SensitivityPointerReachedMaximum = null;
            SensitivityPointerCenterCrossed = null;

            WhiteSplashRequest = null;

            // main
            Reset = null;
            // Reset, LateReset, Pause, Resume and Update lose their handlers too, so after this
            // call OnReset, OnPause, OnResume and OnUpdate do nothing until handlers are added
            // again.
            LateReset = null;
            Pause = null;
            Resume = null;
            Update = null;
            //game manager
            MenuState = null;
            // The state events are cleared here as well, including PauseState, which OnPause
            // raises.
            GameState = null;
            BotGameState = null;
            FinishState = null;
            LoseState = null;
            CompleteState = null;
            SettingsState = null;
            PauseState = null;
            StoreState = null;
            MissionsState = null;
            GiftState = null;
            MenuTutorialState = null;
            ExchangeState = null;
            PrepareState = null;

            StateChanged = null;
            //store
            StoreBikeForGameSelected = null;
            // Cell-index handlers are dropped in the same way as the others.
            StoreBikeSold = null;
            StoreBikeBought = null;
            StoreBikeSocialUnlock = null;
            StoreBikePresetAdded = null;
            StoreCellViewSelected = null;
            StoreCellInfoUpdateRequest = null;
            StoreCellUnlocked = null;
            StoreShowed = null;
            StoreUpdateReqest = null;
            StoreBackButtonClicked = null;

            BikeUnlockAnimationStart = null;
            BikeUnlockAnimationSkinShowed = null;
            BikeUnlockAnimationBlackSkinChanged = null;
            BikeUnlockAnimationSkinLanded = null;
            BikeUnlockAnimationEnd = null;
            //tutorial
            TutorialFinishRequest = null;
            // The tutorial hint events are cleared together with their finish request.
            TutorialReleaseHintShowRequest = null;
            TutorialReleaseHintHideRequest = null;
            TutorialFlipHintShowRequest = null;
            TutorialFlipHintHideRequest = null;
            TutorialDragHintShowRequest = null;
            TutorialDragHintHideRequest = null;
            MissionProgressbarStarted = null;
            MissionComplete = null;
            SensitivityScrollbarValueChanged = null;
            DefaultButtonPointerDown = null;
            DefaultButtonPointerUp = null;
            ToggleSwitchedOn = null;
            ToggleSwitchedOff = null;
            UpgradeBought = null;
            LockControlRequest = null;
            UnlockControlRequest = null;
            FinishRestartButtonClicked = null;
            PauseRestartButtonClicked = null;
            FinishNextButtonClicked = null;
            DeniedCoinsPurchase = null;
            DeniedGemsPurchase = null;
            DeniedPurchase = null;
            MissionNextButtonClicked = null;
            UpgradeButtonClicked = null;
            StoreElementClicked = null;
            BuyBikeButtonClicked = null;
            SellBikeButtonClicked = null;
            RestartButtonClicked = null;
            CoinCounterIncremented = null;
            GemCounterIncremented = null;
            NotificationBounced = null;
            StorePageScrolled = null;
            ExchangeScreenRequest = null;
            GiftCurrencyShowRequest = null;
            GiftCurrencyHideRequest = null;
            // These two are declared after this method. C# resolves members regardless of where
            // they are declared, so their position in the file has no effect.
            FlipUpgradeRequest = null;
            CoinUpgradeRequest = null;
        }

        /// <summary>
        /// Handlers take a float, passed through as flipBoost.
        /// </summary>
        public static event Action<float> FlipUpgradeRequest;

        /// <summary>
        /// flipBoost is forwarded unchanged, with no check for zero or sign.
        /// </summary>
        public static void OnFlipUpgradeRequest(float flipBoost)
        {
            FlipUpgradeRequest?.Invoke(flipBoost);
        }

        public static event Action<float> CoinUpgradeRequest;

        /// <summary>
        /// coinBoost follows the same contract as flipBoost: forwarded as given.
        /// </summary>
        public static void OnCoinUpgradeRequest(float coinBoost)
        {
            CoinUpgradeRequest?.Invoke(coinBoost);
        }
    }
}
