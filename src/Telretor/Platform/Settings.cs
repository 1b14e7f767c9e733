using System.Collections.Generic;
using UnityEngine;
#if UNITY_EDITOR
#endif

namespace Telretor.Platform
{
    public static class Settings
    {
        #region Private members

        private static Dictionary<string, ScriptableObject> settingsByFilename;

        public static bool hideElementsInHierarchy = false;
        public static bool hideElementsInGroups = false;

        #endregion

        #region Methods

        public static void Initialize()
        {
            settingsByFilename = new Dictionary<string, ScriptableObject>();

            ScriptableObject[] settings = Resources.LoadAll<ScriptableObject>("Settings");

            foreach (ScriptableObject setting in settings)
            {
                settingsByFilename.Add(setting.name, setting);
            }

            Input.multiTouchEnabled = false;
            UnityEngine.Application.targetFrameRate = 60;

            Subscribe();
        }

        private static void Subscribe()
        {
            Events.ApplicationStarted += OnApplicationStarted;
        }

        private static void OnApplicationStarted()
        {
        }

        public static Dictionary<string, ScriptableObject> GetSettings()
        {
            return settingsByFilename;
        }

        public static string GetApplicationBundle()
        {
            return UnityEngine.Application.identifier;
        }

        #endregion
    }
}
