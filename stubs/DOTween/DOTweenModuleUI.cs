// Engine stand-in (not Unity): DG.Tweening UI shortcuts (RectTransform anchors and size, Graphic colour and fade, CanvasGroup fade, Slider value).
// Single-axis tweens tween the whole vector and write back one axis, so ChangeEndValue takes a vector as in DOTween.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        /// <summary>
        /// Here and in DOAnchorPosX, DOAnchorPosY and DOSizeDelta the snapping argument is ignored,
        /// unlike DOTween, which rounds the tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Target(DOTween.To(() => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration), target);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Target(DOTween.To(() => target.anchoredPosition, v => target.anchoredPosition = new Vector2(v.x, target.anchoredPosition.y), new Vector2(endValue, 0f), duration), target);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Target(DOTween.To(() => target.anchoredPosition, v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v.y), new Vector2(0f, endValue), duration), target);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Target(DOTween.To(() => target.sizeDelta, x => target.sizeDelta = x, endValue, duration), target);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return ShortcutExtensions.Target(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions.Target(DOTween.To(() => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration), target);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return ShortcutExtensions.Target(DOTween.To(() => target.fillAmount, x => target.fillAmount = x, endValue, duration), target);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return ShortcutExtensions.Target(DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration), target);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Target(DOTween.To(() => target.value, x => target.value = snapping ? Mathf.Round(x) : x, endValue, duration), target);
        }
    }
}
