// Engine stand-in (not Unity): DG.Tweening controls on a tween (play, pause, direction, kill, queries).
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        private static bool Usable(Tween t) { return t != null && t.active && t.sequenceParent == null; }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (!Usable(t)) return;
            if (complete && t.loops >= 0) t.GotoFull(t.Total);
            t.DoKill();
        }

        public static void Complete(this Tween t) { Complete(t, false); }
        /// <summary>
        /// withCallbacks is ignored, so the jump to the end always fires the callbacks a Sequence
        /// passes over, whereas DOTween skips a Sequence's internal callbacks when it is false.
        /// </summary>
        public static void Complete(this Tween t, bool withCallbacks) { if (Usable(t) && t.loops >= 0) t.GotoFull(t.Total); }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (Usable(t) && t.isPlaying) { t.isPlaying = false; if (t.onPause != null) t.onPause(); }
            return t;
        }

        public static T Play<T>(this T t) where T : Tween { if (Usable(t)) t.DoPlay(); return t; }
        public static void PlayForward(this Tween t) { if (!Usable(t)) return; t.isBackwards = false; t.DoPlay(); }
        public static void PlayBackwards(this Tween t) { if (!Usable(t)) return; t.isBackwards = true; t.DoPlay(); }
        public static void TogglePause(this Tween t) { if (!Usable(t)) return; if (t.isPlaying) t.Pause(); else t.Play(); }
        public static void Flip(this Tween t) { if (Usable(t)) t.isBackwards = !t.isBackwards; }

        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (!Usable(t)) return;
            t.isPlaying = false;
            t.isBackwards = false;
            if (includeDelay) { t.elapsedDelay = 0f; t.delayComplete = t.delay <= 0f; }
            t.ResetSilently();
        }

        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (!Usable(t)) return;
            if (changeDelayTo >= 0f) t.delay = changeDelayTo;
            Rewind(t, includeDelay);
            t.isPlaying = true;
        }

        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (!Usable(t)) return;
            t.GotoFull(to);
            if (t.active) t.isPlaying = andPlay && !t.isComplete;
        }

        public static bool IsActive(this Tween t) { return t != null && t.active; }
        public static bool IsPlaying(this Tween t) { return t != null && t.active && t.isPlaying; }
        public static bool IsComplete(this Tween t) { return t != null && t.active && t.isComplete; }
        public static bool IsBackwards(this Tween t) { return t != null && t.isBackwards; }
        public static bool IsInitialized(this Tween t) { return t != null && t.startupDone; }
        public static float Duration(this Tween t, bool includeLoops = true) { return t == null ? 0f : (includeLoops ? t.Total : t.duration); }
        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            if (includeLoops || t.duration <= 0f) return t.fullPos;
            return t.fullPos - (float)System.Math.Floor(t.fullPos / t.duration) * t.duration;
        }
        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            float d = Duration(t, includeLoops);
            return d <= 0f || float.IsInfinity(d) ? 0f : Elapsed(t, includeLoops) / d;
        }
        public static int CompletedLoops(this Tween t) { return t == null || t.duration <= 0f ? 0 : (int)(t.fullPos / t.duration); }
        public static int Loops(this Tween t) { return t == null ? 0 : t.loops; }
    }
}
