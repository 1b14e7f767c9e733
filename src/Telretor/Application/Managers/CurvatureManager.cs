/*
 * Applies the visual environment: world bend from the application settings, plus skybox, fog and
 * light colour for the current scene. Both are applied at start, together with shadows, and again
 * whenever settings change. The bend is set back to zero when the application finishes.
 */
namespace Telretor.Application.Managers
{
    using Telretor.Managers;
    using Telretor.Shaders;
    using Telretor.Application.Settings;

    using UnityEngine;

    public static class CurvatureManager
    {
        public static void Initialize()
        {
            Subscribe();
        }

        private static void Subscribe()
        {
            Telretor.Events.ApplicationStarted += OnApplicationStarted;
            Telretor.Events.ApplicationFinished += OnApplicationFinished;
            Events.SettingsChanged += OnSettingsChanged;
        }

        private static void OnApplicationStarted()
        {
            UpdateCurvature();
            UpdateSceneFog();
            EffectsManager.SetShadows();
        }

        private static void OnApplicationFinished()
        {
            EffectsManager.SetWorldBend(Vector3.zero);
        }

        private static void OnSettingsChanged()
        {
            UpdateCurvature();
            UpdateSceneFog();
        }

        private static void UpdateCurvature()
        {
            EffectsManager.SetWorldBend(SettingsManager.application.curvature);
        }

        private static void UpdateSceneFog()
        {
            // GameMode 2 uses the West environment whatever scene is stored.
            SceneType sceneType = (SceneType)(SingletonBase<PlayerData>.Instance.GameScene);
            if (SingletonBase<PlayerData>.Instance.GameMode == 2)
            {
                sceneType = SceneType.West;
            }

            // The list is indexed by scene value minus one, so scene value 1 maps to entry 0. A
            // value of 0, or one beyond the list's length, throws.
            SceneEnvironmentSetting sceneEnvironmentSetting = SettingsManager.application.sceneEnvironmentList[(int)sceneType - 1];
            RenderSettings.skybox = sceneEnvironmentSetting.skybox;
            EffectsManager.SetSceneFogColor(sceneEnvironmentSetting.fogColor);
            EffectsManager.SetSceneFogMode(sceneEnvironmentSetting.fogMode);
            EffectsManager.SetSceneFogDistance(sceneEnvironmentSetting.fogStartDistance, sceneEnvironmentSetting.fogEndDistance);

            GameLight.Instance.SetLightColor(sceneEnvironmentSetting.lightColor);
        }
    }
}
