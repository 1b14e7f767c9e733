/*
 * A finish-line piece that subscribes and unsubscribes its child nodes together with itself, so
 * the children hear the same events it does.
 */
namespace Telretor.Application.Entities
{
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;
using Telretor.Managers;
using Telretor.Application.Managers;

public class GenerationItemFinish : GenerationItem
{
    public override void Subscribe()
    {
        base.Subscribe();

        SubscribeChildren();
    }

    public override void Unsubscribe()
    {
        base.Unsubscribe();

        UnsubscribeChildren();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

    }
}

}
