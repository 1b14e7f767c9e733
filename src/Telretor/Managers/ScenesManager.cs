/*
 * Creates the main camera from the Public prefab folder once the application has loaded, and
 * stores it in CameraManager.
 */
using Telretor.Entities;

namespace Telretor.Managers
{
    public static class ScenesManager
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
            Events.ApplicationLoaded += OnApplicationLoaded;
        }

        #endregion

        #region Events methods

        private static void OnApplicationLoaded()
        {
            // Resolves to "Prefabs/Public/camera.main". The instance is tracked, and may be
            // hidden, like any other PrefabsManager instance.
            CameraManager.camera = PrefabsManager.Instantiate<Camera>("Public/camera.main");
        }

        #endregion
    }
}
