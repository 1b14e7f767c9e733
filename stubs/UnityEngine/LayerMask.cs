// Stand-in for the Unity engine: LayerMask and the project's layer table (Unity's built-in layers
// 0..5, then the names the game uses).
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI",
            "Ground", "RampGround", "BoostPlatform", "Trampoline", "Obstacles", "Box", "Pickups",
            "Character", "CharacterCollider", "Bike", "UICar", "UICharactor"
        };

        /// <summary>The layer's number, or -1 for a name not in the table.</summary>
        public static int NameToLayer(string layerName) =>
            string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(names, layerName);

        public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";

        /// <summary>The bit mask of the named layers.</summary>
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
