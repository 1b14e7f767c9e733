/*
 * Spins a wheel about its local x axis while its character runs or jumps, and does nothing during
 * Loading or Pause.
 */
using UnityEngine;
using Telretor.Application.Managers;

namespace Telretor.Application.Entities
{
    public class Wheel : Entity
    {
        [Header("Wheel References")]
        public Character character;

        protected const float speed = 100;

        virtual protected void Update()
        {
            if (StatesManager.currentState == StatesManager.State.Loading ||
                StatesManager.currentState == StatesManager.State.Pause)
                return;

            if (character == null)
                return;

            if (character.GetState() == Character.State.Running ||
                character.GetState() == Character.State.Jumping)
            {
                // The wheel turns 100 × speed × timeScale degrees per frame, so speed 0.5 at
                // timeScale 1 gives 50°; the value is not multiplied by deltaTime, so the spin
                // rate follows the frame rate.
                transform.Rotate(new Vector3(speed * character.GetSpeed() * Time.timeScale, 0f, 0f));
            }
        }
    }
}
