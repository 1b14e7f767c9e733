/*
 * When a drag on the car list ends, the selection panel snaps the list to the nearest car.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class CarScrollRect : MonoBehaviour, IEndDragHandler
{
    public void OnEndDrag(PointerEventData data)
    {
        //调用滑动结束的回调
        CarSelectPanel.Instance.CarScrollRectDragEnd();
    }
}
