/*
 * Defines two types: an asset that holds a test flag and one list of GenerationType entries per
 * environment, and a serializable per-scene record of skybox, fog and light colour. The using
 * static directive lets members of GenerationManager be named without qualification.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Telretor.Application.Managers.GenerationManager;

namespace Telretor.Application.Settings
{
    [CreateAssetMenu(menuName = "Telretor/Application/GenerationSettings")]
    public class GenerationSettings : ScriptableObject
    {
        [Header("是否测试全部道路")]
        public bool isTestRoad;
        [Header("城市")]
        public List<GenerationType> data;
        [Header("沙滩")]
        public List<GenerationType> beachData;
        [Header("森林")]
        public List<GenerationType> forestData;
        [Header("洞穴")]
        public List<GenerationType> caveData;
        [Header("西部")]
        public List<GenerationType> westData;
    }

    /// <summary>
    /// Serializable lets Unity store each entry inline inside
    /// ApplicationSettings.sceneEnvironmentList.
    /// </summary>
    [Serializable]
    public class SceneEnvironmentSetting
    {
        [Header("天空盒子")]
        public Material skybox;

        [Header("雾效颜色")]
        public Color fogColor;

        /// <summary>
        /// In Unity, Linear fog uses the start and end distances below, and the exponential modes
        /// ignore them.
        /// </summary>
        [Header("雾效模式")]
        public FogMode fogMode = FogMode.Linear;
        [Header("雾效开始距离")]
        public float fogStartDistance = 20f;
        [Header("雾效结束距离")]
        public float fogEndDistance = 70f;

        [Header("灯光颜色")]
        public Color lightColor = Color.white;
    }
}
