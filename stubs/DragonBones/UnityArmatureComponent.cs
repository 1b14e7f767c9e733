// Stand-in for DragonBones: UnityArmatureComponent, a skeletal animation on a GameObject. Nothing
// is drawn or played.
namespace DragonBones
{
    public class UnityArmatureComponent : UnityEngine.MonoBehaviour
    {
        public string armatureName;
        public Animation animation { get; } = new Animation();
    }

    public class Animation
    {
        /// <summary>Plays the animation that many times (-1: its own count, 0: forever).</summary>
        public void Play(string animationName, int playTimes = -1) { }
    }
}
