// Stand-in for the Unity engine: Input, the keys and the pointer as the host hands them over. The
// host queues key presses and pointer events; at the start of the next frame a queued key is down
// for that frame and each pointer event goes to its handlers, as Unity's event system sends it.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    /// <summary>Host: what a queued pointer event does.</summary>
    public enum PointerAction
    {
        Down,
        Up,
        BeginDrag,
        Drag,
        EndDrag
    }

    public static class Input
    {
        private static readonly List<KeyCode> queuedKeys = new List<KeyCode>();
        private static readonly List<KeyCode> keysDown = new List<KeyCode>();
        private static readonly List<(PointerAction, GameObject, Vector2)> queuedPointers = new List<(PointerAction, GameObject, Vector2)>();

        static Input()
        {
            PlayerLoop.frameStarted += Deliver;
        }

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        /// <summary>Host: the key is pressed; GetKeyDown sees it during the next frame.</summary>
        public static void QueueKey(KeyCode key) => queuedKeys.Add(key);

        /// <summary>Host: a pointer event at a screen point on target, sent at the start of the next frame.</summary>
        public static void QueuePointer(PointerAction action, GameObject target, Vector2 screenPoint) =>
            queuedPointers.Add((action, target, screenPoint));

        private static void Deliver()
        {
            keysDown.Clear();
            keysDown.AddRange(queuedKeys);
            queuedKeys.Clear();
            var events = queuedPointers.ToArray();
            queuedPointers.Clear();
            foreach ((PointerAction action, GameObject target, Vector2 point) in events)
            {
                mousePosition = point;
                if (target != null) Send(action, target, new PointerEventData { position = point });
            }
        }

        /// <summary>To the first object from target up its parents with an active handler of the event; all its handlers run.</summary>
        private static void Send(PointerAction action, GameObject target, PointerEventData data)
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                bool handled = false;
                foreach (Component c in t.gameObject.GetComponents<Component>())
                {
                    if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                    try
                    {
                        handled |= Call(action, c, data);
                    }
                    catch (Exception e)
                    {
                        handled = true;
                        Debug.LogException(e);
                    }
                }
                if (handled) return;
            }
        }

        private static bool Call(PointerAction action, Component c, PointerEventData data)
        {
            switch (action)
            {
                case PointerAction.Down when c is IPointerDownHandler h: h.OnPointerDown(data); return true;
                case PointerAction.Up when c is IPointerUpHandler h: h.OnPointerUp(data); return true;
                case PointerAction.BeginDrag when c is IBeginDragHandler h: h.OnBeginDrag(data); return true;
                case PointerAction.Drag when c is IDragHandler h: h.OnDrag(data); return true;
                case PointerAction.EndDrag when c is IEndDragHandler h: h.OnEndDrag(data); return true;
                default: return false;
            }
        }
    }
}
