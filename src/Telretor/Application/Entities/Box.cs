/*
 * Runs a physics box that goes back to its starting pose and turns kinematic each time it is
 * enabled. It becomes dynamic once something on the Bike, Box, Character or CharacterCollider
 * layer hits it.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class Box : Entity
    {
        protected Vector3 defaultPosition;
        protected Vector3 defaultRotation;

        protected virtual void Awake()
        {
            // Awake runs before the first OnEnable, so the starting pose is recorded before it is
            // first restored.
            defaultPosition = GetPosition();
            defaultRotation = GetRotation();
        }

        protected override void OnEnable()
        {
            SetPosition(defaultPosition);
            SetRotation(defaultRotation);
            SetKinematic(true);
        }

        void OnCollisionEnter(Collision collision)
        {
            // Contact with any other layer leaves the box kinematic.
            if (collision.gameObject.layer == LayerMask.NameToLayer("Bike") || 
                collision.gameObject.layer == LayerMask.NameToLayer("Box") ||
                collision.gameObject.layer == LayerMask.NameToLayer("Character") ||
                collision.gameObject.layer == LayerMask.NameToLayer("CharacterCollider"))
            {
                SetKinematic(false);
            }
        }
    }
}
