// Stand-in for TextMesh Pro: TMP_Text, a text the UI shows. It keeps its state; nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
        public float fontSize = 36f;
        public float characterSpacing;
        public float wordSpacing;

        public void SetText(string sourceText) { text = sourceText; }
    }
}
