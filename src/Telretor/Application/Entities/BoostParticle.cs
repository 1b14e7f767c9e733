/*
 * Shows the boost particle effect. It fires after a perfect landing with at least one flip, or
 * when the character touches a flat boost platform. It ends after a configured time, or on reset,
 * jump, crash, stop or leaving the ground. isPlayingAllowed stops Update from restarting the
 * effect every frame while the character stays on a platform. isParticlePlayed follows the global
 * perfect-particle start and end events, so the end event is raised only while a start is in
 * effect.
 */
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;
using Telretor.Application.Managers;

namespace Telretor.Application.Entities
{
    public class BoostParticle : Node
    {
        public const string boostSequenceName = "Boost";

        public ParticleSystem perfectMoveParticles;
        public Character character;
        /// <summary>
        /// Cleared by Play and set again by StopEmission, by leaving a boost platform, or on
        /// enable.
        /// </summary>
        bool isPlayingAllowed = true;
        /// <summary>
        /// Changed only by the global perfect-particle start and end handlers.
        /// </summary>
        bool isParticlePlayed;

        protected void Awake()
        {

        }

        protected override void OnEnable()
        {
            base.OnEnable();
            
            // Re-enabling clears any block left from an earlier run.
            isPlayingAllowed = true;
        }

        public override void Subscribe()
        {
            base.Subscribe();
            
            Events.Reset += OnReset;
            Events.PlayerLanded += OnPlayerLanded;
            Events.PlayerPerfectParticlesEnd += OnPlayerPerfectParticlesEnd;
            Events.PlayerPerfectParticlesStart += OnPlayerPerfectParticlesStart;
            character.stateCrash += OnCharacterCrash;
            character.stateStop += OnCharacterStop;
            character.characterJumped += OnCharacterJumped;
        }

        public override void Unsubscribe()
        {
            base.Unsubscribe();
            
            Events.Reset -= OnReset;
            Events.PlayerLanded -= OnPlayerLanded;
            Events.PlayerPerfectParticlesEnd -= OnPlayerPerfectParticlesEnd;
            Events.PlayerPerfectParticlesStart -= OnPlayerPerfectParticlesStart;
            character.stateCrash -= OnCharacterCrash;
            character.stateStop -= OnCharacterStop;
            character.characterJumped -= OnCharacterJumped;
        }

        protected void OnPlayerPerfectParticlesStart()
        {
            isParticlePlayed = true;
        }

        protected void OnPlayerPerfectParticlesEnd()
        {
            isParticlePlayed = false;
        }

        protected void OnReset()
        {
            StopEmission();
        }

        protected void OnCharacterJumped()
        {
            StopEmission();
        }

        protected void OnCharacterCrash()
        {
            StopEmission();
        }

        protected void OnCharacterStop()
        {
            StopEmission();
        }

        protected void OnPlayerLanded(bool perfect, int flippes)
        {
            // A perfect landing with zero flips does not trigger the boost.
            if (perfect == true && flippes > 0)
            {
                Play();
            }
        }

        public virtual void Play() 
        {
            // Blocks the platform check in Update from calling Play again on the next frame.
            isPlayingAllowed = false;
            perfectMoveParticles.Play();
            Events.OnPlayerPerfectParticlesStart();
            // The old timer is cancelled, so a new Play gets the full playerPerfectEndTime.
            StopTween(boostSequenceName);
            Sequence(
                Delay(SettingsManager.application.playerPerfectEndTime, () => 
                {
                    StopEmission();
                }).SetId(boostSequenceName));
        }

        protected void StopEmission()
        {
            // Stopping re-arms playing, so the next platform touch or perfect landing can start it
            // again.
            isPlayingAllowed = true;
            StopTween(boostSequenceName);
            perfectMoveParticles.Stop();

            // The end event is raised only if a start was observed, which keeps start and end
            // events paired.
            if (isParticlePlayed == true)
            {
                Events.OnPlayerPerfectParticlesEnd();
            }
        }

        protected void Update()
        {
            if (StatesManager.currentState == StatesManager.State.Game)
            {
                // This plays only on the first frame on a platform; later frames are blocked until
                // the character leaves it.
                if (isPlayingAllowed == true && character.IsAnyPointsOnFlatBoostPlatform() == true)
                {
                    Play();
                }

                if (character.IsAnyPointsOnFlatBoostPlatform() == false)
                {
                    isPlayingAllowed = true;
                }                

                // Leaving the ground ends a running effect early, before its timer.
                if (character.IsAnyPointsGrounded() == false && isParticlePlayed == true)
                {
                    StopEmission();
                }
            }
        }
    }
}
