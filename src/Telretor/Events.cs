/*
 * Acts as a process-wide event bus: each static event has a matching On... method that raises it
 * only if something is subscribed, so senders and listeners never reference each other. A few
 * instance methods take pipe-separated text messages, split them, and route the leading tag to the
 * static raisers, which turns string messages into typed events. Handlers live in static
 * delegates, so they stay registered until their owner removes them or Clear wipes every list at
 * once. The nested Event and EventParameter types hold a named parameter list with lookup and
 * update by name.
 */
using Telretor.Platform;
using System;
using UnityEngine;

namespace Telretor
{
    /// <summary>
    /// Only the string-parsing methods are instance members; every event and raiser is static and
    /// works without any Events instance.
    /// </summary>
    public class Events : Entities.Node
    {
        /// <summary>
        /// Static events keep their subscribers until the subscriber removes itself or Clear runs,
        /// so an object that subscribes must unsubscribe when it goes away or its handler keeps
        /// being called.
        /// </summary>
        public static event Action ApplicationLoaded;
        public static event Action ApplicationStarted;
        public static event Action ApplicationFinished;
        public static event Action ApplicationResumed;
        public static event Action ApplicationUpdated;
        /// <summary>
        /// The bool is passed through unchanged from OnApplicationPaused; the bus gives it no
        /// meaning of its own.
        /// </summary>
        public static event Action<bool> ApplicationPaused;
        /// <summary>
        /// Carries the float given to OnApplicationLoadedStep as is; no range is checked here.
        /// </summary>
        public static event Action<float> ApplicationLoadedStep;

        public static event Action ButtonDown;
        public static event Action ButtonUp;
        public static event Action ButtonClicked;

        /// <summary>
        /// Handlers get a ScriptableObject and a Type from the caller; nothing here checks that the
        /// object is of that type.
        /// </summary>
        public static event Action<ScriptableObject, Type> FirebaseResetRequest;
        public static event Action<ScriptableObject, Type> FirebaseUpdateRequest;

        public static event Action GyroscopeEnabled;
        public static event Action GyroscopeDisabled;

        public static event Action InternetEnabled;
        public static event Action InternetDisabled;

        /// <summary>
        /// The Action payload is handed to handlers untouched; the bus never invokes it itself, so
        /// whether it runs depends entirely on the subscribers.
        /// </summary>
        public static event Action<Action> LoadingShowed;
        public static event Action<Action> LoadingHidden;

        public static event Action TwitterOpened;
        public static event Action InstagramOpened;
        public static event Action FacebookOpened;
        public static event Action YoutubeOpened;
        public static event Action ReviewOpened;

        public static event Action MusicEnabled;
        public static event Action MusicDisabled;
        public static event Action MusicPaused;
        public static event Action MusicResumed;
        public static event Action MusicStopped;

        /// <summary>
        /// Carries the int given to OnPipelineChanged without validation.
        /// </summary>
        public static event Action<int> PipelineChanged;

        /// <summary>
        /// Both popup events carry the name string passed to their raiser.
        /// </summary>
        public static event Action<string> PopupShowed;
        public static event Action<string> PopupHidden;

        public static event Action PresentBecameAvailable;
        public static event Action PresentReceived;

        public static event Action PrivacyAccepted;
        public static event Action PrivacyRejected;

        /// <summary>
        /// The bool is the second field of a "Showed|..." message parsed by OnPromotion, or the
        /// value passed to OnPromotionShowed directly.
        /// </summary>
        public static event Action<bool> PromotionShowed;
        public static event Action PromotionHidden;
        public static event Action PromotionFailed;

        public static event Action PurchaseSucceed;
        public static event Action PurchaseFailed;
        public static event Action PurchaseCancelled;
        /// <summary>
        /// Arguments are product id, title and price; when raised through OnPurchase the id has the
        /// application bundle prefix removed.
        /// </summary>
        public static event Action<string, string, string> PurchaseAvailable;

        /// <summary>
        /// The string is the restored product id, with the bundle prefix removed when it arrives
        /// through OnRestore.
        /// </summary>
        public static event Action<string> RestoreSucceed;
        public static event Action RestoreFailed;

        public static event Action RewardStateWaiting;
        public static event Action RewardStateAvailable;
        public static event Action RewardStateChanged;

        /// <summary>
        /// Screen events carry the name string passed to OnScreenShowed or OnScreenHidden.
        /// </summary>
        public static event Action<string> ScreenShowed;
        public static event Action<string> ScreenHidden;

        public static event Action ServicesConnected;
        public static event Action ServicesDisconnected;

        public static event Action ShareSucceed;
        public static event Action ShareFailed;

        public static event Action SoundEnabled;
        public static event Action SoundDisabled;

        /// <summary>
        /// Carries whatever name string OnSpineEvent receives.
        /// </summary>
        public static event Action<string> SpineEvent;

        public static event Action VibrationEnabled;
        public static event Action VibrationDisabled;


        #region Application
        /// <summary>
        /// Each raiser uses ?.Invoke, so raising with no subscribers does nothing; handlers run
        /// synchronously on the caller's thread in subscription order, and an exception from one
        /// stops the rest and propagates to the caller.
        /// </summary>
        public static void OnApplicationLoaded()
        {
            ApplicationLoaded?.Invoke();
        }

        public static void OnApplicationStarted()
        {
            ApplicationStarted?.Invoke();
        }

        public static void OnApplicationFinished()
        {
            ApplicationFinished?.Invoke();
        }

        public static void OnApplicationResumed()
        {
            ApplicationResumed?.Invoke();
        }

        public static void OnApplicationUpdated()
        {
            ApplicationUpdated?.Invoke();
        }

        /// <summary>
        /// The bool is forwarded unchanged; Pool subscribes to this event and receives it as its
        /// own argument.
        /// </summary>
        public static void OnApplicationPaused(bool sound)
        {
            ApplicationPaused?.Invoke(sound);
        }

        public static void OnApplicationLoadedStep(float step)
        {
            ApplicationLoadedStep?.Invoke(step);
        }
        #endregion Application

        #region Button
        public static void OnButtonDown()
        {
            ButtonDown?.Invoke();
        }

        public static void OnButtonUp()
        {
            ButtonUp?.Invoke();
        }

        public static void OnButtonClicked()
        {
            ButtonClicked?.Invoke();
        }
        #endregion Button

        #region Firebase
        public static void OnFirebaseResetRequest(ScriptableObject value, Type type)
        {
            FirebaseResetRequest?.Invoke(value, type);
        }

        public static void OnFirebaseUpdateRequest(ScriptableObject value, Type type)
        {
            FirebaseUpdateRequest?.Invoke(value, type);
        }
        #endregion Firebase

        #region Gyroscope
        public static void OnGyroscopeEnabled()
        {
            GyroscopeEnabled?.Invoke();
        }

        public static void OnGyroscopeDisabled()
        {
            GyroscopeDisabled?.Invoke();
        }
        #endregion Gyroscope

        #region Internet
        public static void OnInternetEnabled()
        {
            InternetEnabled?.Invoke();
        }

        public static void OnInternetDisabled()
        {
            InternetDisabled?.Invoke();
        }
        #endregion Internet

        #region Loading
        /// <summary>
        /// The same Action reaches every LoadingShowed handler, so if several handlers invoke it,
        /// it runs several times.
        /// </summary>
        public static void OnLoadingShowed(Action action)
        {
            LoadingShowed?.Invoke(action);
        }

        public static void OnLoadingHidden(Action action)
        {
            LoadingHidden?.Invoke(action);
        }
        #endregion Loading

        #region Telretor
        public static void OnTwitterOpened()
        {
            TwitterOpened?.Invoke();
        }

        public static void OnInstagramOpened()
        {
            InstagramOpened?.Invoke();
        }

        public static void OnFacebookOpened()
        {
            FacebookOpened?.Invoke();
        }

        public static void OnYoutubeOpened()
        {
            YoutubeOpened?.Invoke();
        }

        public static void OnReviewOpened()
        {
            ReviewOpened?.Invoke();
        }
        #endregion Telretor

        #region Music
        public static void OnMusicEnabled()
        {
            MusicEnabled?.Invoke();
        }

        public static void OnMusicDisabled()
        {
            MusicDisabled?.Invoke();
        }

        public static void OnMusicPaused()
        {
            MusicPaused?.Invoke();
        }

        public static void OnMusicResumed()
        {
            MusicResumed?.Invoke();
        }

        public static void OnMusicStopped()
        {
            MusicStopped?.Invoke();
        }
        #endregion Music

        #region Pipeline
        public static void OnPipelineChanged(int pipeline)
        {
            PipelineChanged?.Invoke(pipeline);
        }
        #endregion Pipeline

        #region Popup
        public static void OnPopupShowed(string name)
        {
            PopupShowed?.Invoke(name);
        }

        public static void OnPopupHidden(string name)
        {
            PopupHidden?.Invoke(name);
        }
        #endregion Popup

        #region Present
        public static void OnPresentBecameAvailable()
        {
            PresentBecameAvailable?.Invoke();
        }

        public static void OnPresentReceived()
        {
            PresentReceived?.Invoke();
        }
        #endregion Present

        #region Privacy
        public static void OnPrivacyAccepted()
        {
            PrivacyAccepted?.Invoke();
        }

        public static void OnPrivacyRejected()
        {
            PrivacyRejected?.Invoke();
        }

        /// <summary>
        /// Uses only the text before the first '|': "Accepted" raises PrivacyAccepted and
        /// "Rejected" raises PrivacyRejected. Any other tag, including an empty string, is ignored.
        /// A null message throws NullReferenceException at Split.
        /// </summary>
        public void OnPrivacy(string parameters)
        {
            var parts = parameters.Split('|');

            switch (parts[0])
            {
                case "Accepted":
                    OnPrivacyAccepted();
                    break;

                case "Rejected":
                    OnPrivacyRejected();
                    break;
            }
        }
        #endregion Privacy

        #region Promotion
        public static void OnPromotionShowed(bool audio)
        {
            PromotionShowed?.Invoke(audio);
        }

        public static void OnPromotionHidden()
        {
            PromotionHidden?.Invoke();
        }

        public static void OnPromotionFailed()
        {
            PromotionFailed?.Invoke();
        }

        /// <summary>
        /// Format is tag|arg: "Showed|true" raises PromotionShowed(true), while "Hidden" and
        /// "Failed" take no argument. For "Showed", a missing second field throws
        /// IndexOutOfRangeException and text other than true or false (in any letter case) makes
        /// bool.Parse throw FormatException.
        /// </summary>
        public void OnPromotion(string parameters)
        {
            var parts = parameters.Split('|');

            switch (parts[0])
            {
                case "Showed":
                    OnPromotionShowed(bool.Parse(parts[1]));
                    break;

                case "Hidden":
                    OnPromotionHidden();
                    break;

                case "Failed":
                    OnPromotionFailed();
                    break;
            }
        }
        #endregion Promotion

        #region Purchase
        public static void OnPurchaseSucceed()
        {
            PurchaseSucceed?.Invoke();
        }

        public static void OnPurchaseFailed()
        {
            PurchaseFailed?.Invoke();
        }

        public static void OnPurchaseCancelled()
        {
            PurchaseCancelled?.Invoke();
        }

        public static void OnPurchaseAvailable(string id, string title, string price)
        {
            PurchaseAvailable?.Invoke(id, title, price);
        }

        public static void OnRestoreSucceed(string id)
        {
            RestoreSucceed?.Invoke(id);
        }

        public static void OnRestoreFailed()
        {
            RestoreFailed?.Invoke();
        }

        /// <summary>
        /// Expects "Succeed", "Failed", "Cancelled" or "Available|id|title|price"; unknown tags are
        /// dropped silently, with no event raised.
        /// </summary>
        public void OnPurchase(string parameters)
        {
            var parts = parameters.Split('|');

            switch (parts[0])
            {
                case "Succeed":
                    OnPurchaseSucceed();
                    break;

                case "Failed":
                    OnPurchaseFailed();
                    break;

                case "Cancelled":
                    OnPurchaseCancelled();
                    break;

                case "Available":
                    // Removes every occurrence of the bundle id followed by a dot from the product
                    // id, so with bundle "app.game" the id "app.game.gems" becomes "gems". Fewer
                    // than four fields throws IndexOutOfRangeException, and because the whole
                    // message is split on '|', a '|' inside the title or price shifts the later
                    // fields.
                    OnPurchaseAvailable(parts[1].Replace(Platform.Settings.GetApplicationBundle() + ".", ""), parts[2], parts[3]);
                    break;
            }
        }

        /// <summary>
        /// Handles "Succeed|id" and "Failed"; the id goes through the same bundle-prefix removal as
        /// in OnPurchase before RestoreSucceed fires.
        /// </summary>
        public void OnRestore(string parameters)
        {
            var parts = parameters.Split('|');

            switch (parts[0])
            {
                case "Succeed":
                    OnRestoreSucceed(parts[1].Replace(Platform.Settings.GetApplicationBundle() + ".", ""));
                    break;

                case "Failed":
                    OnRestoreFailed();
                    break;
            }
        }
        #endregion Purchase

        #region Reward
        public static void OnRewardStateWaiting()
        {
            RewardStateWaiting?.Invoke();
        }

        public static void OnRewardStateAvailable()
        {
            RewardStateAvailable?.Invoke();
        }

        public static void OnRewardStateChanged()
        {
            RewardStateChanged?.Invoke();
        }
        #endregion Reward

        #region Screen
        public static void OnScreenShowed(string name)
        {
            ScreenShowed?.Invoke(name);
        }

        public static void OnScreenHidden(string name)
        {
            ScreenHidden?.Invoke(name);
        }
        #endregion Screen

        #region Services
        public static void OnServicesConnected()
        {
            ServicesConnected?.Invoke();
        }

        public static void OnServicesDisconnected()
        {
            ServicesDisconnected?.Invoke();
        }
        #endregion Services

        #region Share
        /// <summary>
        /// Private, so ShareSucceed and ShareFailed can be raised only through OnShare, unlike the
        /// other groups, which expose public raisers.
        /// </summary>
        static void OnShareSucceed()
        {
            ShareSucceed?.Invoke();
        }

        static void OnShareFailed()
        {
            ShareFailed?.Invoke();
        }

        /// <summary>
        /// Unlike the other parsers, this compares the whole string without splitting, so
        /// "Succeed|x" matches nothing and is ignored.
        /// </summary>
        public void OnShare(string parameter)
        {
            switch (parameter)
            {
                case "Succeed":
                    OnShareSucceed();
                    break;

                case "Failed":
                    OnShareFailed();
                    break;
            }
        }
        #endregion Share

        #region Sound
        public static void OnSoundEnabled()
        {
            SoundEnabled?.Invoke();
        }

        public static void OnSoundDisabled()
        {
            SoundDisabled?.Invoke();
        }
        #endregion Sound

        #region Spine
        public static void OnSpineEvent(string name)
        {
            SpineEvent?.Invoke(name);
        }
        #endregion Spine

        #region Vibration
        public static void OnVibrationEnabled()
        {
            VibrationEnabled?.Invoke();
        }

        public static void OnVibrationDisabled()
        {
            VibrationDisabled?.Invoke();
        }
        #endregion Vibration


        /// <summary>
        /// Removes every subscriber of every event declared above in one step. Former subscribers
        /// are not notified, so they must subscribe again before they can expect further callbacks.
        /// </summary>
        public static void Clear()
        {
            #region Application
            ApplicationLoaded = null;
            ApplicationStarted = null;
            ApplicationFinished = null;
            ApplicationResumed = null;
            ApplicationUpdated = null;
            ApplicationPaused = null;
            ApplicationLoadedStep = null;
            #endregion Application

            #region Button
            ButtonDown = null;
            ButtonUp = null;
            ButtonClicked = null;
            #endregion Button

            #region Firebase
            FirebaseResetRequest = null;
            FirebaseUpdateRequest = null;
            #endregion Firebase

            #region Gyroscope
            GyroscopeEnabled = null;
            GyroscopeDisabled = null;
            #endregion Gyroscope

            #region Internet
            InternetEnabled = null;
            InternetDisabled = null;
            #endregion Internet

            #region Loading
            LoadingShowed = null;
            LoadingHidden = null;
            #endregion Loading

            #region Telretor
            TwitterOpened = null;
            InstagramOpened = null;
            FacebookOpened = null;
            YoutubeOpened = null;
            ReviewOpened = null;
            #endregion Telretor

            #region Music
            MusicEnabled = null;
            MusicDisabled = null;
            MusicPaused = null;
            MusicResumed = null;
            MusicStopped = null;
            #endregion Music

            #region Pipeline
            PipelineChanged = null;
            #endregion Pipeline

            #region Popup
            PopupShowed = null;
            PopupHidden = null;
            #endregion Popup

            #region Present
            PresentBecameAvailable = null;
            PresentReceived = null;
            #endregion Present

            #region Privacy
            PrivacyAccepted = null;
            PrivacyRejected = null;
            #endregion Privacy

            #region Promotion
            PromotionShowed = null;
            PromotionHidden = null;
            PromotionFailed = null;
            #endregion Promotion

            #region Purchase
            PurchaseSucceed = null;
            PurchaseFailed = null;
            PurchaseCancelled = null;
            PurchaseAvailable = null;

            RestoreSucceed = null;
            RestoreFailed = null;
            #endregion Purchase

            #region Reward
            RewardStateWaiting = null;
            RewardStateAvailable = null;
            RewardStateChanged = null;
            #endregion Reward

            #region Services
            ServicesConnected = null;
            ServicesDisconnected = null;
            #endregion Services

            #region Screen
            ScreenShowed = null;
            ScreenHidden = null;
            #endregion Screen

            #region Share
            ShareSucceed = null;
            ShareFailed = null;
            #endregion Share

            #region Sound
            SoundEnabled = null;
            SoundDisabled = null;
            #endregion Sound

            #region Spine
            SpineEvent = null;
            #endregion Spine

            #region Vibration
            VibrationEnabled = null;
            VibrationDisabled = null;
            #endregion Vibration
        }


        #region EventParameter

        /// <summary>
        /// Plain data holder with a name, a description and an untyped value; callers must cast
        /// value back to the type they stored.
        /// </summary>
        [Serializable]
        public class EventParameter
        {
            public string name;
            public string description;
            public object value;
        }

        /// <summary>
        /// Lookup by parameter name is a linear scan over the array using exact, case-sensitive
        /// string equality.
        /// </summary>
        [Serializable]
        public class Event
        {
            public string id;
            public string name;
            public string description;
            public EventParameter[] parameters;

            /// <summary>
            /// Returns the value of the first parameter whose name matches, so any later duplicates
            /// are never read. No match throws KeyNotFoundException with the name wrapped in
            /// &lt;b&gt; tags, and a null parameters array throws NullReferenceException.
            /// </summary>
            public object GetParameter(string name)
            {
                foreach (EventParameter parameter in parameters)
                {
                    if (parameter.name == name)
                        return parameter.value;
                }

                throw new System.Collections.Generic.KeyNotFoundException("Event with name <b>" + name + "</b> did not found");
            }

            /// <summary>
            /// Overwrites only the first parameter with the given name and then returns. It never
            /// adds a parameter, so setting a name that is absent throws KeyNotFoundException, as
            /// GetParameter does.
            /// </summary>
            public void SetParameter(string name, object value)
            {
                foreach (EventParameter parameter in parameters)
                {
                    if (parameter.name == name)
                    {
                        parameter.value = value;

                        return;
                    }
                }

                throw new System.Collections.Generic.KeyNotFoundException("Event with name <b>" + name + "</b> did not found");
            }
        }

        #endregion EventParameter
    }
}
