/*
 * Stops game time while the application is paused and restarts it on resume.
 */
using UnityEngine;

namespace Telretor.Managers
{
    public static class TimesManager
    {
        /// <summary>
        /// Records the time scale seen at the last pause.
        /// </summary>
        private static float previousTimeScale;

        #region Methods

        public static void Initialize()
        {
            Subscribe();
        }

        #endregion
        
        #region Subscribe methods

        private static void Subscribe()
        {
            Events.ApplicationPaused += OnApplicationPaused;
            Events.ApplicationResumed += OnApplicationResumed;
        }

        #endregion

        #region Events methods

        private static void OnApplicationPaused(bool audio)
        {
            previousTimeScale = Time.timeScale;
            // At 0, time-scaled updates and physics stop.
            Time.timeScale = 0;
        }

        private static void OnApplicationResumed()
        {
            // Resume always sets 1, whatever scale was recorded at the pause.
            Time.timeScale = 1;
        }

        #endregion
    }
}
