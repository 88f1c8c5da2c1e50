// Engine stand-in (not Unity): DG.Tweening DOTween: the tween list, ticked each frame by a hidden object on the player loop.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTween
    {
        public static float timeScale = 1f;
        public static Ease defaultEaseType = Ease.OutQuad;
        public static bool defaultAutoKill = true;

        private static readonly List<Tween> s_Tweens = new List<Tween>();
        private static DOTweenTicker s_Ticker;

        /// <summary>The hidden per-frame driver of the tweens.</summary>
        private sealed class DOTweenTicker : MonoBehaviour
        {
            private void Update()
            {
                float unscaled = Time.unscaledDeltaTime * timeScale, scaled = Time.deltaTime * timeScale;
                foreach (Tween t in s_Tweens.ToArray())
                {
                    if (t.target is Object o && o == null) { t.DoKill(); continue; }
                    if (t.active && t.isPlaying) t.Tick(unscaled, scaled);
                }
            }
        }

        internal static T Add<T>(T t) where T : Tween
        {
            if (s_Ticker == null)
            {
                GameObject go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                Object.DontDestroyOnLoad(go);
                s_Ticker = go.AddComponent<DOTweenTicker>();
            }
            s_Tweens.Add(t);
            return t;
        }

        internal static void Remove(Tween t) { s_Tweens.Remove(t); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) { return Add(new ValueTween<float>(getter, setter, endValue, duration, TweenMath.Lerp, TweenMath.Add)); }
        public static Tweener To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration) { return Add(new ValueTween<double>(getter, setter, endValue, duration, TweenMath.Lerp, null)); }
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) { return Add(new ValueTween<int>(getter, setter, endValue, duration, TweenMath.Lerp, null)); }
        public static Tweener To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration) { return Add(new ValueTween<long>(getter, setter, endValue, duration, TweenMath.Lerp, null)); }
        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) { return Add(new ValueTween<Vector2>(getter, setter, endValue, duration, TweenMath.Lerp, TweenMath.Add)); }
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) { return Add(new ValueTween<Vector3>(getter, setter, endValue, duration, TweenMath.Lerp, TweenMath.Add)); }
        public static Tweener To(DOGetter<Vector4> getter, DOSetter<Vector4> setter, Vector4 endValue, float duration) { return Add(new ValueTween<Vector4>(getter, setter, endValue, duration, TweenMath.Lerp, null)); }
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) { return Add(new ValueTween<Color>(getter, setter, endValue, duration, TweenMath.Lerp, null)); }

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            int n = 0;
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (!t.active) continue;
                bool hit = Equals(t.target, targetOrId) || Equals(t.id, targetOrId) || (t.stringId != null && t.stringId.Equals(targetOrId as string));
                if (!hit) continue;
                if (complete && t.loops >= 0) t.GotoFull(t.Total);
                t.DoKill();
                n++;
            }
            return n;
        }
    }
}
