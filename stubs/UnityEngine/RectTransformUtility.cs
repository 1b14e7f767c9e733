// Stand-in for the Unity engine: RectTransformUtility, between screen points and UI space.
namespace UnityEngine
{
    /// <summary>Screen-space-overlay model: screen point = world x, y + half the screen size; the camera is not used.</summary>
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
            new Vector2(worldPoint.x + Screen.width / 2f, worldPoint.y + Screen.height / 2f);

        /// <summary>The screen point in rect's local space (on the rect's plane).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            var world = new Vector3(screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f, rect.position.z);
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
