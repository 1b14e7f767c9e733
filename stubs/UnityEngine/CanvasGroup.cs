// Stand-in for the Unity engine: CanvasGroup, the alpha of a UI subtree. It keeps its state.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
