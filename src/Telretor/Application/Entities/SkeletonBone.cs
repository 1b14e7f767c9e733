/*
 * Once base physics is enabled, pushes the bone forward along z with an impulse of the character's
 * speed times 100 (speed 0.2 gives 20).
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class SkeletonBone : Bone
    {
        protected override void EnablePhysics()
        {
            base.EnablePhysics();

            rigidbody.AddForce(new Vector3(0f, 0f, character.GetSpeed() * 100f), ForceMode.Impulse);
        }

        protected override void DisablePhysics()
        {
            base.DisablePhysics();
        }
    }
}
