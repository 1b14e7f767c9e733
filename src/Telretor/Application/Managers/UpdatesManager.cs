/*
 * Relays every outer Telretor.Events.ApplicationUpdated to the application-level Events.OnUpdate;
 * a second Initialize call relays each update twice.
 */
namespace Telretor.Application.Managers
{
    public static class UpdatesManager
    {
        public static void Initialize()
        {
            Subscribe();
        }

        private static void Subscribe()
        {
            Telretor.Events.ApplicationUpdated += OnApplicationUpdated;

        }

        private static void OnApplicationUpdated()
        {
            Events.OnUpdate();

        }

    }
}
