/*
 * Keeps whether the pointer is held: action becomes true on PointerDown and false on PointerUp,
 * for other code to poll.
 */
namespace Telretor.Application.Managers
{
    public static class ControlManager
    {
        public static bool action;

        public static void Initialize()
        {
            Subscribe();
        }

        private static void Subscribe()
        {
            Events.PointerDown += OnPointerDown;
            Events.PointerUp += OnPointerUp;
        }

        private static void OnPointerDown()
        {
            action = true;
        }

        private static void OnPointerUp()
        {
            action = false;
        }
    }
}
