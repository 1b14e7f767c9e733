// Stand-in for the Unity engine: Rigidbody. A body that isn't kinematic is moved by Physics in each
// fixed step by its velocity (with gravity) and angular velocity; forces change its velocity, and
// friction slows it where it lies on a static collider.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public Vector3 velocity;
        /// <summary>Radians per second about the axis.</summary>
        public Vector3 angularVelocity;

        public Rigidbody() { Physics.Track(this); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic) velocity += force / mass;
        }

        /// <summary>
        /// A force (acting for one fixed step) away from the point, falling off linearly to nothing
        /// at the radius.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 d = transform.position - explosionPosition;
            float distance = d.magnitude;
            if (isKinematic || (explosionRadius > 0f && distance > explosionRadius)) return;
            float f = explosionRadius > 0f ? explosionForce * (1f - distance / explosionRadius) : explosionForce;
            velocity += (distance > 0f ? d / distance : Vector3.up) * (f / mass * PlayerLoop.FixedDeltaTime);
        }

        internal void Move(float dt, Vector3 gravity)
        {
            if (isKinematic || !gameObject.activeInHierarchy) return;
            if (useGravity) velocity += gravity * dt;
            transform.position += velocity * dt;
            if (angularVelocity != Vector3.zero)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }

        /// <summary>
        /// Moves a free body out of a static collider and stops its motion into it; friction (Unity's
        /// default dynamic friction, 0.6) takes from its sliding speed in proportion to the speed stopped.
        /// </summary>
        internal void PushOut(Vector3 move)
        {
            if (isKinematic || move == Vector3.zero) return;
            transform.position += move;
            Vector3 n = move.normalized;
            float into = Vector3.Dot(velocity, n);
            if (into >= 0f) return;
            velocity -= n * into;
            Vector3 slide = velocity - n * Vector3.Dot(velocity, n);
            float loss = -0.6f * into;
            velocity -= slide.magnitude <= loss ? slide : slide.normalized * loss;
        }
    }
}
