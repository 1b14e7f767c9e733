/*
 * Pins the animator's left and right hands to two scene transforms on every IK pass.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class SkeletonConstraints : MonoBehaviour
    {
        public Animator animator;
        public Transform position1;
        public Transform position2;

        /// <summary>
        /// Unity passes the layer index, which this method ignores; a weight of 1 makes each hand
        /// reach its target exactly.
        /// </summary>
        private void OnAnimatorIK(int index)
        {
            animator.SetIKPosition(AvatarIKGoal.LeftHand, position1.position);
            animator.SetIKPosition(AvatarIKGoal.RightHand, position2.position);

            animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1f);
            animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1f);
        }
    }
}
