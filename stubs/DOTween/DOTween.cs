// Stand-in for DOTween (DG.Tweening): the DOTween entry points, its enums, delegates and eases.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>Not used: it only lets the namespace, which the game imports, exist.</summary>
    public struct FloatOptions { }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only these eases exist here, while DOTween has many more; Evaluate treats Linear and any
    /// unlisted value as a straight line.
    /// </summary>
    public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, OutCubic, OutQuart, InOutQuart, OutExpo, InOutCirc, OutBack }

    public enum LoopType { Restart, Yoyo, Incremental }

    /// <summary>
    /// DOTween also has FastBeyond360 and LocalAxisAdd, which this stub lacks.
    /// </summary>
    public enum RotateMode { Fast, WorldAxisAdd }

    /// <summary>
    /// DOTween also has Default and Verbose; only ErrorsOnly exists here.
    /// </summary>
    public enum LogBehaviour { ErrorsOnly }

    public enum UpdateType { Normal }

    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        public static UpdateType defaultUpdateType = UpdateType.Normal;

        private sealed class Setup : IDOTweenInit
        {
            /// <summary>
            /// Both capacities are ignored here, unlike DOTween, where SetCapacity sets how many
            /// tweeners and sequences it reserves.
            /// </summary>
            public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) => this;
        }

        /// <summary>Nothing to set up here: tweens run with safe mode on and no recycling.</summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) => new Setup();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            new Tweener(null, () => new Vector3(getter(), 0f, 0f), v => setter(v.x), new Vector3(endValue, 0f, 0f), duration);

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            new Tweener(null, () => new Vector3(getter(), 0f, 0f), v => setter((int)Math.Round(v.x)), new Vector3(endValue, 0f, 0f), duration);

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            new Tweener(null, () => getter(), v => setter(v), endValue, duration);

        /// <summary>A virtual tween: the value goes from startValue to endValue and is handed to the setter.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            var t = new Tweener(null, null, v => setter(v.x), new Vector3(endValue, 0f, 0f), duration);
            t.start = new Vector3(startValue, 0f, 0f);
            t.fixedStart = true;
            return t;
        }

        public static Sequence Sequence() => new Sequence();

        public static int Kill(object targetOrId, bool complete = false) => Each(targetOrId, t => t.Stop(complete));
        public static int KillAll(bool complete = false) => Each(null, t => t.Stop(complete));
        public static int Pause(object targetOrId) => Each(targetOrId, t => t.playing = false);
        public static int PauseAll() => Each(null, t => t.playing = false);
        public static int Play(object targetOrId) => Each(targetOrId, t => t.playing = true);
        public static int PlayAll() => Each(null, t => t.playing = true);

        /// <summary>Runs the action on each live tween of the clock whose id or target is targetOrId (all when null).</summary>
        private static int Each(object targetOrId, Action<Tween> action)
        {
            int n = 0;
            foreach (Tween t in Tween.running.ToArray())
            {
                if (!t.active || targetOrId != null && !Equals(t.id, targetOrId) && !ReferenceEquals(t.target, targetOrId)) continue;
                action(t);
                n++;
            }
            return n;
        }

        /// <summary>The eased share (0..1, OutBack overshoots) of a tween at time t of duration d.</summary>
        internal static float Evaluate(Ease ease, float t, float d)
        {
            if (d <= 0f || t >= d) return 1f;
            double x = Math.Max(t, 0f) / d, h = Math.PI / 2;
            switch (ease)
            {
                case Ease.InSine: return (float)(1 - Math.Cos(x * h));
                case Ease.OutSine: return (float)Math.Sin(x * h);
                case Ease.InOutSine: return (float)(-0.5 * (Math.Cos(Math.PI * x) - 1));
                case Ease.InQuad: return (float)(x * x);
                case Ease.OutQuad: return (float)(-x * (x - 2));
                case Ease.InOutQuad: return (float)(x < 0.5 ? 2 * x * x : 1 - 2 * (1 - x) * (1 - x));
                case Ease.OutCubic: return (float)(Math.Pow(x - 1, 3) + 1);
                case Ease.OutQuart: return (float)(1 - Math.Pow(x - 1, 4));
                case Ease.InOutQuart: return (float)(x < 0.5 ? 8 * Math.Pow(x, 4) : 1 - 8 * Math.Pow(x - 1, 4));
                case Ease.OutExpo: return (float)(1 - Math.Pow(2, -10 * x));
                case Ease.InOutCirc:
                    return (float)(x < 0.5 ? 0.5 * (1 - Math.Sqrt(1 - 4 * x * x)) : 0.5 * (Math.Sqrt(1 - (2 * x - 2) * (2 * x - 2)) + 1));
                case Ease.OutBack:
                    const double s = 1.70158;
                    return (float)((x - 1) * (x - 1) * ((s + 1) * (x - 1) + s) + 1);
                default: return (float)x;
            }
        }
    }
}
