// Stand-in for DOTween (DG.Tweening): Sequence, a timeline of tweens and callbacks placed at given
// times. Its own position (eased, loops and yoyo applied) moves the nested tweens and fires the
// callbacks it passes, in time order.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        private readonly List<Item> items = new List<Item>();
        /// <summary>Where the last tween was put (Join puts the next one there too).</summary>
        internal float lastInsert;
        /// <summary>Where on its timeline it was last set.</summary>
        private float local;

        internal Sequence() : base(null, Ease.Linear) { }

        /// <summary>Puts a tween on the timeline at the given time (plus its delay); it leaves the clock.</summary>
        internal Sequence Add(Tween t, float at)
        {
            running.Remove(t);
            at += t.delay;
            t.delay = 0f;
            if (t.loops < 0) t.loops = 1;
            t.speedBased = false;
            lastInsert = at;
            duration = Math.Max(duration, at + t.duration * t.loops);
            return Place(new Item { at = at, tween = t });
        }

        internal Sequence AddCallback(TweenCallback callback, float at)
        {
            duration = Math.Max(duration, at);
            return Place(new Item { at = at, callback = callback });
        }

        /// <summary>Moves everything later by shift and makes the timeline longer by grow (intervals).</summary>
        internal Sequence Interval(float shift, float grow)
        {
            foreach (Item it in items) it.at += shift;
            duration += grow;
            lastInsert += shift;
            return this;
        }

        private Sequence Place(Item item)
        {
            int i = items.Count;
            while (i > 0 && items[i - 1].at > item.at) i--;
            items.Insert(i, item);
            return this;
        }

        internal override void Apply(int k, float pos)
        {
            if (loopType == LoopType.Yoyo && k % 2 == 1) pos = duration - pos;
            float to = ease == Ease.Linear ? pos : DOTween.Evaluate(ease, pos, duration) * duration, from = local;
            bool forward = to >= from;
            local = to;
            for (int n = 0; n < items.Count && active; n++)
            {
                Item it = items[forward ? n : items.Count - 1 - n];
                if (it.callback != null)
                {
                    if (it.fired || it.at < Math.Min(from, to) - Eps || it.at > Math.Max(from, to) + Eps) continue;
                    it.fired = true;
                    if (!quiet) Call(it.callback);
                    continue;
                }
                Tween t = it.tween;
                if (!t.active) continue;
                if (t.TargetGone())
                {
                    t.active = false;
                    continue;
                }
                float full = t.duration * t.loops;
                float a = Math.Clamp(from - it.at, 0f, full), b = Math.Clamp(to - it.at, 0f, full);
                if (a == b && !(b == full && to >= it.at - Eps && !t.completed)) continue;
                t.quiet = quiet;
                t.Seek(b, forward);
                t.quiet = false;
            }
        }

        /// <summary>
        /// Restart loops rewind the nested tweens (last first); incremental ones go on from where
        /// they ended; a yoyo turns back (a callback just fired at the turn is not fired again).
        /// </summary>
        internal override void NewLoop()
        {
            if (loopType == LoopType.Yoyo)
            {
                foreach (Item it in items) it.fired &= Math.Abs(it.at - local) <= Eps;
                return;
            }
            if (loopType == LoopType.Incremental) Shift(this);
            Restart();
        }

        private static void Shift(Tween t)
        {
            if (t is Tweener w) w.start += w.change;
            else foreach (Item it in ((Sequence)t).items)
                if (it.tween != null && it.tween.started) Shift(it.tween);
        }

        internal override void Rewind()
        {
            base.Rewind();
            Restart();
        }

        private void Restart()
        {
            local = 0f;
            for (int n = items.Count - 1; n >= 0; n--)
            {
                items[n].fired = false;
                if (items[n].tween != null && items[n].tween.started) items[n].tween.Rewind();
            }
        }
    }
}
