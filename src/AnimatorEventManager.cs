/*
 * Passes a ShowEnd call straight on to ShowCarPanel.Instance.ActorShowEnd.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 车显示出场动作管理类 
/// </summary>
public class AnimatorEventManager : MonoBehaviour
{
    void Start()
    {

    }

    void ShowEnd()
    {
        ShowCarPanel.Instance.ActorShowEnd();
    }


}
