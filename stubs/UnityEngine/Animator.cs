// Stand-in for the Unity engine: Animator. It keeps its parameters, speed and IK goals; no
// animation is played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;
        private Dictionary<string, object> parameters = new Dictionary<string, object>();
        private Vector3[] ikPositions = new Vector3[4];
        private float[] ikWeights = new float[4];

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;

        /// <summary>A trigger stays set (GetBool reads it) as no state machine consumes it.</summary>
        public void SetTrigger(string name) => parameters[name] = true;

        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => ikPositions[(int)goal] = goalPosition;
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) => ikWeights[(int)goal] = value;
        public Vector3 GetIKPosition(AvatarIKGoal goal) => ikPositions[(int)goal];
        public float GetIKPositionWeight(AvatarIKGoal goal) => ikWeights[(int)goal];
    }

    public enum AvatarIKGoal
    {
        LeftHand = 2,
        RightHand = 3
    }
}
