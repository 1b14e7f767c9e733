/*
 * Reacts to the character's crash event by unparenting this object, so it stays where it is in
 * world space, and moving it to the "Bike" layer; Subscribe and Unsubscribe add and remove that
 * handler as a pair.
 */
using Telretor.Application.Managers;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class Skeleton : Entity
    {
        public Character character;
        public SkeletonBone boneHead;


        public override void Subscribe()
        {
            base.Subscribe();
            character.stateCrash += OnCharacterStateCrash;
        }

        public override void Unsubscribe()
        {
            base.Unsubscribe();
            character.stateCrash -= OnCharacterStateCrash;
        }

        protected virtual void OnCharacterStateCrash()
        {
            transform.parent = null;
            Util.ChangeLayer(transform, LayerMask.NameToLayer("Bike"));
        }
    }
}
