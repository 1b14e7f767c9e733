using UnityEngine.EventSystems;

namespace Telretor.Entities
{
    /// <summary>
    /// A touch surface: the event system's pointer down, up and drag reach OnPointerDown,
    /// OnPointerUp and OnPointerMove.
    /// </summary>
    public class Button : Node, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        protected virtual void OnPointerDown()
        {
        }

        protected virtual void OnPointerUp()
        {
        }

        protected virtual void OnPointerMove()
        {
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            OnPointerDown();
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            OnPointerUp();
        }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            OnPointerMove();
        }
    }
}
