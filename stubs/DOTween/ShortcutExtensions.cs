// Engine stand-in (not Unity): DG.Tweening shortcuts on Transform, Material and Component (DOScale, DOLocalRotate, DOMove*, DOKill).
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static T Target<T>(T t, object target) where T : Tween { t.target = target; return t; }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Target(DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration), target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// Here and in DORotate, mode is ignored and the Euler angles are interpolated one
        /// component at a time, so going from 350 to 10 degrees turns 340 degrees backwards, while
        /// DOTween's Fast mode takes the shortest way.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Target(DOTween.To(() => target.localEulerAngles, x => target.localEulerAngles = x, endValue, duration), target);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Target(DOTween.To(() => target.eulerAngles, x => target.eulerAngles = x, endValue, duration), target);
        }

        /// <summary>
        /// In every DOMove and DOLocalMove shortcut here, snapping is ignored, unlike DOTween,
        /// which rounds the values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Target(DOTween.To(() => target.position, x => target.position = x, endValue, duration), target);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Target(DOTween.To(() => target.position, v => { Vector3 p = target.position; p.x = v.x; target.position = p; }, new Vector3(endValue, 0f, 0f), duration), target);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Target(DOTween.To(() => target.position, v => { Vector3 p = target.position; p.y = v.y; target.position = p; }, new Vector3(0f, endValue, 0f), duration), target);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Target(DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration), target);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Target(DOTween.To(() => target.localPosition, v => { Vector3 p = target.localPosition; p.x = v.x; target.localPosition = p; }, new Vector3(endValue, 0f, 0f), duration), target);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Target(DOTween.To(() => target.localPosition, v => { Vector3 p = target.localPosition; p.y = v.y; target.localPosition = p; }, new Vector3(0f, endValue, 0f), duration), target);
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
        public static int DOKill(this Material target, bool complete = false) { return DOTween.Kill(target, complete); }
    }
}
