/*
 * Sets global shader values, scene fog and shadow quality. Only ResetAll is hooked to an event:
 * after Initialize, it clears the world bend when the application finishes.
 */
using UnityEngine;

namespace Telretor.Shaders
{
    public class EffectsManager
    {
        public static void Initialize()
        {
            Subscribe();
        }
        
        /// <summary>
        /// Each call adds ResetAll to ApplicationFinished again, so it would then run once per
        /// call.
        /// </summary>
        public static void Subscribe()
        {
            Events.ApplicationFinished += ResetAll;
        }

        public static void ResetAll()
        {
            ResetWorldBend();
        }

        public static void SetWorldBend(Vector3 bendDir)
        {
            // The Vector3 becomes a Vector4 with w set to 0.
            Shader.SetGlobalVector("_WorldBend", bendDir);
        }
        
        public static void ResetWorldBend()
        {
            Shader.SetGlobalVector("_WorldBend", new Vector4(0, 0, 0, 0));
        }
        
        public static void SetRectFogColor(Color color)
        {
            // The Color is passed as a Vector4 of r, g, b, a.
            Shader.SetGlobalVector("_RectFogColor", color);
        }

        public static void SetSceneFogColor(Color fogColor)
        {
            RenderSettings.fogColor = fogColor;
        }
        
        public static void SetSceneFogMode(FogMode fogMode)
        {
            RenderSettings.fogMode = fogMode;
        }

        public static void SetSceneFogDistance(float startDistance, float endDistance)
        {
            RenderSettings.fogStartDistance = startDistance;
            RenderSettings.fogEndDistance = endDistance;
        }

        /// <summary>
        /// Shadows are drawn only at High quality. Resolution and projection are set either way.
        /// </summary>
        public static void SetShadows()
        {
            QualitySettings.shadowmaskMode = ShadowmaskMode.Shadowmask;
            
            if (SettingData.Instance.QualityLevel  == DevicesQualityLevel.High)
            {
                QualitySettings.shadows = ShadowQuality.All;    
            }
            else
            {
                QualitySettings.shadows = ShadowQuality.Disable;
            }
            
            QualitySettings.shadowResolution = ShadowResolution.Medium;
            QualitySettings.shadowProjection = ShadowProjection.StableFit;
        }
    }
}
