// Stand-in for the Unity engine: Collider and BoxCollider. A collider is a box (centre and size in
// its object's space) that Physics tests through its transform.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Collider() { Physics.Track(this); }

        /// <summary>The box in the object's space; a bare Collider is a point at its origin.</summary>
        internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.zero);

        internal bool Live => enabled && gameObject != null && gameObject.activeInHierarchy;

        internal Box WorldBox() => Box.Of(transform, LocalBox.center, LocalBox.size);

        /// <summary>The Rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody => gameObject?.GetComponentInParent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Bounds LocalBox => new Bounds(center, size);
    }
}
