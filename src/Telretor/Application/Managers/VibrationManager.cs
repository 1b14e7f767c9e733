/*
 * Turns UI and gameplay events into haptic pulses through Vibration.Vibrate. Initialize attaches
 * the handlers, and nothing here detaches them, so a second call doubles every pulse. Counters,
 * pickups and the sensitivity slider give Light pulses. Buttons, store, settings, missions and the
 * unlock animation give Medium pulses, and a crash gives Heavy. Some handlers first check the
 * current state or game mode, and a few make no pulse at all.
 */
namespace Telretor.Application.Managers

{
    public static class VibrationManager
    {
        public static void Initialize()
        {
            Subscribe();
        }

        private static void Subscribe()
        {
            // Switching vibration on gives one Medium pulse; switching it off does nothing.
            Telretor.Events.VibrationEnabled += OnVibrationEnabled;
            Telretor.Events.VibrationDisabled += OnVibrationDisabled;

            Events.UpgradeButtonClicked += OnUpgradeButtonClicked;

            Events.StoreElementClicked += OnStoreElementClicked;
            Events.BuyBikeButtonClicked += OnBuyBikeButtonClicked;
            Events.SellBikeButtonClicked += OnSellBikeButtonClicked;

            Events.CoinToCounterFinish += OnCoinToCounterFinish;
            Events.GemsToCounterFinish += OnGemsToCounterFinish;

            Events.CoinCounterIncremented += OnCoinCounterIncremented;
            Events.GemCounterIncremented += OnGemCounterIncremented;

            Events.NotificationBounced += OnNotificationBounced;

            // The slider's pointer events go to the Min, Max and Medium handlers; only the centre
            // crossing depends on the current state.
            Events.SettingsSensitivityChanged += OnSettingsSensitivityChanged;
            Events.SensitivityPointerReachedMinimum += OnSettingsSensitivityMinRequest;
            Events.SensitivityPointerReachedMaximum += OnSettingsSensitivityMaxRequest;
            Events.SensitivityPointerCenterCrossed += OnSettingsSensitivityMediumRequest;

            Events.FinishNextButtonClicked += OnFinishNextButtonClicked;
            Events.FinishRestartButtonClicked += OnFinishRestartButtonClicked;

            Events.BikeUnlockAnimationSkinShowed += OnBikeUnlockAnimationSkinShowed;
            Events.BikeUnlockAnimationBlackSkinChanged += OnBikeUnlockAnimationBlackSkinChanged;
            Events.BikeUnlockAnimationEnd += OnBikeUnlockAnimationEnd;

            Events.MissionsState += OnMission;
            Events.MissionNextButtonClicked += OnMissionNextButtonClicked;

            Events.StoreState += OnStore;
            Events.StoreBackButtonClicked += OnStoreBackButtonClicked;

            Events.SettingsState += OnSettings;
            Events.HideSetting += OnHideSetting;

            Events.PlayerCoinCollected += OnPlayerCoinCollected;
            Events.PlayerGiftBoxCollected += OnPlayerGiftBoxCollected;

            Events.PlayerCrashed += OnPlayerCrashed;
            // Box collisions are subscribed, but their handler makes no pulse.
            Events.PlayerCollidedWithBox += OnPlayerCollidedWithBox;

            Events.BotCollidedWithPlayer += OnBotCollidedWithPlayer;

            Events.PlayerFirstWheelLanded += OnPlayerFirstWheelLanded;

            // Spine events come from the outer Telretor namespace and carry the event name.
            Telretor.Events.SpineEvent += OnSpineEvent;

            Events.StorePageScrolled += OnStorePageScrolled;

        }
        private static void OnVibrationEnabled()
        {
            Vibration.Vibrate(Vibration.Style.Medium);
        }
        private static void OnVibrationDisabled()
        {
        }
        private static void OnUpgradeButtonClicked()
        {
            Vibration.Vibrate(Vibration.Style.Medium);
        }
        private static void OnStoreElementClicked()
        {
            Vibration.Vibrate(Vibration.Style.Medium);
        }
        private static void OnBuyBikeButtonClicked()
        {
            Vibration.Vibrate(Vibration.Style.Medium);
        }
        private static void OnSellBikeButtonClicked()
        {
            Vibration.Vibrate(Vibration.Style.Medium);
        }
        private static void OnCoinToCounterFinish()
        {
            Vibration.Vibrate(Vibration.Style.Light);
        }
        private static void OnGemsToCounterFinish()
        {
            Vibration.Vibrate(Vibration.Style.Light);
        }
        private static void OnCoinCounterIncremented()
        {
            Vibration.Vibrate(Vibration.Style.Light);
        }
        private static void OnGemCounterIncremented()
        {
            Vibration.Vibrate(Vibration.Style.Light);
        }
        private static void OnNotificationBounced()
        {
            Vibration.Vibrate(Vibration.Style.Medium);
        }
        private static void OnStorePageScrolled()
        {
            Vibration.Vibrate(Vibration.Style.Medium);
        }

        private static void OnFinishNextButtonClicked()
        {
            Vibration.Vibrate(Vibration.Style.Medium);
        }
        private static void OnFinishRestartButtonClicked()
        {
            Vibration.Vibrate(Vibration.Style.Medium);
        }
        private static void OnLoseRestartButtonClicked()
        {
            Vibration.Vibrate(Vibration.Style.Medium);
        }

        private static void OnBikeUnlockAnimationSkinShowed()
        {
            Vibration.Vibrate(Vibration.Style.Medium);
        }
        private static void OnBikeUnlockAnimationBlackSkinChanged()
        {
            Vibration.Vibrate(Vibration.Style.Medium);

        }
        private static void OnBikeUnlockAnimationEnd()
        {
            Vibration.Vibrate(Vibration.Style.Medium);

        }
        private static void OnMission()
        {
            // Missions entered from the Menu pulse; arriving from any other state stays silent.
            if (StatesManager.previousState == StatesManager.State.Menu)
                Vibration.Vibrate(Vibration.Style.Medium);
        }
        private static void OnMissionNextButtonClicked()
        {
            Vibration.Vibrate(Vibration.Style.Medium);
        }
        private static void OnStore()
        {
            Vibration.Vibrate(Vibration.Style.Medium);
        }
        private static void OnStoreBackButtonClicked()
        {
            Vibration.Vibrate(Vibration.Style.Medium);
        }
        private static void OnSettings()
        {
            Vibration.Vibrate(Vibration.Style.Medium);
        }
        private static void OnHideSetting()
        {
            Vibration.Vibrate(Vibration.Style.Medium);
        }
        private static void OnPlayerCoinCollected()
        {
            // Coin pickups are silent when GameMode is 2 and give a Light pulse in every other
            // mode.
            if (SingletonBase<PlayerData>.Instance.GameMode == 2)
            {
                return;
            }

            Vibration.Vibrate(Vibration.Style.Light);
        }

        private static void OnPlayerGiftBoxCollected()
        {
            Vibration.Vibrate(Vibration.Style.Light);
        }

        private static void OnPlayerCrashed()
        {
            // The only Heavy pulse in this class.
            Vibration.Vibrate(Vibration.Style.Heavy);
        }
        private static void OnPlayerCollidedWithBox()
        {
        }
        /// <summary>
        /// Pulses Medium whether or not the crash flag is set.
        /// </summary>
        private static void OnBotCollidedWithPlayer(bool crash)
        {
            Vibration.Vibrate(Vibration.Style.Medium);

        }
        private static void OnSettingsSensitivityChanged()
        {
            Vibration.Vibrate(Vibration.Style.Light);
        }

        private static void OnSettingsSensitivityMinRequest()
        {
            Vibration.Vibrate(Vibration.Style.Light);
        }

        private static void OnSettingsSensitivityMaxRequest()
        {
            Vibration.Vibrate(Vibration.Style.Light);
        }

        private static void OnSettingsSensitivityMediumRequest()
        {
            // The centre crossing pulses only in Menu or GarageMenu; any other state leaves the
            // switch without a pulse.
            switch (StatesManager.currentState)
            {
                case StatesManager.State.Menu:
                case StatesManager.State.GarageMenu:
                    Vibration.Vibrate(Vibration.Style.Light);
                    break;
            }
        }

        private static void OnPlayerFirstWheelLanded()
        {
            // First-wheel landings pulse only during the Game state.
            if (StatesManager.currentState == StatesManager.State.Game)
            {
                Vibration.Vibrate(Vibration.Style.Medium);
            }
        }


        private static void OnSpineEvent(string name)
        {
            // Exact, case-sensitive match; every other Spine event name is ignored.
            if (name == "taptic")
            {
                Vibration.Vibrate(Vibration.Style.Medium);
            }
        }


    }
}
