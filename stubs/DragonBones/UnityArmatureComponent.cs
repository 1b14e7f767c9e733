// Stand-in for DragonBones: UnityArmatureComponent, a skeletal animation on a GameObject. Nothing
// is drawn; what was asked to play is kept.
namespace DragonBones
{
    public class UnityArmatureComponent : UnityEngine.MonoBehaviour
    {
        public string armatureName;
        public Animation animation { get; } = new Animation();
    }

    public class Animation
    {
        public string lastAnimationName;
        /// <summary>How many times it plays (-1: the animation's own count, 0: forever).</summary>
        public int playTimes;

        public void Play(string animationName, int playTimes = -1)
        {
            lastAnimationName = animationName;
            this.playTimes = playTimes;
        }
    }
}
