/*
 * Holds tuning values for the player, landing angles, generation and bots, level time, scene
 * environments, road curvature, camera clip distances, the UI fade and currency exchange, all in
 * one ScriptableObject asset. Whenever Unity validates the asset in the editor, it raises
 * Events.SettingsChanged so subscribers can reapply the values.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Telretor.Application.Settings
{
    /// <summary>
    /// CreateAssetMenu adds a Create menu entry, so instances are made as asset files and edited in
    /// the Inspector.
    /// </summary>
    [CreateAssetMenu(menuName = "Telretor/Application/ApplicationSettings")]
    public class ApplicationSettings : ScriptableObject
    {
        [Header("免费复活")]
        public bool freeRevive = false;

        [Header("控制灵敏度")]
        public float controlSensitivity;
        [Header("X轴控制范围")]
        public float controlRangeX;

        /// <summary>
        /// Assigning default gives 0, the same as leaving the field unset. Real values come from
        /// the asset.
        /// </summary>
        [Header("玩家重力加速度")]
        public float playerGravity = default;

        [Header("玩家加速时间")]
        public float playerAccelerationTime = default;

        [Header("玩家的\u0010正常速度")]
        public float playerRegularSpeed = default;

        [Header("玩家最大的增长速度")]
        public float playerMaxBoostSpeed = default;

        [Header("玩家单次的增长速度")]
        public float playerBoostSpeed = default;

        [Header("玩家单次的减少速度")]
        public float playerBoostSpeedReduction = default;

        [Header("玩家翻转力量")]
        public float playerFlipPower;

        /// <summary>
        /// The two perfect angles, like the two death angles below, are independent fields. Nothing
        /// here orders them or limits their range.
        /// </summary>
        [Header("完美动作的角度-A")]
        public float perfectAngle;

        [Header("完美动作的角度-B")]
        public float perfectAngle2;

        [Header("完美动作的加速时间")]
        public float playerPerfectStartTime;

        [Header("完美动作的减速时间")]
        public float playerPerfectEndTime;

        [Header("完美动作的增长速度")]
        public float playerPerfectBoostSpeed;

        [Header("普通动作的加速时间")]
        public float playerCommonStartTime;

        [Header("普通动作的减速时间")]
        public float playerCommonEndTime;

        [Header("普通动作的增长速度")]
        public float playerCommonBoostSpeed;

        [Header("玩家死亡的角度-A")]
        public float playerLandingDeathAngle;

        [Header("玩家死亡的角度-B")]
        public float playerLandingDeathAngle2;

        [Header("Generation")]
        public float generationDistance;

        [Header("机器人的最大生成距离")]
        public float botMaxGenerationDistance;

        public float generationContentStartEpsilon;

        public float generationContentFinishEpsilon;

        public float generationFinishEpsilon;

        [Header("限制靠近结束路段的距离")]
        public float generationRampsNearFinishRestrictedDistance;

        [Header("机器人的生成距离")]
        public float botGenerationDistance;

        [Header("关卡时间")]
        public float levelTime;

        [Header("机器人的速度因子")]
        public float botsSpeedModification;

        /// <summary>
        /// Initialised to an empty list, so a freshly created asset never holds null here, though
        /// the list can still be empty.
        /// </summary>
        [Header("场景环境设置")]
        public List<SceneEnvironmentSetting> sceneEnvironmentList = new List<SceneEnvironmentSetting>();



        [Header("道路弯曲度")]
        public Vector3 curvature;

        /// <summary>
        /// The array has no initialiser, so its length comes from the asset and may be zero.
        /// </summary>
        [Header("镜头渲染最远距离")]
        public float[] farClipPlaneArr;

        [Header("UI")]
        public float fadeScreenTime;

        /// <summary>
        /// In the editor, Unity calls this when the asset loads or a value is edited in the
        /// Inspector, so listeners can reapply settings live. Events resolves to
        /// Telretor.Application.Events, the nearer namespace. An override must call base to keep
        /// SettingsChanged firing.
        /// </summary>
        protected virtual void OnValidate()
        {
            Events.OnSettingsChanged();
        }


        /// <summary>
        /// These fields have no Header of their own, so the Inspector shows them after the UI
        /// header.
        /// </summary>
        public int minimumGemsQuantityForExchange;
        public int minimumAmountOfCoinsPerPurchase;
        public int coinsPerStep;

        /// <summary>
        /// Nothing here requires minStep to be at most maxStep.
        /// </summary>
        public int minStep;
        public int maxStep;
    }
}
