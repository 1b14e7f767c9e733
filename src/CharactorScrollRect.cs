/*
 * When a drag on the character list ends, the list snaps to the nearest character. During the
 * character guide at step 3, it also finishes the guide.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class CharactorScrollRect : MonoBehaviour, IEndDragHandler
{
    public void OnEndDrag(PointerEventData data)
    {
        CarSelectPanel.Instance.CharactoerScrollRectDragEnd();

        // The guide is finished only once the snap has run, and only when the player hasn't
        // completed it before.
        if(SingletonBase<PlayerData>.Instance.IsFinishCharacterGuide == false && GuidePanel.Instance.charactorStep == 3)
        {
            GuidePanel.Instance.FinishCharactorGuide();
        }
    }
}
