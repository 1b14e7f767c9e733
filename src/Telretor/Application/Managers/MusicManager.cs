/*
 * Routes music events: MusicEnabled leads to PlayMainMusic and the store state leads to
 * PlayStoreMusic. State changes are subscribed to as well.
 */
namespace Telretor.Application.Managers
{
    using Telretor.Managers;

    public static class MusicManager
    {
        static string musicChangeTweenName = "musicChange";

        public static void Initialize()
        {
            Subscribe();
        }

        /// <summary>
        /// Mixes the framework-level Telretor.Events for MusicEnabled with the application-level
        /// Events for the store state and state changes.
        /// </summary>
        private static void Subscribe()
        {
            Telretor.Events.MusicEnabled += OnMusicEnabled;
            Events.StoreState += OnStoreState;
            Events.StateChanged += OnStateChaged;
        }

        private static void Unsubscribe()
        {
            
        }

        private static void OnMusicEnabled()
        {
            PlayMainMusic();
        }

        private static void OnStoreState()
        {
            PlayStoreMusic();
        }

        private static void OnStateChaged()
        {
            
        }

        private static void PlayMainMusic()
        {
           
        }

        private static void PlayStoreMusic()
        {
           
        }
    }
}
