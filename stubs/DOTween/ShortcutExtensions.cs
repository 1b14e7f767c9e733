// Stand-in for DOTween (DG.Tweening): the shortcut tweens on a Transform, UI Graphic (TMP_Text is
// one) and CanvasGroup, with the object as the tween's target, and DOKill.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Make(target, () => target.position, v => target.position = v, endValue, duration, snapping);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Axis(target, () => target.position, v => target.position = v, 1, endValue, duration, snapping);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Axis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration, snapping);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration, snapping);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Make(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleX(this Transform target, float endValue, float duration) =>
            Axis(target, () => target.localScale, v => target.localScale = v, 0, endValue, duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            Axis(target, () => target.localScale, v => target.localScale = v, 1, endValue, duration);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, false, endValue, duration, mode);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, true, endValue, duration, mode);

        /// <summary>Kills the running tweens whose target is this object.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        internal static Tweener Make(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snap = false) =>
            new Tweener(target, get, set, end, duration) { snap = snap };

        /// <summary>A tween of one axis (0 x, 1 y) of a vector; the other axes are left as they are.</summary>
        private static Tweener Axis(Transform target, Func<Vector3> get, Action<Vector3> set, int axis, float end, float duration, bool snap = false) =>
            Make(target, () => new Vector3(axis == 0 ? get().x : get().y, 0f, 0f), v =>
            {
                Vector3 c = get();
                if (axis == 0) c.x = v.x;
                else c.y = v.x;
                set(c);
            }, new Vector3(end, 0f, 0f), duration, snap);

        /// <summary>
        /// Fast: Euler angles from the current ones the short way round each axis (with
        /// SetRelative: by the given angles). WorldAxisAdd: the given angles are turned about the
        /// world axes on top of the rotation the tween started from.
        /// </summary>
        private static Tweener Rotate(Transform t, bool local, Vector3 end, float duration, RotateMode mode)
        {
            Func<Quaternion> get = () => local ? t.localRotation : t.rotation;
            Action<Quaternion> set = q =>
            {
                if (local) t.localRotation = q;
                else t.rotation = q;
            };
            if (mode == RotateMode.WorldAxisAdd)
            {
                Quaternion from = Quaternion.identity;
                return new Tweener(t, () => Vector3.zero, v => set(Quaternion.Euler(v) * from), end, duration)
                {
                    prepare = w => from = get()
                };
            }
            return new Tweener(t, () => get().eulerAngles, v => set(Quaternion.Euler(v)), end, duration)
            {
                prepare = w =>
                {
                    if (!w.relative) w.change = new Vector3(Short(w.change.x), Short(w.change.y), Short(w.change.z));
                }
            };
        }

        private static float Short(float a)
        {
            a %= 360f;
            return a > 180f ? a - 360f : a < -180f ? a + 360f : a;
        }
    }

    public static class DOTweenModuleUI
    {
        /// <summary>Tweens the alpha of the graphic's color.</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            ShortcutExtensions.Make(target, () => new Vector3(target.color.a, 0f, 0f), v =>
            {
                Color c = target.color;
                c.a = v.x;
                target.color = c;
            }, new Vector3(endValue, 0f, 0f), duration);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            ShortcutExtensions.Make(target, () => new Vector3(target.alpha, 0f, 0f), v => target.alpha = v.x, new Vector3(endValue, 0f, 0f), duration);
    }
}
