// Engine stand-in (not Unity): DG.Tweening settings and callbacks set by chaining, and the Sequence builders.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t) where T : Tween { if (t != null) t.autoKill = true; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { if (t != null) t.autoKill = autoKillOnCompletion; return t; }
        public static T SetId<T>(this T t, object objectId) where T : Tween { if (t != null) { t.id = objectId; t.stringId = objectId as string; } return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { return SetLoops(t, loops, t != null ? t.loopType : LoopType.Restart); }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null || t.playedOnce) return t;
            t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
            t.loopType = loopType;
            return t;
        }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.easeType = ease; return t; }
        /// <summary>
        /// The overshoot argument is ignored here and Back eases keep the fixed value in Easing,
        /// unlike DOTween, which applies it to the tween.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween { if (t != null) t.easeType = ease; return t; }
        public static T SetRecyclable<T>(this T t, bool recyclable = true) where T : Tween { return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.isIndependentUpdate = isIndependentUpdate; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t == null || t.sequenceParent != null) return t;
            t.delay = delay;
            t.elapsedDelay = 0f;
            t.delayComplete = delay <= 0f;
            return t;
        }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { if (t != null && !t.startupDone) t.isRelative = isRelative; return t; }
        /// <summary>
        /// isSpeedBased is ignored, so the duration is always read as seconds, whereas in DOTween a
        /// speed-based tween reads it as units per second.
        /// </summary>
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { return t; }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPlay = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPause = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onRewind = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onKill = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) { return s == null ? null : s.AddTween(s.duration, t, true); }
        public static Sequence Join(this Sequence s, Tween t) { return s == null ? null : s.AddTween(s.LastAppendAt, t, false); }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { return s == null ? null : s.AddTween(atPosition, t, false); }
        public static Sequence AppendInterval(this Sequence s, float interval) { return s == null ? null : s.AddInterval(interval); }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { return s == null ? null : s.AddCallback(s.duration, callback); }
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) { return s == null ? null : s.AddCallback(atPosition, callback); }
    }
}
