using System;
using System.Runtime.CompilerServices;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Telretor.Entities
{
    /// <summary>
    /// Base of every engine object: its life in a pool, transform helpers in local space and tween
    /// helpers over DOTween. It declares no Awake or Update; subclasses declare their own.
    /// </summary>
    public class Node : MonoBehaviour
    {
        #region Private members

        /// <summary>
        /// The id of this node's tweens: StopTweens, PauseTweens and ResumeTweens pass the node,
        /// StopTween a name, and DOTween compares ids with Equals.
        /// </summary>
        private sealed class TweenId
        {
            private readonly Node node;
            private readonly string name;

            public TweenId(Node node, string name)
            {
                this.node = node;
                this.name = name;
            }

            public override bool Equals(object other) =>
                ReferenceEquals(other, node) || other is TweenId id && ReferenceEquals(id.node, node) && id.name == name;

            public override int GetHashCode() => RuntimeHelpers.GetHashCode(node);
        }

        /// <summary>
        /// Sequence items that are no tween (Delay, Finish, Complete, Name, Loops): what each does
        /// to the sequence it is put in.
        /// </summary>
        private static readonly ConditionalWeakTable<Tween, Action<Sequence>> marks = new ConditionalWeakTable<Tween, Action<Sequence>>();

        protected Pool pool;
        protected int poolIndex;
        protected float progress;

        #endregion

        #region Subscriptions

        public virtual void Subscribe()
        {
        }

        public virtual void Unsubscribe()
        {
        }

        public void SubscribeChildren()
        {
            foreach (Node node in GetComponentsInChildren<Node>(true))
            {
                if (node != this) node.Subscribe();
            }
        }

        public void UnsubscribeChildren()
        {
            foreach (Node node in GetComponentsInChildren<Node>(true))
            {
                if (node != this) node.Unsubscribe();
            }
        }

        #endregion

        #region Life

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnCreate()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Takes the node into use: it is activated (unless told not to) and OnCreate runs.
        /// </summary>
        public Node Create(bool activate = true)
        {
            if (activate) Activate();
            OnCreate();
            return this;
        }

        /// <summary>
        /// Puts the node out of use: a pooled node in use goes back to its pool first; then OnDestroy
        /// runs and it is deactivated.
        /// </summary>
        public void Destroy()
        {
            if (pool != null && pool.GetActiveElements().Contains(this)) pool.Destroy(poolIndex);
            OnDestroy();
            Deactivate();
        }

        public virtual void Activate()
        {
            gameObject.SetActive(true);
        }

        public virtual void Deactivate()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// A node's tweens stop when it is disabled or hidden, so no endless loop runs on behind it
        /// (OnEnable starts what it needs again).
        /// </summary>
        private void OnDisable()
        {
            StopTweens();
        }

        public void SetPool(Pool pool)
        {
            this.pool = pool;
        }

        public void SetPoolIndex(int index)
        {
            poolIndex = index;
        }

        public virtual int GetPoolStartElementsCount()
        {
            return 0;
        }

        public void Pause()
        {
            PauseTweens();
        }

        public void Resume()
        {
            ResumeTweens();
        }

        public virtual void SetParent(Node parent, bool worldPositionStays = false)
        {
            transform.SetParent(parent != null ? parent.transform : null, worldPositionStays);
        }

        public string GetName()
        {
            return name;
        }

        public void SetName(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// These only change what the editor's hierarchy window lists, so at run time they do nothing.
        /// </summary>
        public void ShowInHierarchy()
        {
        }

        public void HideInHierarchy()
        {
        }

        public void SetKinematic(bool kinematic)
        {
            Rigidbody body = GetComponent<Rigidbody>();
            if (body != null) body.isKinematic = kinematic;
        }

        #endregion

        #region Looks

        public virtual void SetColor(Color color)
        {
            foreach (Renderer renderer in GetComponentsInChildren<Renderer>()) renderer.material.SetColor("_Color", color);
        }

        public virtual void ClearTrail()
        {
            foreach (TrailRenderer trail in GetComponentsInChildren<TrailRenderer>(true)) trail.Clear();
        }

        /// <summary>
        /// A bar's share done (0..1); an Image on the node shows it as its fill.
        /// </summary>
        public virtual float GetProgress()
        {
            return progress;
        }

        public virtual void SetProgress(double value)
        {
            progress = (float)value;
            Image bar = GetComponent<Image>();
            if (bar != null) bar.fillAmount = progress;
        }

        /// <summary>
        /// Field of view of the UnityEngine.Camera on the node or its children.
        /// </summary>
        public void SetField(double field)
        {
            GetComponentInChildren<UnityEngine.Camera>(true).fieldOfView = (float)field;
        }

        #endregion

        #region Transform

        private static Vector3 With(Vector3 v, int axis, double value)
        {
            if (axis == 0) v.x = (float)value;
            else if (axis == 1) v.y = (float)value;
            else v.z = (float)value;
            return v;
        }

        private static float Lerp(float from, double to, double k) => from + ((float)to - from) * Mathf.Clamp01((float)k);

        private static float LerpAngle(float from, double to, double k) => from + Math.WrapAngle((float)to - from) * Mathf.Clamp01((float)k);

        public Vector3 GetPosition() => transform.localPosition;
        public float GetPositionX() => transform.localPosition.x;
        public float GetPositionY() => transform.localPosition.y;
        public float GetPositionZ() => transform.localPosition.z;
        public void SetPosition(Vector3 position) => transform.localPosition = position;
        public void SetPosition(double x, double y, double z) => SetPosition(new Vector3((float)x, (float)y, (float)z));
        public void SetPositionX(double x) => SetPosition(With(GetPosition(), 0, x));
        public void SetPositionY(double y) => SetPosition(With(GetPosition(), 1, y));
        public void SetPositionZ(double z) => SetPosition(With(GetPosition(), 2, z));
        public void LerpPositionX(double x, double k) => SetPositionX(Lerp(GetPositionX(), x, k));
        public void LerpPositionY(double y, double k) => SetPositionY(Lerp(GetPositionY(), y, k));
        public void LerpPositionZ(double z, double k) => SetPositionZ(Lerp(GetPositionZ(), z, k));

        /// <summary>
        /// Euler angles in degrees (each read back in 0..360); the lerps turn the short way round.
        /// </summary>
        public Vector3 GetRotation() => transform.localEulerAngles;
        public float GetRotationX() => GetRotation().x;
        public float GetRotationY() => GetRotation().y;
        public void SetRotation(Vector3 rotation) => transform.localEulerAngles = rotation;
        public void SetRotation(double x, double y, double z) => SetRotation(new Vector3((float)x, (float)y, (float)z));
        public void SetRotationX(double x) => SetRotation(With(GetRotation(), 0, x));
        public void LerpRotationX(double x, double k) => SetRotation(With(GetRotation(), 0, LerpAngle(GetRotation().x, x, k)));
        public void LerpRotationY(double y, double k) => SetRotation(With(GetRotation(), 1, LerpAngle(GetRotation().y, y, k)));
        public void LerpRotationZ(double z, double k) => SetRotation(With(GetRotation(), 2, LerpAngle(GetRotation().z, z, k)));

        public void LerpRotation(Vector3 rotation, double k)
        {
            Vector3 r = GetRotation();
            SetRotation(LerpAngle(r.x, rotation.x, k), LerpAngle(r.y, rotation.y, k), LerpAngle(r.z, rotation.z, k));
        }

        public Vector3 GetScale() => transform.localScale;
        public float GetScaleZ() => transform.localScale.z;
        public void SetScale(Vector3 scale) => transform.localScale = scale;
        public void SetScale(double scale) => SetScale(Vector3.one * (float)scale);

        #endregion

        #region Tweens

        /// <summary>
        /// Plays the items one after another as one sequence with this node's id: tweens take their
        /// time, Delay waits, Finish calls back at its place, and Name, Loops and Complete set the
        /// sequence's name, loops and end callback wherever they stand.
        /// </summary>
        public Sequence Sequence(params Tween[] items)
        {
            Sequence sequence = DOTween.Sequence().SetId(new TweenId(this, null));
            foreach (Tween item in items)
            {
                if (marks.TryGetValue(item, out Action<Sequence> mark)) mark(sequence);
                else sequence.Append(item);
            }
            return sequence;
        }

        private static Tween Mark(Action<Sequence> action)
        {
            Sequence mark = DOTween.Sequence();
            mark.Kill();
            marks.Add(mark, action);
            return mark;
        }

        /// <summary>
        /// A virtual tween: the value goes from `from` to `to` in `time` seconds and is handed to the
        /// setter on each step.
        /// </summary>
        public Tweener Value(double time, double from, double to, Action<float> setter) =>
            DOTween.To(v => setter(v), (float)from, (float)to, (float)time);

        public Tween Delay(double time) => Mark(s => s.AppendInterval((float)time));
        public Tween Delay(double min, double max) => Delay(UnityEngine.Random.Range((float)min, (float)max));
        public Tween Delay(double time, TweenCallback callback) => Mark(s => s.AppendInterval((float)time).AppendCallback(callback));
        public Tween Finish(TweenCallback callback) => Mark(s => s.AppendCallback(callback));
        public Tween Complete(TweenCallback callback) => Mark(s => s.OnComplete(callback));
        public Tween Name(string name) => Mark(s => s.SetId(new TweenId(this, name)));

        /// <summary>
        /// -1 loops forever.
        /// </summary>
        public Tween Loops(int count = -1, LoopType type = LoopType.Restart) => Mark(s => s.SetLoops(count, type));
        public Tween Loops(LoopType type) => Loops(-1, type);

        /// <summary>
        /// local: in the parent's space, as the Get and Set helpers (otherwise in world space).
        /// </summary>
        public Tweener Move(double time, Vector3 position, bool local = true) =>
            local ? transform.DOLocalMove(position, (float)time) : transform.DOMove(position, (float)time);
        public Tweener Move(double time, double x, double y, double z) => Move(time, new Vector3((float)x, (float)y, (float)z));
        public Tweener MoveBy(double time, double x, double y, double z, bool local = true) =>
            Move(time, new Vector3((float)x, (float)y, (float)z), local).SetRelative();

        public Tweener Rotate(double time, Vector3 rotation, bool local = true) =>
            local ? transform.DOLocalRotate(rotation, (float)time) : transform.DORotate(rotation, (float)time);

        /// <summary>
        /// Turns by the angles, a whole turn or more included.
        /// </summary>
        public Tweener RotateBy(double time, double x, double y, double z) =>
            Rotate(time, new Vector3((float)x, (float)y, (float)z)).SetRelative();

        public Tweener Scale(double time, double scale) => transform.DOScale((float)scale, (float)time);
        public Tweener Scale(double time, double x, double y, double z) => transform.DOScale(new Vector3((float)x, (float)y, (float)z), (float)time);

        public Tweener Field(double time, double field)
        {
            UnityEngine.Camera camera = GetComponentInChildren<UnityEngine.Camera>(true);
            return DOTween.To(() => camera.fieldOfView, v => camera.fieldOfView = v, (float)field, (float)time);
        }

        public void StopTween(string name)
        {
            DOTween.Kill(new TweenId(this, name));
        }

        public void StopTweens()
        {
            DOTween.Kill(this);
        }

        public void PauseTweens()
        {
            DOTween.Pause(this);
        }

        public void ResumeTweens()
        {
            DOTween.Play(this);
        }

        #endregion
    }
}
