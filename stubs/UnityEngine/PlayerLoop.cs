// Stand-in for the Unity engine: the player loop. RunFrame is the one call a host makes to let
// a frame pass: Start, FixedUpdate (0.02 s steps of scaled time) with the physics step, Update,
// Invoke, coroutines, tweens, LateUpdate, end-of-frame coroutines, destroys and scene loads, in
// Unity's order. An exception in a script is logged and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float FixedDeltaTime = 0.02f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static bool loadingScene;

        /// <summary>Run at the start of a frame (input).</summary>
        internal static Action frameStarted;
        /// <summary>Run after each FixedUpdate step (physics).</summary>
        internal static Action fixedStepped;
        /// <summary>Run after Update and the coroutines, with the scaled and unscaled time (tweens).</summary>
        internal static Action<float, float> updated;
        /// <summary>Run at the very end of a frame (scene loads).</summary>
        internal static Action frameEnded;

        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Invocation> invocations = new List<Invocation>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static float fixedTime;

        private sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeat;
        }

        /// <summary>Lets one frame of the given length (in unscaled seconds) pass.</summary>
        public static void RunFrame(float seconds)
        {
            Time.frameCount++;
            float scaled = seconds * Time.timeScale;
            Time.deltaTime = scaled;
            frameStarted?.Invoke();

            RunStarts();
            // Unity clamps a frame's delta to Time.maximumDeltaTime (a third of a second by
            // default), which bounds how many FixedUpdate steps one frame can run; nothing clamps
            // it here, so a 1 s frame at time scale 1 runs about fifty steps in a row.
            fixedTime += scaled;
            while (fixedTime >= FixedDeltaTime)
            {
                fixedTime -= FixedDeltaTime;
                Time.deltaTime = FixedDeltaTime;
                foreach (MonoBehaviour mb in Active()) Call(mb, mb.fixedUpdateCall);
                fixedStepped?.Invoke();
                Time.deltaTime = scaled;
            }
            // Time.timeAsDouble moves only here, after the fixed steps, so every FixedUpdate in a
            // frame reads the previous frame's time; Unity returns the fixed time inside
            // FixedUpdate, which grows by one step on each call.
            Time.timeAsDouble += scaled;

            RunStarts();
            foreach (MonoBehaviour mb in Active()) Call(mb, mb.updateCall);
            RunInvokes();
            RunCoroutines(false);
            updated?.Invoke(scaled, seconds);
            foreach (MonoBehaviour mb in Active()) Call(mb, mb.lateUpdateCall);
            RunCoroutines(true);
            FlushDestroys();
            frameEnded?.Invoke();
        }

        /// <summary>Runs frames of 1/60 s for the given time.</summary>
        public static void Run(float seconds, float frameLength = 1f / 60f)
        {
            for (float t = 0f; t < seconds - 1e-6f; t += frameLength) RunFrame(frameLength);
        }

        /// <summary>Sends OnApplicationFocus and OnApplicationPause, as the phone does when the game goes to the background (false) or back (true).</summary>
        public static void SetFocus(bool focus)
        {
            foreach (MonoBehaviour mb in Active()) Message(mb, "OnApplicationFocus", focus);
            foreach (MonoBehaviour mb in Active()) Message(mb, "OnApplicationPause", !focus);
        }

        /// <summary>Quits as a phone closes a game: OnApplicationPause(true), OnApplicationQuit, then every object is destroyed.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Active()) Message(mb, "OnApplicationPause", true);
            foreach (MonoBehaviour mb in Active()) Message(mb, "OnApplicationQuit", null);
            DestroyAll(true);
        }

        /// <summary>Destroys every object (with those kept on load when all is set) now.</summary>
        internal static void DestroyAll(bool all)
        {
            foreach (GameObject root in roots.ToArray())
                if (all || !root.keepOnLoad) DestroyNow(root);
            if (all)
            {
                coroutines.Clear();
                invocations.Clear();
                destroyQueue.Clear();
            }
        }

        private static IEnumerable<MonoBehaviour> Active()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.isActiveAndEnabled) yield return mb;
        }

        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in Active())
                {
                    if (mb.started) continue;
                    mb.started = true;
                    any = true;
                    Call(mb, "Start");
                }
            }
        }

        // ---- lifecycle --------------------------------------------------------------------

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            mb.updateCall = Bind(mb, "Update");
            mb.fixedUpdateCall = Bind(mb, "FixedUpdate");
            mb.lateUpdateCall = Bind(mb, "LateUpdate");
            behaviours.Add(mb);
            Call(mb, "Awake");
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Enable(mb);
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (mb.onEnableCalled) return;
            mb.onEnableCalled = true;
            Call(mb, "OnEnable");
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Call(mb, "OnDisable");
        }

        /// <summary>The activity of go's tree changed: Awake/OnEnable or OnDisable below it.</summary>
        internal static void PropagateActive(GameObject go, bool nowActive)
        {
            if (loadingScene && nowActive) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (nowActive)
                {
                    if (!mb.awoken) Awaken(mb);
                    else if (mb.enabled) Enable(mb);
                }
                else
                {
                    if (mb.awoken && mb.enabled) Disable(mb);
                    StopCoroutines(mb, null);
                }
            }
            foreach (Transform child in go.transform.Children())
                if (child.gameObject.activeSelf && !child.destroyed) PropagateActive(child.gameObject, nowActive);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        private static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) PropagateActive(go, false);
                DestroyTree(go);
                if (go.transform.parent == null) roots.Remove(go);
                else go.transform.SetParent(null, false);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled && c.gameObject.activeInHierarchy) Disable(mb);
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.Children()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            go.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken) Call(mb, "OnDestroy");
                behaviours.Remove(mb);
                StopCoroutines(mb, null);
                invocations.RemoveAll(i => i.owner == mb);
            }
            c.destroyed = true;
        }

        // ---- calls by name ----------------------------------------------------------------

        private static MethodInfo Find(Type type, string name, int parameters)
        {
            var key = (type, name + "/" + parameters);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                    if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition) { found = m; break; }
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        private static Action Bind(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, 0);
            return m == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), mb, m);
        }

        private static void Call(MonoBehaviour mb, Action action)
        {
            if (action == null || mb.destroyed) return;
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        private static void Call(MonoBehaviour mb, string name) => CallByName(mb, name, null);

        /// <summary>
        /// Calls the method of that name, with the argument where it takes one, as SendMessage
        /// and Invoke do; what it returns (a coroutine's enumerator) is handed back.
        /// </summary>
        internal static object CallByName(MonoBehaviour mb, string name, object arg)
        {
            Type type = mb.GetType();
            MethodInfo m = arg == null ? Find(type, name, 0) ?? Find(type, name, 1) : Find(type, name, 1) ?? Find(type, name, 0);
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Message(MonoBehaviour mb, string name, object arg) => CallByName(mb, name, arg);

        // ---- Invoke -----------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat) =>
            invocations.Add(new Invocation { owner = owner, method = method, due = Time.timeAsDouble + delay, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invocations.RemoveAll(i => i.owner == owner && (method == null || i.method == method));

        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            invocations.Exists(i => i.owner == owner && i.method == method);

        private static void RunInvokes()
        {
            foreach (Invocation inv in invocations.ToArray())
            {
                if (inv.due > Time.timeAsDouble + 1e-5 || !invocations.Contains(inv)) continue;
                if (inv.repeat > 0f) inv.due += inv.repeat;
                else invocations.Remove(inv);
                if (!inv.owner.destroyed) Call(inv.owner, inv.method);
            }
        }

        // ---- coroutines -------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, name);
            co.Step();
            if (!co.finished) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == owner && (name == null || co.methodName == name)) co.Stop();
            coroutines.RemoveAll(co => co.finished);
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.finished) continue;
                bool ready = endOfFrame
                    ? co.atEndOfFrame
                    : !co.atEndOfFrame && (co.waitingFor != null ? co.waitingFor.finished
                        : co.resumeTime >= 0 ? Time.timeAsDouble + 1e-5 >= co.resumeTime
                        : Time.frameCount >= co.resumeFrame);
                if (ready) co.Step();
            }
            coroutines.RemoveAll(co => co.finished);
        }
    }
}
