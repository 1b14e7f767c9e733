// Stand-in for the Unity engine's UI: Image, a sprite on the screen. It keeps its state; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        private float fill = 1f;

        public Sprite sprite;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }

        /// <summary>A blank sprite has no pixel size of its own, so the rect keeps its size.</summary>
        public void SetNativeSize() { }
    }
}
