// Stand-in for the Unity engine: Coroutine and what a coroutine may yield (null for the next
// frame, WaitForSeconds in scaled time, WaitForEndOfFrame, another IEnumerator or Coroutine to
// wait for).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished;
        internal int resumeFrame;
        internal double resumeTime = -1;
        internal bool atEndOfFrame;
        internal Coroutine waitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal void Stop() { finished = true; }

        /// <summary>Runs the routine to its next wait; at its end it is finished.</summary>
        internal void Step()
        {
            resumeTime = -1;
            atEndOfFrame = false;
            waitingFor = null;
            while (!finished && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    finished = true;
                    return;
                }
                if (finished) return;
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                switch (current)
                {
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    case WaitForSeconds wait:
                        resumeTime = Time.timeAsDouble + wait.seconds;
                        return;
                    case WaitForEndOfFrame _:
                        atEndOfFrame = true;
                        return;
                    case Coroutine other:
                        if (other.finished) continue;
                        waitingFor = other;
                        return;
                    default:
                        // Every other yielded object resumes next frame here. Unity instead waits
                        // on some objects, such as an AsyncOperation until it completes.
                        resumeFrame = Time.frameCount + 1;
                        return;
                }
            }
            finished = true;
        }
    }
}
