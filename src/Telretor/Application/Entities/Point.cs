/*
 * Acts as a ground probe tied to one character. Each Update copies the character's X position and
 * X rotation, casts a ray down against the boost platform, trampoline, ground and ramp layers, and
 * rebuilds the surface flags from this frame's hit. Grounded and fallen transitions run once per
 * change and recolour the point for debugging, and the point's Y snaps to the hit under the
 * conditions below. SetCharacter must run before the first Update, because the character is
 * cleared on create and destroy.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;
using Telretor.Application.Managers;

namespace Telretor.Application.Entities
{
    public class Point : Entity, Telretor.Entities.IPoolable
    {
        protected Character character;

        /// <summary>
        /// Reach below the point itself: rays start 1.2 above and are 1.3 long, so ground up to 0.1
        /// under the point still counts.
        /// </summary>
        float pointDistance = 0.1f;

        protected bool isGrounded;
        protected bool isOnPlatform;
        protected bool isOnFlatBoostPlatform;
        protected bool isOnTrampoline;

        /// <summary>
        /// Type of the most recent trampoline touched; Update never clears it, so it is kept after
        /// the trampoline is left.
        /// </summary>
        Trampoline.Type lastTrampolineType;

        protected override void OnCreate()
        {
            base.OnCreate();

            character = null;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            character = null;
        }

        public virtual void OnGrounded()
        {
            // Action
            isGrounded = true;

            // Debug
            SetColor(Color.red);
        }

        public virtual void OnFallen()
        {
            // Action
            isGrounded = false;

            // Debug
            SetColor(Color.green);
        }

        public virtual Trampoline.Type GetLastTrampolineType()
        {
            return lastTrampolineType;
        }

        public virtual bool IsGrounded()
        {
            return isGrounded;
        }

        public virtual bool IsOnTrampoline()
        {
            return isOnTrampoline;
        }

        public virtual bool IsOnPlatform()
        {
            return isOnPlatform;
        }

        public virtual bool IsOnFlatBoostPlatform()
        {
            return isOnFlatBoostPlatform;
        }

        public virtual void SetCharacter(Character character)
        {
            this.character = character;
        }

        protected virtual void UpdatePosition()
        {
            SetPositionX(character.GetPositionX());
        }

        protected virtual void UpdateRotation()
        {
            SetRotationX(character.GetRotationX());
        }

        protected virtual void Update()
        {
            UpdatePosition();
            UpdateRotation();
            // Flags are cleared every frame, so they describe only the current hit and drop as
            // soon as the surface is left.
            isOnPlatform = false;
            isOnTrampoline = false;
            isOnFlatBoostPlatform = false;

            float rayHeight = 1.2f;
            Ray ray = new Ray(transform.position + Vector3.up * rayHeight, Vector3.down);
            float rayDistance = rayHeight + pointDistance;
            if (Physics.Raycast(ray, out RaycastHit hit, rayDistance, LayerMask.GetMask("BoostPlatform", "Trampoline", "Ground","RampGround")))
            {
                if (hit.transform.gameObject.layer == LayerMask.NameToLayer("BoostPlatform"))
                {
                    isOnPlatform = true;

                    // A flat boost is a boost-platform hit whose object also carries the FlatBoost
                    // tag.
                    if (hit.transform.gameObject.CompareTag("FlatBoost"))
                    {
                        isOnFlatBoostPlatform = true;
                    }
                }

                if (hit.transform.gameObject.layer == LayerMask.NameToLayer("Trampoline"))
                {
                    isOnTrampoline = true;
                    // Updates the type only when a Trampoline component sits on the hit collider
                    // or a parent; otherwise the previous type stays.
                    if (hit.collider.GetComponentInParent<Trampoline>())
                    {
                        lastTrampolineType = hit.collider.GetComponentInParent<Trampoline>().trampolineType;
                    }
                }

                // OnGrounded and OnFallen fire only on transitions, not every frame.
                if (!isGrounded)
                {
                    OnGrounded();
                }

                // Snaps to the hit while falling at 0.05 or more (a positive vertical velocity is
                // downward) or once below hit.y plus 0.05; slow bikes (speed factor under 0.5)
                // always snap.
                bool descending = !(character.verticalVelocity < 0.05f) || GetPositionY() < hit.point.y + pointDistance * 0.5f;
                if (character.GetSpeedFactor() < 0.5f || descending)
                {
                    SetPositionY(hit.point.y);
                }
            }
            else
            {
                if (isGrounded)
                {
                    OnFallen();
                }
            }
        }
    }
}
