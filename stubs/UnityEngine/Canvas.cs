// Stand-in for the Unity engine: Canvas, the root of a UI tree. It keeps its camera; nothing is drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}
