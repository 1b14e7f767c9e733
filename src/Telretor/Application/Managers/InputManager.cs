/*
 * Maps keys, checked every update, to game actions. R goes back to the menu through the None
 * state, M moves through Finish to Complete, O opens Gift and E crashes the player. A and B raise
 * application-paused with false, and F, G and N raise the landed, flipped and coin-collected
 * events.
 */
namespace Telretor.Application.Managers
{
    using UnityEngine;
    using Telretor.Application.Entities;

    public static class InputManager
    {
        public static void Initialize()
        {
            Subscribe();
        }

        private static void Subscribe()
        {
            Events.Update += OnUpdate;
        }

        private static void OnUpdate()
        {
            if (Input.GetKeyDown(KeyCode.R))
            {
                StatesManager.ChangeState(StatesManager.State.None);
                StatesManager.ChangeState(StatesManager.State.Menu);
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
                Telretor.Events.OnApplicationPaused(false);
            }
            if (Input.GetKeyDown(KeyCode.E))
            {
                PlayerManager.player.SetState(Character.State.Crash);
            }
            if (Input.GetKeyDown(KeyCode.B))
            {
                Telretor.Events.OnApplicationPaused(false);
            }
            if (Input.GetKeyDown(KeyCode.M))
            {
                // Finish is entered first, so its handlers run before Complete.
                StatesManager.ChangeState(StatesManager.State.Finish);
                StatesManager.ChangeState(StatesManager.State.Complete);
            }
            if (Input.GetKeyDown(KeyCode.F))
            {
                Events.OnPlayerLanded(true, 1);
            }
            if (Input.GetKeyDown(KeyCode.G))
            {
                Events.OnPlayerFlipped();
            }
            if (Input.GetKeyDown(KeyCode.N))
            {
                Events.OnPlayerCoinCollected();
            }
            if (Input.GetKeyDown(KeyCode.O))
            {
                StatesManager.ChangeState(StatesManager.State.Gift);
            }
        }
    }
}
