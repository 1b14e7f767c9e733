/*
 * Keeps the race standings as a list of active characters ordered from furthest along z to
 * nearest. The list is rebuilt from the pools on Reset and updated as bots spawn or are removed.
 * It is re-sorted on every Game-state update, with the first finishedCharacters entries left
 * fixed. In level mode, places also count bots not yet spawned.
 */
namespace Telretor.Application.Managers
{
    using System.Linq;
    using System.Collections.Generic;

    using Telretor.Managers;
    using Telretor.Application.Entities;

    public static class CharactersManager
    {
        public static List<Character> characters;
        private static int finishedCharacters;
        private static bool playerInRace;

        public static void Initialize()
        {
            Subscribe();
        }

        private static void Subscribe()
        {
            Events.Reset += OnReset;    
            Events.Update += OnUpdate;
            Events.StartBotsSpawned += OnStartBotsSpawned;
            Events.BotSpawnedAhead += OnBotAheadCreated;
            Events.BotSpawnedBehind += OnBotBehindCreated;
            Events.BotDestroyedBehind += OnBotBehindDestroyed;
            Events.CharacterFinished += OnCharacterFinished;
        }

        private static void OnReset()
        {
            // The finished count restarts at zero, so Sort covers the whole list again.
            characters = PoolsManager.GetPoolsActiveElements<Character>().ToList();
            finishedCharacters = 0;
            Sort();
        }

        private static void OnStartBotsSpawned()
        {
            
        }

        private static void OnBotAheadCreated(Character character)
        {
            characters.Add(character);
            Sort();
        }

        private static void OnBotBehindCreated(Character character)
        {
            // Bots spawned behind are only appended; the next Game-state update sorts them into
            // place.
            characters.Add(character);
        }

        private static void OnBotBehindDestroyed(Character character)
        {
            characters.Remove(character);
        }

        /// <summary>
        /// Puts the current PlayerManager.player into any slot holding a Player, keeping its place
        /// in the list.
        /// </summary>
        public static void UpdatePlayerReference()
        {
            for (int i = 0; i < characters.Count; i++)
            {
                if (characters[i] is Player)
                {
                    characters[i] = PlayerManager.player;
                }
            }
        }

        private static void OnCharacterFinished()
        {
            finishedCharacters++;
        }

        public static int GetCharacterPlace(Character character)
        {
            if (SingletonBase<PlayerData>.Instance.GameMode == GameMode.EndLessMode)
            {
                return characters.IndexOf(character) + 1;
            }
            // Example: the player at index 2 with 4 bots unspawned gets place 3 + 4 = 7. A
            // character not in the list gives IndexOf -1, so endless mode returns 0 for it.
            return characters.IndexOf(character) + 1 + BotsManager.notSpawnedBotsCount;
        }

        public static int GetPlayerPosition() { return GetCharacterPlace(PlayerManager.player); }

        public static List<Character> GetRacers()
        {
            // Returns the live list, so callers see later sorts and changes.
            return characters;
        }

        /// <summary>
        /// Bubble sort by descending z over the entries from finishedCharacters on; entries before
        /// that keep their order. Example: z values 10, 30, 20 become 30, 20, 10.
        /// </summary>
        private static void Sort()
        {
            for (int i = finishedCharacters; i < characters.Count - 1; i++)
            {
                for (int j = finishedCharacters; j < characters.Count - 1; j++)
                {
                    if (characters[j].GetPositionZ() < characters[j + 1].GetPositionZ())
                    {
                        Character temp = characters[j];

                        characters[j] = characters[j + 1];
                        characters[j + 1] = temp;
                    }
                }
            }
        }

        private static void OnUpdate()
        {
            if (StatesManager.currentState == StatesManager.State.Game)
            {
                Sort();
            }
        }
    }
}
