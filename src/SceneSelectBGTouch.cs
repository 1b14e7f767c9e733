/*
 * Turns a horizontal swipe on the background into scene navigation on SelectScenePanel: dragging
 * right goes to the previous scene, and any other drag goes to the next.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 滑屏方法二:底图
/// </summary>
public class SceneSelectBGTouch : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    float touchX;

    public void OnEndDrag(PointerEventData data)
    {
        if (data.position.x > touchX)
        {
            SelectScenePanel.Instance.LeftBtnOnclick();
        }
        else
        {
            SelectScenePanel.Instance.RightBtnOnclick();
        }
    }

    public void OnBeginDrag(PointerEventData data)
    {
        touchX = data.position.x;
    }
}
