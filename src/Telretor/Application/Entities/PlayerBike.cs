/*
 * Keeps the player's bike in step with player events. Perfect particles set isPerfectBoost and
 * pick a steering side from Math.Chance(50f), and their end clears the flag. Bike selection and
 * enabling call UpdateSkin, whose body is empty. Handlers are added in Subscribe and removed in
 * Unsubscribe.
 */
using Telretor.Managers;
using Telretor.Application.Managers;

namespace Telretor.Application.Entities
{
    public class PlayerBike : Bike
    {
        /// <summary>
        /// True between the perfect particle start and end events; also cleared whenever the bike
        /// is enabled.
        /// </summary>
        protected bool isPerfectBoost;
        protected int perfectBoostSteerRotationSide;

        public override void Subscribe()
        {
            base.Subscribe();

            Events.Reset += OnReset;
            Events.StoreBikeForGameSelected += OnStoreBikeForGameSelected;
            Events.PlayerPerfectParticlesStart += OnPlayerPerfectParticlesStart;
            Events.PlayerPerfectParticlesEnd += OnPlayerPerfectParticlesEnd;
            Events.PlayerLanded += OnPlayerLanded;
        }

        public override void Unsubscribe()
        {
            base.Unsubscribe();

            Events.Reset -= OnReset;
            Events.StoreBikeForGameSelected -= OnStoreBikeForGameSelected;
            Events.PlayerPerfectParticlesStart -= OnPlayerPerfectParticlesStart;
            Events.PlayerPerfectParticlesEnd -= OnPlayerPerfectParticlesEnd;
            Events.PlayerLanded -= OnPlayerLanded;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            isPerfectBoost = false;
            UpdateSkin();
        }
        /// <summary>
        /// Invokes the base OnEnable directly, so this class's override, with its flag reset and
        /// UpdateSkin call, does not run on the Reset event.
        /// </summary>
        protected virtual void OnReset()
        {
            base.OnEnable();
        }

        protected void OnStoreBikeForGameSelected(int index)
        {
            UpdateSkin();
        }

        protected virtual void OnPlayerPerfectParticlesStart()
        {
            isPerfectBoost = true;
            perfectBoostSteerRotationSide = Math.Chance(50f);
        }

        protected virtual void OnPlayerPerfectParticlesEnd()
        {
            isPerfectBoost = false;
        }


        protected virtual void OnPlayerLanded(bool perfect, int flippes)
        {
            character.GetState();
        }

        protected void UpdateSkin()
        {
        }
    }
}
