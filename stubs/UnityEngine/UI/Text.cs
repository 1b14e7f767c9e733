// Stand-in for the Unity engine's UI: Text, a label. It keeps its text; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
    }
}
