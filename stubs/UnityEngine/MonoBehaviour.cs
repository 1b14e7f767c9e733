// Stand-in for the Unity engine: MonoBehaviour, the base of the game's scripts. The frame loop
// (PlayerLoop) calls Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable and
// OnDestroy by name, as Unity does; Invoke and coroutines run in scaled game time.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool onEnableCalled;
        internal System.Action updateCall;
        internal System.Action fixedUpdateCall;
        internal System.Action lateUpdateCall;

        /// <summary>Calls the method of that name after delay seconds.</summary>
        public void Invoke(string methodName, float time) => PlayerLoop.AddInvoke(this, methodName, time, -1f);

        /// <summary>Calls the method of that name after time seconds, then every repeatRate seconds.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            PlayerLoop.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => PlayerLoop.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => PlayerLoop.CancelInvoke(this, methodName);
        public bool IsInvoking(string methodName) => PlayerLoop.IsInvoking(this, methodName);

        /// <summary>Runs the enumerator to its first yield now and the rest in later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine, null);

        /// <summary>Starts the coroutine method of that name; StopCoroutine(name) stops it.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            var routine = PlayerLoop.CallByName(this, methodName, null) as IEnumerator;
            return routine == null ? null : PlayerLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) => PlayerLoop.StopCoroutines(this, methodName);
        public void StopCoroutine(Coroutine routine) => routine?.Stop();
    }
}
