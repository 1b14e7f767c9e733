/*
 * Hooks audio handlers to the start, pause and resume events when Initialize runs. Every handler
 * is currently empty, so the class only registers them.
 */
using UnityEngine;

namespace Telretor.Managers
{
    public static class AudioManager
    {
        #region Methods

        public static void Initialize()
        {
            Subscribe();
        }

        #endregion

        #region Subscribe methods

        /// <summary>
        /// Each call adds another set of handlers, so Initialize should run once.
        /// </summary>
        static void Subscribe()
        {
            Events.ApplicationStarted += OnApplicationStarted;
            Events.ApplicationPaused += OnApplicationPaused;
            Events.ApplicationResumed += OnApplicationResumed;
        }

        #endregion

        #region Events methods

        private static void OnApplicationStarted()
        {
        }

        static void OnApplicationResumed()
        {
        }

        static void OnApplicationPaused(bool audio)
        {
        }

        #endregion
    }
}
