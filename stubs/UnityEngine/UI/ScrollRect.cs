// Stand-in for the Unity engine's UI: ScrollRect, a view its content slides in. A drag moves the
// content along x by the pointer's movement, kept within the content's ends.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private Vector2 lastPoint;

        public RectTransform content;

        /// <summary>0 at the content's left end, 1 at its right end: content x = -position × (content width - view width).</summary>
        public float horizontalNormalizedPosition
        {
            get { return content == null || Room() <= 0f ? 0f : -content.anchoredPosition.x / Room(); }
            set { if (content != null) MoveTo(-value * Mathf.Max(Room(), 0f)); }
        }

        private float Room() => content.sizeDelta.x - ((RectTransform)transform).sizeDelta.x;

        private void MoveTo(float x) => content.anchoredPosition = new Vector2(x, content.anchoredPosition.y);

        public void OnBeginDrag(PointerEventData eventData) { lastPoint = eventData.position; }

        public void OnDrag(PointerEventData eventData)
        {
            if (content == null) return;
            MoveTo(Mathf.Clamp(content.anchoredPosition.x + eventData.position.x - lastPoint.x, -Mathf.Max(Room(), 0f), 0f));
            lastPoint = eventData.position;
        }

        public void OnEndDrag(PointerEventData eventData) => OnDrag(eventData);
    }
}
