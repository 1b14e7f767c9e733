// Stand-in for DOTween (DG.Tweening): Tween, the base of tweeners and sequences, and the clock that
// advances the running ones each frame (after Update), in scaled time or, with SetUpdate(true),
// unscaled time. A tween nested in a sequence is moved by the sequence's position instead.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal static readonly List<Tween> running = new List<Tween>();
        private static bool hooked;

        internal object id;
        internal object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool relative, speedBased, unscaled;
        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete;
        internal bool active = true, playing = true, started, completed;
        /// <summary>Set while Kill(true) completes it: only OnComplete is sent.</summary>
        internal bool quiet;
        /// <summary>Loops done, and the time inside the current loop.</summary>
        internal int loop;
        internal float position;
        private float waited;
        /// <summary>Frame times are summed in floats: a time this close to a mark has reached it.</summary>
        internal const float Eps = 1e-5f;

        internal Tween(object target, Ease ease)
        {
            this.target = target;
            this.ease = ease;
            if (!hooked)
            {
                hooked = true;
                PlayerLoop.updated += Tick;
            }
            running.Add(this);
        }

        private static void Tick(float scaled, float unscaled)
        {
            foreach (Tween t in running.ToArray())
                if (t.active && t.playing) t.Advance(t.unscaled ? unscaled : scaled);
            running.RemoveAll(t => !t.active);
        }

        /// <summary>Safe mode: a tween whose target object was destroyed is killed.</summary>
        internal bool TargetGone() => target is UnityEngine.Object o && o == null;

        private void Advance(float dt)
        {
            if (TargetGone())
            {
                active = false;
                return;
            }
            if (waited < delay)
            {
                waited += dt;
                if (waited < delay - Eps) return;
                dt = waited - delay;
                waited = delay;
            }
            if (Begin()) Step(position + dt);
        }

        /// <summary>The first time it runs (after its delay): start values are read and OnStart is sent.</summary>
        internal bool Begin()
        {
            if (!started)
            {
                started = true;
                Startup();
                if (active && !quiet) Call(onStart);
            }
            return active;
        }

        /// <summary>Moves forward to the time `to` of the current loop, going through the loop ends on the way.</summary>
        private void Step(float to)
        {
            int steps = 0;
            bool done = false;
            while (to >= duration - Eps)
            {
                Apply(loop, duration);
                if (!active) return;
                loop++;
                steps++;
                to -= duration;
                done = loops >= 0 && loop >= loops;
                if (done) break;
                NewLoop();
                if (duration <= 0f) break;
            }
            position = done ? duration : Math.Max(to, 0f);
            if (!done) Apply(loop, position);
            if (!quiet)
            {
                Call(onUpdate);
                for (int i = 0; i < steps; i++) Call(onStepComplete);
            }
            if (!done) return;
            completed = true;
            active = false;
            Call(onComplete);
        }

        /// <summary>Kills it; with complete, it first jumps to its end (not for endless loops) and sends OnComplete.</summary>
        internal void Stop(bool complete)
        {
            if (complete && active && loops >= 0)
            {
                quiet = true;
                if (Begin()) Step(float.MaxValue);
                quiet = false;
            }
            active = false;
        }

        /// <summary>Inside a sequence: goes to time p of its whole run (all loops), as the sequence's position says.</summary>
        internal void Seek(float p, bool forward)
        {
            if (!Begin()) return;
            int k = duration > 0f ? Math.Min((int)(p / duration), loops - 1) : loops - 1;
            if (k < loop) Rewind();
            for (; loop < k; NewLoop())
            {
                Apply(loop, duration);
                loop++;
            }
            position = p - k * duration;
            Apply(k, position);
            if (!quiet) Call(onUpdate);
            bool end = p >= duration * loops;
            if (end && forward && !completed)
            {
                completed = true;
                Call(onComplete);
            }
            else if (!end) completed = false;
        }

        /// <summary>Back to its start (values too, once started).</summary>
        internal virtual void Rewind()
        {
            loop = 0;
            position = 0f;
            completed = false;
        }

        internal virtual void Startup() { }

        /// <summary>Sets what it drives to time pos of loop k (yoyo and incremental loops applied).</summary>
        internal abstract void Apply(int k, float pos);

        /// <summary>A new loop begins.</summary>
        internal virtual void NewLoop() { }

        /// <summary>Runs a callback; an exception in it is logged and the tween goes on, as in DOTween's safe mode.</summary>
        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
