/*
 * Holds the shared camera, which ScenesManager assigns after load. Its Initialize does nothing.
 */
using Telretor.Entities;

namespace Telretor.Managers
{
    public static class CameraManager
    {
        public static Camera camera;

        #region Methods

        public static void Initialize()
        {
        }

        #endregion
    }
}
