/*
 * Changes Shader.globalMaximumLOD on pause and resume. Unity skips SubShaders whose LOD is above
 * this cap.
 */
using Telretor.Entities;
using UnityEngine;
using Telretor.Shaders;

namespace Telretor.Managers
{
    public static class ShadersManager
    {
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

        /// <summary>
        /// While paused, the cap is 1000.
        /// </summary>
        private static void OnApplicationPaused(bool sound)
        {
            Shader.globalMaximumLOD = 1000;
        }

        /// <summary>
        /// On resume the cap is raised to 9001.
        /// </summary>
        private static void OnApplicationResumed()
        {
            Shader.globalMaximumLOD = 9001;
        }

        #endregion
    }
}
