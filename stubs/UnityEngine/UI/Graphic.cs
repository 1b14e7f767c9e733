// Stand-in for the Unity engine's UI: Graphic, the base of what the UI shows (images, texts).
// It keeps its state; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }
}
