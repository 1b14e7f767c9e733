// Stand-in for the Unity engine: Renderer (MeshRenderer, SkinnedMeshRenderer, TrailRenderer),
// Material, MaterialPropertyBlock and StaticBatchingUtility. They keep what is set on them; nothing
// is drawn.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public bool receiveShadows = true;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        /// <summary>The mesh's box in the object's space (from the prefab file).</summary>
        public Vector3 center;
        public Vector3 size;
        private Material[] shared = new Material[0];
        private MaterialPropertyBlock block = new MaterialPropertyBlock();

        /// <summary>The world axis-aligned bounds of the mesh's box through the transform.</summary>
        public Bounds bounds => Box.Of(transform, center, size).Bounds;

        /// <summary>The first material, copied for this renderer on first use, as in Unity.</summary>
        public Material material => Own(0);

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < Mathf.Max(shared.Length, 1); i++) Own(i);
                return (Material[])shared.Clone();
            }
            set { shared = (Material[])value.Clone(); }
        }

        /// <summary>
        /// The i-th material as this renderer's own copy. A renderer that was given none has the
        /// one default material.
        /// </summary>
        private Material Own(int i)
        {
            if (shared.Length == 0) shared = new[] { new Material { name = "Default-Material" } };
            Material m = shared[i];
            if (m != null && !ReferenceEquals(m.owner, this))
                shared[i] = m = new Material(m) { name = m.name + " (Instance)", owner = this };
            return m;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties) => properties.CopyTo(block);
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        /// <summary>Removes the trail's points; none are kept here.</summary>
        public void Clear() { }
    }

    public class Material : Object
    {
        public int renderQueue = 2000;
        internal Renderer owner;
        private Dictionary<string, object> values = new Dictionary<string, object>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            renderQueue = source.renderQueue;
            values = new Dictionary<string, object>(source.values);
        }

        public void SetColor(string name, Color value) => values[name] = value;
        public void SetInt(string name, int value) => values[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => values[name + "#offset"] = value;
    }

    public class MaterialPropertyBlock
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) => colors[name] = value;

        internal void CopyTo(MaterialPropertyBlock dest)
        {
            dest.colors.Clear();
            foreach (KeyValuePair<string, Color> e in colors) dest.colors[e.Key] = e.Value;
        }
    }

    public static class StaticBatchingUtility
    {
        /// <summary>Batches the objects' meshes for drawing: nothing to do here.</summary>
        public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1
    }
}
