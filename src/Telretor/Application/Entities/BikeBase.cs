/*
 * Creates one MaterialPropertyBlock in Awake for subclasses; an override that skips base.Awake
 * leaves mpBlock null.
 */
using DG.Tweening;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class BikeBase : Entity
    {
        protected MaterialPropertyBlock mpBlock;

        protected virtual void Awake()
        {
            mpBlock = new MaterialPropertyBlock();
        }
    }
}
