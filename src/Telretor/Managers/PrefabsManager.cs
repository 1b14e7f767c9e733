/*
 * Loads prefabs from Resources under a scene-specific folder and a shared Public folder, and
 * instantiates them. It tracks every instance it creates, so instances can be hidden from the
 * hierarchy while the app runs and shown again while it is paused. Initialize picks the scene
 * folder from player data, so path-based loads before it use the default City folder.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Telretor.Entities;

namespace Telretor.Managers
{
    public static class PrefabsManager
    {
        /// <summary>
        /// Holds only instances made through Instantiate. Initialize clears the list, but the
        /// instances themselves are not destroyed.
        /// </summary>
        static List<Node> instances = new List<Node>();
        static SceneType sceneType = SceneType.City;

        #region Methods

        public static void Initialize()
        {
            instances.Clear();
            Subscribe();

            // GameScene is cast directly to SceneType, but GameMode 2 overrides it with West.
            sceneType = (SceneType) PlayerData.Instance.GameScene;

            if (PlayerData.Instance.GameMode == 2)
            {
                sceneType = SceneType.West;
            }
        }

        #endregion

        #region Subscribe methods

        private static void Subscribe()
        {
            Events.ApplicationLoaded += OnApplicationLoaded;
            Events.ApplicationPaused += OnApplicationPaused;
            Events.ApplicationResumed += OnApplicationResumed;
        }

        #endregion

        #region Events methods

        private static void OnApplicationPaused(bool sound)
        {
            // While paused, tracked instances are shown in the hierarchy. Resuming hides them
            // again. Both happen only when the hiding setting is on.
            if (Platform.Settings.hideElementsInHierarchy)
            {
                foreach (var instance in instances)
                {
                    instance.ShowInHierarchy();
                }
            }
        }

        private static void OnApplicationResumed()
        {
            if (Platform.Settings.hideElementsInHierarchy)
            {
                foreach (var instance in instances)
                {
                    instance.HideInHierarchy();
                }
            }
        }

        static void OnApplicationLoaded()
        {
        }

        #endregion

        public static T Instantiate<T>(T reference) where T : Node
        {
            var output = Object.Instantiate(reference);

            // Unity appends "(Clone)" to the names of instantiated copies. This removes it, so a
            // prefab named "camera.main" keeps that name.
            output.SetName(output.GetName().Replace("(Clone)", ""));
            output.Subscribe();

            instances.Add(output);

            if (Platform.Settings.hideElementsInHierarchy)
            {
                output.HideInHierarchy();
            }

            return output;
        }

        /// <summary>
        /// Yields a path such as "Prefabs/City/" for the City scene type.
        /// </summary>
        private static string GetScenePath()
        {
            return string.Format("Prefabs/{0}/", sceneType.ToString());
        }

        public static T Instantiate<T>() where T : Node
        {
            // This takes the first T found in the scene folder. It throws IndexOutOfRangeException
            // when none exists.
            return Instantiate(Resources.LoadAll<T>(GetScenePath())[0]);
        }

        public static T Instantiate<T>(string path) where T : Node
        {
            // The path is relative to the Prefabs folder.
            return Instantiate(Resources.Load<T>("Prefabs/" + path));
        }
        
        /**
         * Returns all types instances from given path(es). This method for service purpose. 
         */
        public static IEnumerable<T> GetPrefabs<T>(params string[] pathes) where T : Node
        {
            // For each path it yields the scene folder's matches first and then the Public
            // folder's. Enumeration is lazy, so every pass reloads from Resources. With path "" it
            // reads "Prefabs/City/" and then "Prefabs/Public/".
            foreach (var path in pathes)
            {
                var scene = Resources.LoadAll<T>(GetScenePath() + path);

                foreach (var element in scene)
                {
                    yield return element;
                }

                var @public = Resources.LoadAll<T>("Prefabs/Public/" + path);

                foreach (var element in @public)
                {
                    yield return element;
                }
            }
        }

        public static IEnumerable<Node> GetPrefabs(params string[] pathes)
        {
            return GetPrefabs<Node>(pathes);
        }
        
        /**
         * Returns all type instances from DEFAULT pathes. This method for main purpose 
         */
        public static IEnumerable<T> GetPrefabs<T>() where T : Node
        {
            return GetPrefabs<T>("");
        }

        /**
         * Returns all instances from DEFAULT pathes
         */
        public static IEnumerable<Node> GetPrefabs()
        {
            return GetPrefabs<Node>("");
        }
    }
}
