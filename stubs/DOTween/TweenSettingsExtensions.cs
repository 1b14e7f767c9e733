// Stand-in for DOTween (DG.Tweening): the chained settings and callbacks of a tween, the building of
// sequences, and Kill.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        /// <summary>-1 loops forever; 0 is one loop, as in DOTween.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType? loopType = null) where T : Tween
        {
            t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType ?? t.loopType;
            return t;
        }

        /// <summary>The end value is added to the start value read when it starts.</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            t.relative = isRelative;
            return t;
        }

        /// <summary>The duration given is a speed, in units per second.</summary>
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
        {
            t.speedBased = isSpeedBased;
            return t;
        }

        /// <summary>True: it runs in unscaled time (Time.timeScale does not touch it).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        /// <summary>Makes it a FROM tween: the target jumps to the end value now and tweens back to its current value.</summary>
        public static T From<T>(this T t) where T : Tweener
        {
            t.SetFrom();
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStepComplete = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t) => s.Add(t, s.duration);
        public static Sequence Join(this Sequence s, Tween t) => s.Add(t, s.lastInsert);
        public static Sequence AppendInterval(this Sequence s, float interval) => s.Interval(0f, interval);
        public static Sequence PrependInterval(this Sequence s, float interval) => s.Interval(interval, interval);
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s.AddCallback(callback, s.duration);
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) => s.AddCallback(callback, atPosition);
    }

    public static class TweenExtensions
    {
        /// <summary>Stops it (a null tween is let be); complete: it first jumps to its end and sends OnComplete.</summary>
        public static void Kill(this Tween t, bool complete = false) => t?.Stop(complete);
    }
}
