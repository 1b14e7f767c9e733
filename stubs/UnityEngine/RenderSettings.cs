// Stand-in for the Unity engine: the global drawing settings (RenderSettings, QualitySettings,
// Shader's global values) and their enums. They keep what is set; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color fogColor;
        public static FogMode fogMode;
        public static float fogStartDistance;
        public static float fogEndDistance;
        public static Material skybox;
    }

    public static class QualitySettings
    {
        public static ShadowQuality shadows;
        public static ShadowResolution shadowResolution;
        public static ShadowProjection shadowProjection;
        public static ShadowmaskMode shadowmaskMode;
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        public static int globalMaximumLOD = int.MaxValue;

        /// <summary>
        /// The value is only stored under its name; in Unity it sets that global property for every
        /// shader, but nothing here reads it.
        /// </summary>
        public static void SetGlobalVector(string name, Vector4 value) => vectors[name] = value;
    }

    public enum FogMode
    {
        Linear = 1
    }

    public enum ShadowQuality
    {
        Disable = 0,
        All = 2
    }

    public enum ShadowResolution
    {
        Medium = 1
    }

    public enum ShadowProjection
    {
        StableFit = 1
    }

    public enum ShadowmaskMode
    {
        Shadowmask = 0
    }
}
