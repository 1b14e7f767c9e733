/*
 * Sets a bike's wheels and pose from its rider's state events. Awake records both wheel positions
 * after the base setup. Subscribe hands the character to each wheel and attaches five state
 * handlers, which Unsubscribe detaches again. On the start state the wheels go back to the
 * recorded positions and the bike's rotation is zeroed, so each run starts from the Awake pose.
 * The other state handlers and FixedUpdate are empty virtual hooks for subclasses.
 */
using DG.Tweening;
using Telretor.Application.Managers;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class Bike : BikeBase
    {
        [Header("Bike References")] public Character character;
        public Wheel backWheel;
        public Wheel frontWheel;
        public Vector3 backWheelDefaultPosition;
        protected Vector3 frontWheelDefaultPosition;

        protected const string animatorStateNormal = "state.normal";
        protected const string animatorStateStop = "state.stop";
        protected const string animatorSpeedNormal = "speed.normal";
        protected const float steerRotationFactor = 1.2f;


        protected override void Awake()
        {
            base.Awake();
            // Read after base.Awake, so these are the positions the wheels have when the scene
            // loads.
            backWheelDefaultPosition = backWheel.GetPosition();
            frontWheelDefaultPosition = frontWheel.GetPosition();
        }

        public void ResetWheel()
        {
            frontWheel.gameObject.GetComponent<BikePart>().Reset();
            backWheel.gameObject.GetComponent<BikePart>().Reset();
        }

        /// <summary>
        /// C# events keep duplicate handlers, so each call adds every handler again. Pair each
        /// Subscribe with one Unsubscribe, or a state fires its handler twice. Unsubscribe leaves
        /// the wheels' character set.
        /// </summary>
        public override void Subscribe()
        {
            frontWheel.character = character;
            backWheel.character = character;
            base.Subscribe();
            character.stateStart += OnCharacterStateStart;
            character.stateNormal += OnCharacterStateNormal;
            character.stateFinish += OnCharacterStateFinish;
            character.stateStop += OnCharacterStateStop;
            character.stateCrash += OnCharacterStateCrash;
        }

        public override void Unsubscribe()
        {
            base.Unsubscribe();
            character.stateStart -= OnCharacterStateStart;
            character.stateNormal -= OnCharacterStateNormal;
            character.stateFinish -= OnCharacterStateFinish;
            character.stateStop -= OnCharacterStateStop;
            character.stateCrash -= OnCharacterStateCrash;
        }

        protected virtual void OnCharacterStateStart()
        {
            backWheel.SetPosition(backWheelDefaultPosition);
            frontWheel.SetPosition(frontWheelDefaultPosition);
            SetRotation(0, 0, 0);
        }

        protected virtual void OnCharacterStateNormal()
        {
        }

        protected virtual void OnCharacterStateFinish()
        {
        }

        protected virtual void OnCharacterStateStop()
        {
        }

        protected virtual void OnCharacterStateCrash()
        {
        }

        protected virtual void FixedUpdate()
        {
        }
    }
}
