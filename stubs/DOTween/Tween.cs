// Engine stand-in (not Unity): DG.Tweening Tween and Tweener: position on a timeline, loops, callbacks, kill.
using System;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public float timeScale = 1f;
        public bool isBackwards;
        public object id;
        public string stringId;
        public int intId = -1;
        public object target;
        public TweenCallback onPlay, onPause, onRewind, onUpdate, onStepComplete, onComplete, onKill;
        public TweenCallback<int> onWaypointChange;
        public bool isRelative;
        public bool active { get; internal set; } = true;

        internal TweenCallback onStart;
        internal float duration, delay, elapsedDelay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = DOTween.defaultEaseType;
        internal bool autoKill = DOTween.defaultAutoKill;
        internal bool isIndependentUpdate, isPlaying = true, isComplete, startupDone, playedOnce, delayComplete = true;
        internal Sequence sequenceParent;
        internal float fullPos;

        internal float Total { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        /// <summary>Sets the values for a time inside one loop (0..duration); from is the previous such time.</summary>
        internal abstract void Render(float from, float to);
        internal virtual void Startup() { }
        /// <summary>Puts the tween back at its start without callbacks.</summary>
        internal virtual void ResetSilently() { fullPos = 0f; isComplete = false; if (startupDone) Render(duration, 0f); }

        /// <summary>Moves to a position on the whole timeline (all loops), firing the callbacks passed on the way.</summary>
        internal void GotoFull(float to)
        {
            float total = Total;
            if (to < 0f) to = 0f;
            if (to > total) to = total;
            float from = fullPos;
            bool forward = to > from || (to == from && total == 0f && !isComplete && !isBackwards);
            if (to == from && !forward) return;
            if (!startupDone) { startupDone = true; Startup(); }
            if (!playedOnce) { playedOnce = true; if (onStart != null) onStart(); }
            int steps = 0;
            if (duration <= 0f)
            {
                Render(forward ? 0f : duration, forward ? duration : 0f);
                steps = 1;
            }
            else
            {
                float p = from;
                for (int guard = 0; guard < 1000 && (forward ? p < to : p > to); guard++)
                {
                    int k = forward ? (int)Math.Floor(p / duration) : (int)Math.Ceiling(p / duration) - 1;
                    if (forward && p >= (k + 1) * duration) k++;
                    if (!forward && k > 0 && p <= k * duration) k--;
                    if (loops >= 0 && k >= loops) k = loops - 1;
                    float loopStart = k * duration;
                    float seg = forward ? Math.Min(to, loopStart + duration) : Math.Max(to, loopStart);
                    // Incremental loops play like Restart here, while in DOTween each Incremental
                    // loop goes on from where the one before it ended.
                    bool odd = loopType == LoopType.Yoyo && (k & 1) == 1;
                    float a = p - loopStart, b = seg - loopStart;
                    if (seg == p) break;
                    Render(odd ? duration - a : a, odd ? duration - b : b);
                    if (forward && seg >= loopStart + duration) { steps++; if (seg < to && loopType != LoopType.Yoyo) ResetSilently(); }
                    else if (!forward && seg <= 0f) steps++;
                    p = seg;
                    if (!active) return;
                }
            }
            fullPos = to;
            if (onUpdate != null) onUpdate();
            for (int i = 0; i < steps && active; i++) if (onStepComplete != null) onStepComplete();
            if (!active) return;
            if (forward && to >= total)
            {
                isComplete = true;
                if (sequenceParent != null) { if (onComplete != null) onComplete(); return; }
                isPlaying = false;
                if (onComplete != null) onComplete();
                if (autoKill && active) DoKill();
            }
            else
            {
                isComplete = false;
                if (!forward && to <= 0f && sequenceParent == null)
                {
                    isPlaying = false;
                    if (onRewind != null) onRewind();
                }
            }
        }

        internal void Tick(float unscaledDt, float scaledDt)
        {
            float dt = (isIndependentUpdate ? unscaledDt : scaledDt) * timeScale;
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                delayComplete = true;
            }
            GotoFull(isBackwards ? fullPos - dt : fullPos + dt);
        }

        internal void DoKill()
        {
            if (!active) return;
            active = false;
            isPlaying = false;
            DOTween.Remove(this);
            if (this is Sequence) ((Sequence)this).KillNested();
            if (onKill != null) onKill();
        }

        internal bool DoPlay()
        {
            if (!active || isPlaying) return false;
            if ((!isBackwards && !isComplete) || (isBackwards && fullPos > 0f))
            {
                isPlaying = true;
                if (onPlay != null) onPlay();
                return true;
            }
            return false;
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { }
        public abstract Tweener ChangeStartValue(object newStartValue, float newDuration = -1f);
        public abstract Tweener ChangeEndValue(object newEndValue, bool snapStartValue);
        public abstract Tweener ChangeEndValue(object newEndValue, float newDuration = -1f, bool snapStartValue = false);
        public abstract Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1f);
    }
}
