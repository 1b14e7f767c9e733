// Stand-in for the Unity engine's UI: GraphicRaycaster, which lets a canvas receive pointer events.
namespace UnityEngine.UI
{
    public class GraphicRaycaster : MonoBehaviour { }
}
