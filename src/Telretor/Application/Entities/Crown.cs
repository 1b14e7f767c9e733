/*
 * Shows and hides a crown node with tweens. Init sets the crown's height for the listed role
 * names, keeps the current height for any other name, and hides it at scale zero. ShowCrown pops
 * it to 1.15 and then 1, gives a half turn, and starts a looping rotation named Rotate. HideCrown
 * reverses the pop and deactivates the node when that finishes. isShowed records the last request,
 * not the progress of the tweens.
 */
namespace Telretor.Application.Entities {

using UnityEngine;
using DG.Tweening;
using Telretor.Entities;

using Telretor.Application.Managers;

public class Crown : Entity
{
    public Node crown;

    protected bool isShowed;

    public void Init(string roleName)
    {
        switch(roleName)
        {
            case "Boys_1":
            case "Boys_3":
            case "Girl_1":
            case "Girl_2":
            case "Girl_3":
                crown.SetPositionY(0.15f);
                break;
            case "Boys_2":
                crown.SetPositionY(0.28f);
                break;
        }
        isShowed = false;
        crown.SetScale(0);
        crown.Deactivate();
    }

    public void ShowCrown()
    {
        isShowed = true;
        crown.Activate();
        crown.SetScale(0);
        crown.Sequence(crown.Scale(0.25f, 1.15f).SetEase(Ease.InSine), crown.Scale(0.05f, 1f).SetEase(Ease.InOutSine));
        crown.Sequence(crown.RotateBy(0.8f, 0, 180, 0).SetEase(Ease.OutCubic));
        crown.Sequence(crown.RotateBy(1f, 0, 180, 0).SetEase(Ease.Linear), crown.Loops(LoopType.Incremental), crown.Name("Rotate"));
    }

    public void HideCrown()
    {
        isShowed = false;
        crown.Sequence(crown.Scale(0.05f, 1.15f).SetEase(Ease.InOutSine), crown.Scale(0.25f, 0).SetEase(Ease.InSine),
            crown.Finish(() => { crown.Deactivate(); })
            );
    }

    public bool IsShowed()
    {
        return isShowed;
    }

}
}
