/*
 * Starts the application. On Awake a coroutine calls the static Initialize method of each type in
 * a fixed base list, then of each type a subclass returns from GetInitializers, and reports
 * loading progress after each one. When all have run, it subscribes this node and raises
 * ApplicationLoaded and then ApplicationStarted. The order of the list matters: PoolsManager
 * builds its pools from the prefab folder that PrefabsManager chooses during its own Initialize.
 * After startup, Unity's focus, pause and per-frame messages are passed on as application events.
 */
using System;
using System.Linq;
using Telretor.Entities;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Type = System.Type;

namespace Telretor.Managers
{
    public class ApplicationManager : Node
    {
        /// <summary>
        /// These flags are set by this node's handlers, which are attached only by the Subscribe
        /// call at the end of Initialize.
        /// </summary>
        public static bool isApplicationLoaded = false;
        public static bool isApplicationStarted = false;

        #region Private members

        protected List<Type> initializeElements = new List<Type>()
        {
            typeof(Platform.Settings),
            typeof(AudioManager),
            typeof(TimesManager),
            typeof(PrefabsManager),
            typeof(PoolsManager),
            typeof(TweensManager),
            typeof(ScenesManager),
            typeof(CameraManager),
            typeof(ShadersManager)
        };

        #endregion

        #region Loop methods

        protected virtual void Awake()
        {
            StartCoroutine(Initialize());
        }

        #endregion

        #region Subscribe methods

        public override void Subscribe()
        {
            base.Subscribe();

            Events.ApplicationLoaded += OnApplicationLoaded;
            Events.ApplicationStarted += OnApplicationStarted;
            Events.ApplicationFinished += OnApplicationFinished;
        }

        #endregion

        #region Events methods

        protected virtual void OnApplicationLoaded()
        {
            isApplicationLoaded = true;
        }

        protected virtual void OnApplicationStarted()
        {
            isApplicationStarted = true;
        }

        protected virtual void OnApplicationFinished()
        {
        }

        /// <summary>
        /// A loss of focus and a pause can both arrive for one interruption, so the paused and
        /// resumed handlers may each run more than once.
        /// </summary>
        protected virtual void OnApplicationFocus(bool focus)
        {
            if (focus)
            {
                Events.OnApplicationResumed();
            }
            else
            {
                Events.OnApplicationPaused(false);
            }
        }

        protected virtual void OnApplicationPause(bool state)
        {
            if (state)
            {
                Events.OnApplicationPaused(false);
            }
            else
            {
                Events.OnApplicationResumed();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Subclasses must override this. The base version throws, which stops Initialize after
        /// progress step 0 and before any type is initialized.
        /// </summary>
        protected virtual List<Type> GetInitializers()
        {
            throw new Exception("GetInitializers meethod should be overridden");
        }

        protected virtual bool IsUsingAsyncInitialization()
        {
            return false;
        }

        private IEnumerator Initialize()
        {
            Events.OnApplicationLoadedStep(0);

            initializeElements = initializeElements.Concat(GetInitializers()).ToList();

            var count = (float) initializeElements.Count;

            // The counter starts at 1, so each finished type reports its share of 100. With 10
            // types the steps are 10, 20, and so on up to 100.
            var counter = 1f;

            foreach (var element in initializeElements)
            {
                try
                {
                    // GetMethod returns null when the type has no public method named Initialize,
                    // so Invoke throws NullReferenceException, which is rethrown with the type's
                    // name.
                    element.GetMethod("Initialize").Invoke(null, null);
                }
                catch (NullReferenceException)
                {
                    throw new NullReferenceException("Static manager " + element + " does not has Initialize method");
                }

                Events.OnApplicationLoadedStep(counter++ / count * 100);

                // With no yield, the whole loop runs inside the StartCoroutine call in Awake. With
                // async initialization, three end-of-frame waits let frames render between types.
                if (IsUsingAsyncInitialization())
                {
                    yield return new WaitForEndOfFrame();
                    yield return new WaitForEndOfFrame();
                    yield return new WaitForEndOfFrame();
                }
            }

            Subscribe();

            Events.OnApplicationLoaded();
            Events.OnApplicationStarted();
        }

        protected virtual void Update()
        {
            Events.OnApplicationUpdated();
        }

        #endregion
    }
}
