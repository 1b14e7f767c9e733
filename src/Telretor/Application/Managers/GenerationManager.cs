/*
 * Drives procedural track generation. Initialize picks the generation data for the current scene,
 * keys each profile by its road's runtime type, derives filtered content lists and creates the
 * generators. generationPointZ marks how far the track is built. In the Start or Game state,
 * generate and update requests are raised until that point is generationDistance ahead of the
 * camera, then one clear request follows. Reset rewinds the point, moved back by an offset
 * measured at a successful finish.
 */
namespace Telretor.Application.Managers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using UnityEngine;
    using Telretor.Managers;
    using Telretor.Application.Entities;

    public static class GenerationManager
    {
        /// <summary>
        /// One generation profile. contentsAllowedNearFinish and contentsDict are filled in from
        /// contents by InitializeTypes.
        /// </summary>
        [System.Serializable]
        public struct GenerationType
        {
            public GenerationItem road;
            public GenerationItem[] decorations;
            public GenerationItem[] contents;
            public GenerationItem[] contentsAllowedNearFinish;
            public Dictionary<int, GenerationItem[]> contentsDict;
        }

        /// <summary>
        /// The profile chosen through SetCurrentType. It is a struct, so GetCurrentType returns a
        /// copy.
        /// </summary>
        private static GenerationType type;
        private static List<Generator> generators;
        /// <summary>
        /// Profiles keyed by the runtime type of their road item; Add throws if two profiles share
        /// a road type.
        /// </summary>
        private static Dictionary<Type, GenerationType> types = new Dictionary<Type, GenerationType>();

        private static float generationPointZ;
        public const int generationStartZ = -20;
        /// <summary>
        /// Amount subtracted from generationStartZ at Reset; it is set on entering the finish
        /// state.
        /// </summary>
        private static float generationStartZOffset = 0;

        private static float distance
        {
            get { return SettingsManager.application.generationDistance; }
        }

        public static void Initialize()
        {
            types.Clear();

            Subscribe();
            InitializeTypes();
            InitializeGenerators();
        }

        private static void InitializeTypes()
        {
            List<GenerationType> generationList = SettingsManager.generation.data;
            SceneType sceneType = (SceneType)SingletonBase<PlayerData>.Instance.GameScene;
            // GameMode 2 forces the West data. Scene values not listed keep the City list.
            if (SingletonBase<PlayerData>.Instance.GameMode == 2)
            {
                sceneType = SceneType.West;
            }
            switch (sceneType)
            {
                case SceneType.City:
                    generationList = SettingsManager.generation.data;
                    break;
                case SceneType.Beach:
                    generationList = SettingsManager.generation.beachData;
                    break;
                case SceneType.Forest:
                    generationList = SettingsManager.generation.forestData;
                    break;
                case SceneType.Cave:
                    generationList = SettingsManager.generation.caveData;
                    break;
                case SceneType.West:
                    generationList = SettingsManager.generation.westData;
                    break;
                default:
                    break;
            }
            foreach (GenerationType type in generationList)
            {
                types.Add(type.road.GetType(), type);
            }

            var tempDict = new Dictionary<Type, GenerationType>();
            foreach (var item in types)
            {
                var contentsAllowedNearFinish = new List<GenerationItem>();

                var contents5 = new List<GenerationItem>();
                var contents10 = new List<GenerationItem>();
                var contents20 = new List<GenerationItem>();
                var contents30 = new List<GenerationItem>();
                // contentsAllowedNearFinish keeps every item without isSpawnNearFinishRestricted.
                // The contentsDict buckets are cumulative and hold Content items only: an item
                // with gameLevel 7 goes into 10, 20 and 30 but not 5.
                foreach (var contentItem in item.Value.contents)
                {
                    if(!contentItem.isSpawnNearFinishRestricted)
                        contentsAllowedNearFinish.Add(contentItem);

                    if(contentItem is Content)
                    {
                        if(contentItem.gameLevel < 5)
                            contents5.Add(contentItem);

                        if(contentItem.gameLevel < 10)
                            contents10.Add(contentItem);

                        if(contentItem.gameLevel < 20)
                            contents20.Add(contentItem);

                        if(contentItem.gameLevel < 30)
                            contents30.Add(contentItem);
                    }
                }     
                
                // typeTemp is a struct copy, so results are collected in tempDict and swapped in
                // after the loop rather than written back into types while it is being enumerated.
                GenerationType typeTemp = types[item.Value.road.GetType()];
                typeTemp.contentsAllowedNearFinish = contentsAllowedNearFinish.ToArray();
                typeTemp.contentsDict = new Dictionary<int, GenerationItem[]>();
                typeTemp.contentsDict.Add(5, contents5.ToArray() );
                typeTemp.contentsDict.Add(10, contents10.ToArray() );
                typeTemp.contentsDict.Add(20, contents20.ToArray() );
                typeTemp.contentsDict.Add(30, contents30.ToArray() );
                tempDict.Add(item.Value.road.GetType(), typeTemp);
            }
            types = tempDict;
        }

        private static void InitializeGenerators()
        {
            generators = new List<Generator>
        {
            new GeneratorRoad(),
            new GeneratorDecoration(),
            new GeneratorContent()
        };

            // The finish generator exists only in LevelMode.
            if (SingletonBase<PlayerData>.Instance.GameMode == GameMode.LevelMode)
            {
                generators.Add(new GeneratorFinish());
            }
        }

        private static void Subscribe()
        {
            Events.Reset += OnReset;
            Events.LateReset += OnLateReset;
            Events.FinishState += OnFinishState;
            Events.Update += OnUpdate;
        }

        private static void OnReset()
        {
            // Example: an offset of 30 moves the start to -20 - 30 = -50.
            generationPointZ = generationStartZ - generationStartZOffset;
        }

        private static void OnLateReset()
        {
            UpdateGeneration();
        }

        private static void OnFinishState()
        {
            if (LevelsManager.currentLevelSucceed)
            {
                List<Road> roads = PoolsManager.GetPoolsActiveElements<Road>().ToList();
                // Sorting ascending by z makes roads[0] the rearmost road; at least one active
                // road must exist.
                roads.Sort((road1, road2) => (road1.transform.position.z > road2.transform.position.z) ? 1 : -1);

                var rearRoadZ = roads[0].GetPositionZ();
                // Example: player at 1000 and rear road at 950 give 50 + (-20) = 30.
                generationStartZOffset = (PlayerManager.player.GetPositionZ() - rearRoadZ) + generationStartZ;
            } else
            {
                generationStartZOffset = 0;
            }
        }

        public static float GetPosition()
        {
            return generationPointZ;
        }

        /// <summary>
        /// Adds to generationPointZ rather than assigning it.
        /// </summary>
        public static void SetPosition(float position)
        {
            generationPointZ += position;
        }

        public static void SetCurrentType(GenerationType type)
        {
            GenerationManager.type = type;
        }

        public static GenerationType GetCurrentType()
        {
            return type;
        }

        public static GenerationType GetType(Type type)
        {
            // Throws KeyNotFoundException for a road type missing from this scene's data.
            return types[type];
        }

        private static void UpdateGeneration()
        {
            if (CameraManager.camera == null)
            {
                return;
            }

            // Each pass must move generationPointZ forward through SetPosition, or this loop never
            // ends.
            while (generationPointZ < CameraManager.camera.GetPositionZ() + distance)
            {
                Events.OnGenerationGenerateRequest();
                Events.OnGenerationUpdateRequest();
            }

            Events.OnGenerationClearRequest();
        }

        private static void OnUpdate()
        {
            switch (StatesManager.currentState)
            {
                case StatesManager.State.Start:
                case StatesManager.State.Game:
                    UpdateGeneration();
                    break;
            }
        }
    }
}
