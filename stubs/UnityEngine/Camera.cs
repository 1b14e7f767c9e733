// Stand-in for the Unity engine: Camera. It keeps its settings and projects world points onto the
// screen as a perspective camera does; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static readonly List<Camera> cameras = new List<Camera>();

        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView = 60f;
        public float farClipPlane = 1000f;

        public Camera() { cameras.Add(this); }

        /// <summary>The first active and enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                cameras.RemoveAll(c => c.destroyed);
                foreach (Camera c in cameras)
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>Screen pixels from the bottom left; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * v.z;
            float w = h * Screen.width / Screen.height;
            return new Vector3((v.x / w + 1f) * 0.5f * Screen.width, (v.y / h + 1f) * 0.5f * Screen.height, v.z);
        }
    }
}
