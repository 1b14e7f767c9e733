// Stand-in for the Unity engine's event system: PointerEventData, what a pointer event carries.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        /// <summary>The pointer's screen point in pixels.</summary>
        public Vector2 position { get; set; }
    }
}
