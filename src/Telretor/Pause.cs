/*
 * Uses DOTween sequences as timers: each call builds a wait followed by a callback, optionally
 * looped and tagged with an id. The id-based methods then pause, resume or kill every tween
 * carrying that id; the unnamed Delay overload cannot be targeted that way.
 */
using DG.Tweening;
using DG.Tweening.Core;

namespace Telretor
{
    public static class Pause
    {
        public static void Delay(double time, DG.Tweening.TweenCallback action)
        {
            DOTween.Sequence().AppendInterval((float)time).AppendCallback(action);
        }

        public static void Delay(double time, string name, DG.Tweening.TweenCallback action)
        {
            DOTween.Sequence().AppendInterval((float)time).AppendCallback(action).SetId(name);
        }

        public static void Repeat(int count, string name, DG.Tweening.TweenCallback action)
        {
            // Waits one second before each callback; in DOTween a count of -1 loops forever.
            DOTween.Sequence().AppendInterval(1).AppendCallback(action).SetLoops(count).SetId(name);
        }

        public static void Repeat(int count, double delay, string name, DG.Tweening.TweenCallback action)
        {
            DOTween.Sequence().AppendInterval((float)delay).AppendCallback(action).SetLoops(count).SetId(name);
        }

        public static void P(string name)
        {
            DOTween.Pause(name);
        }

        public static void Resume(string name)
        {
            DOTween.Play(name);
        }

        /// <summary>
        /// Kills the sequence, so a pending callback with this id never fires and cannot be
        /// resumed.
        /// </summary>
        public static void Stop(string name)
        {
            DOTween.Kill(name);
        }
    }
}
