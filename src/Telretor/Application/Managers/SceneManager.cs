/*
 * Once the application starts, raises the lock-control request and instantiates the ground prefab
 * from "Public/Ground". Initialize must run first so the handler is subscribed.
 */
using Telretor.Application.Entities;

namespace Telretor.Application.Managers
{
    public static class SceneManager
    {

        //Methods
        public static void Initialize()
        {
            Subscribe();
        }

        private static void Subscribe()
        {
            Telretor.Events.ApplicationStarted += OnApplicationStarted;
        }

        private static void OnApplicationStarted()
        {
            Events.OnLockControlRequest();
            Telretor.Managers.PrefabsManager.Instantiate<Ground>("Public/Ground");
        }
    }
}
