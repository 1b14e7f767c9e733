/*
 * Drives one ragdoll bone of a character. It stays kinematic with its collider off while the
 * character rides, and turns into a live physics body when the character crashes. Subscribe caches
 * the collider, body, parent and local pose, then subscribes to the character's state events. The
 * start state turns physics off again and snaps the bone back to its recorded pose.
 */
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Bone : MonoBehaviour, IPoolable
    {
        /// <summary>
        /// Percent chance, checked by Math.Probably on each crash, that the freed bone gets a
        /// forward shove.
        /// </summary>
        public float impulsePropability = 85f;

        protected Transform parent;
        protected Character character;
        protected Collider collider;
        protected Rigidbody rigidbody;
        protected Vector3 originalPosition;
        protected Quaternion originalRotation;

        public virtual void Awake()
        {
             
        }

        public virtual void Subscribe()
        {
            character = GetComponentInParent<Character>();
            collider = GetComponent<Collider>();
            rigidbody = GetComponent<Rigidbody>();

            parent = transform.parent;
            originalPosition = transform.localPosition;
            originalRotation = transform.localRotation;

            // The bone starts kinematic, so it follows the animated character until a crash.
            DisablePhysics();

            character.stateStart += OnCharacterStateStart;
            character.stateNormal += OnCharacterStateNormal;
            character.stateCrash += OnCharacterStateCrash;
        }

        public virtual void Unsubscribe()
        {
            character.stateStart -= OnCharacterStateStart;
            character.stateNormal -= OnCharacterStateNormal;
            character.stateCrash -= OnCharacterStateCrash;
        }

        protected virtual void OnCharacterStateStart()
        {
            // The bone is deactivated while physics is switched off and its pose restored, then
            // reactivated.
            gameObject.SetActive(false);
            DisablePhysics();
            ResetTransform();
            gameObject.SetActive(true);
        }
        
        protected virtual void OnCharacterStateNormal()
        {

        }

        protected virtual void OnCharacterStateCrash()
        {
            EnablePhysics();
        }

        protected virtual void EnablePhysics()
        {
            collider.enabled = true;
            rigidbody.isKinematic = false;
            // Leftover velocity is cleared so the bone starts from rest before any impulse.
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;

            if (Math.Probably(impulsePropability))
            {
                // The impulse points along world +Z and scales with speed, so a speed of 0.5 gives
                // an impulse of 60.
                rigidbody.AddForce(Vector3.forward * character.GetSpeed() * 120, ForceMode.Impulse);
            }
        }

        protected virtual void DisablePhysics()
        {
            collider.enabled = false;
            rigidbody.isKinematic = true;
        }

        protected virtual void ResetTransform()
        {
            transform.localPosition = originalPosition;
            transform.localRotation = originalRotation;
        }
    }
}
