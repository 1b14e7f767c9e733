/*
 * Holds a detachable bike piece still on the bike while riding, and may let it fly off on a crash.
 * Subscribe records the piece's parent and local pose and hooks the character and global reset
 * events. A crash may add a Rigidbody and unparent the piece. The character's start state or a
 * global reset removes the body, reparents the piece and restores its recorded pose. Subscribe
 * must run before the other members, because they rely on the character and pose it captures.
 */
using UnityEngine;
using DG.Tweening;

namespace Telretor.Application.Entities
{
    public class BikePart : MonoBehaviour
    {
        /// <summary>
        /// Percent chance, checked by Math.Probably on each crash, that this piece breaks loose.
        /// </summary>
        public float ragdollPropability = 50f;

        protected Transform parent;
        protected Character character;
        protected Rigidbody rigidbody;
        protected Vector3 originalPosition;
        protected Quaternion originalRotation;

        public virtual void Awake()
        {

        }

        public virtual void Subscribe()
        {
            character = GetComponentInParent<Character>();

            // The parent and pose are captured before DisablePhysics, so its reparenting uses the
            // captured parent.
            parent = transform.parent;
            originalPosition = transform.localPosition;
            originalRotation = transform.localRotation;

            DisablePhysics();

            Events.Reset += OnReset;
            character.stateStart += OnCharacterStateStart;
            character.stateCrash += OnCharacterStateCrash;
        }

        public virtual void Unsubscribe()
        {
            Events.Reset -= OnReset;
            character.stateStart -= OnCharacterStateStart;
            character.stateCrash -= OnCharacterStateCrash;
        }

        protected virtual void OnCharacterStateStart()
        {
            Reset();
        }

        protected virtual void OnReset()
        {
            Reset();
        }

        protected virtual void OnCharacterStateCrash()
        {
            if (Math.Probably(ragdollPropability))
            {
                EnablePhysics();
            }
        }

        public virtual void Reset()
        {
            // A null parent means Subscribe has not run or the piece had no parent, so nothing is
            // restored.
            if (parent == null)
                return;

            DisablePhysics();
            ResetTransform();
        }

        protected virtual void EnablePhysics()
        {
            // A body is added only if none exists, so repeated crashes never stack Rigidbodies.
            // Names containing "Wheel" get mass 5, and all others get 10.
            if (GetComponent<Rigidbody>() == false)
            {
                rigidbody = gameObject.AddComponent<Rigidbody>();

                if (gameObject.name.Contains("Wheel"))
                {
                    rigidbody.mass = 5;
                }
                else
                {
                    rigidbody.mass = 10;
                }
            }

            // Unparenting lets the body move in world space, free of the bike's transform.
            transform.parent = null;
            Util.ChangeLayer(transform, LayerMask.NameToLayer("Bike"));
        }

        protected virtual void DisablePhysics()
        {
            if (GetComponent<Rigidbody>() == true)
            {
                Destroy(GetComponent<Rigidbody>());
            }

            // Pieces whose name contains lowercase "motor" keep whatever parent they have now.
            if (gameObject.name.Contains("motor") == false)
            {
                transform.parent = parent;
            }
            Util.ChangeLayer(transform, LayerMask.NameToLayer("Character"));
        }

        protected virtual void ResetTransform()
        {
            // The pose is skipped only when the level succeeded, this is the Player and progress
            // is at least 1. For example, a finished player with progress 1.0 keeps the piece
            // where it lies.
            if ((Managers.LevelsManager.currentLevelSucceed && (this.character is Player) && Managers.LevelsManager.GetPlayerProgress() >= 1f) == false)
            {
                transform.localPosition = originalPosition;
                transform.localRotation = originalRotation;
            }

        }
    }
}
