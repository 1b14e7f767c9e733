// Stand-in for DOTween (DG.Tweening): Tweener, a tween of one value (a float, an int or a vector,
// all kept as a Vector3) between a start and an end, through getter and setter.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener : Tween
    {
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        internal Vector3 start, end, change;
        /// <summary>The start is given (From, a virtual tween) rather than read when it starts.</summary>
        internal bool fixedStart;
        internal bool snap;
        /// <summary>Runs once the start and change are known (rotations adjust the change).</summary>
        internal Action<Tweener> prepare;

        internal Tweener(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
            : base(target, DOTween.defaultEaseType)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
        }

        /// <summary>From(): the target jumps to the end value now and will tween back to where it is.</summary>
        internal void SetFrom()
        {
            Vector3 current = getter();
            start = end;
            end = current;
            fixedStart = true;
            Set(start);
        }

        internal override void Startup()
        {
            if (!fixedStart)
            {
                try { start = getter(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    active = false;
                    return;
                }
                if (relative) end += start;
            }
            change = end - start;
            prepare?.Invoke(this);
            if (speedBased) duration = duration > 0f ? change.magnitude / duration : 0f;
        }

        internal override void Apply(int k, float pos)
        {
            float t = loopType == LoopType.Yoyo && k % 2 == 1 ? duration - pos : pos;
            float share = DOTween.Evaluate(ease, t, duration) + (loopType == LoopType.Incremental ? k : 0);
            Set(start + change * share);
        }

        internal override void Rewind()
        {
            base.Rewind();
            if (started) Apply(0, 0f);
        }

        private void Set(Vector3 v)
        {
            if (snap) v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
            try { setter(v); }
            catch (Exception e)
            {
                Debug.LogException(e);
                active = false;
            }
        }
    }
}
