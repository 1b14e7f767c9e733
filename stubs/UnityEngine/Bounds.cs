// Stand-in for the Unity engine: Bounds, an axis-aligned box (centre and size).
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        /// <summary>Grows this box to hold the other box too.</summary>
        public void Encapsulate(Bounds bounds)
        {
            Vector3 lo = new Vector3(Mathf.Min(min.x, bounds.min.x), Mathf.Min(min.y, bounds.min.y), Mathf.Min(min.z, bounds.min.z));
            Vector3 hi = new Vector3(Mathf.Max(max.x, bounds.max.x), Mathf.Max(max.y, bounds.max.y), Mathf.Max(max.z, bounds.max.z));
            center = (lo + hi) * 0.5f;
            size = hi - lo;
        }
    }
}
