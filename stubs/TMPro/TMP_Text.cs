// Stand-in for TextMesh Pro: TMP_Text, a text the UI shows. It keeps its state; nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text;
    }
}
