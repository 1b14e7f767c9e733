// Stand-in for the Unity engine: Camera. It keeps its settings; nothing is rendered.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float farClipPlane = 1000f;
    }
}
