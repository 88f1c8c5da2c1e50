// Engine stand-in (not Unity): DG.Tweening Sequence: nested tweens and callbacks placed on one timeline.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private struct Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
        }

        private readonly List<Item> m_Items = new List<Item>();
        private float m_LastAppendAt;

        internal Sequence() { }

        internal Sequence AddTween(float at, Tween t, bool isAppend)
        {
            if (t == null || !t.active || t.sequenceParent != null) return this;
            DOTween.Remove(t);
            t.sequenceParent = this;
            t.isPlaying = false;
            if (t.loops < 0) t.loops = 1;
            at += t.delay;
            t.delay = 0f;
            t.delayComplete = true;
            if (isAppend) m_LastAppendAt = at;
            m_Items.Add(new Item { at = at, tween = t });
            if (at + t.Total > duration) duration = at + t.Total;
            return this;
        }

        internal Sequence AddCallback(float at, TweenCallback cb)
        {
            m_Items.Add(new Item { at = at, callback = cb });
            if (at > duration) duration = at;
            return this;
        }

        internal Sequence AddInterval(float interval) { duration += interval; return this; }
        internal float LastAppendAt { get { return m_LastAppendAt; } }

        /// <summary>
        /// The sequence position goes to the nested items without passing through the sequence's
        /// own easeType, so SetEase on a Sequence changes nothing here, whereas DOTween eases the
        /// whole Sequence timeline.
        /// </summary>
        internal override void Render(float from, float to)
        {
            bool forward = to >= from;
            for (int n = 0; n < m_Items.Count && active; n++)
            {
                Item it = m_Items[forward ? n : m_Items.Count - 1 - n];
                if (it.callback != null)
                {
                    bool hit = forward ? (from < it.at && it.at <= to) || (it.at == 0f && from == 0f)
                                       : (to < it.at && it.at <= from) || (it.at == 0f && to == 0f);
                    if (hit) it.callback();
                }
                else if (it.tween.active && it.tween.Total <= 0f)
                {
                    if (forward && to >= it.at && !it.tween.isComplete) it.tween.GotoFull(0f);
                    else if (!forward && to < it.at) it.tween.isComplete = false;
                }
                else if (it.tween.active)
                {
                    float local = to - it.at;
                    if (local < 0f) local = 0f;
                    if (local > it.tween.Total) local = it.tween.Total;
                    it.tween.GotoFull(local);
                }
            }
        }

        internal override void ResetSilently()
        {
            fullPos = 0f;
            isComplete = false;
            for (int n = m_Items.Count - 1; n >= 0; n--)
                if (m_Items[n].tween != null) m_Items[n].tween.ResetSilently();
        }

        internal void KillNested()
        {
            foreach (Item it in m_Items)
            {
                if (it.tween == null || !it.tween.active) continue;
                if (it.tween is Sequence) ((Sequence)it.tween).KillNested();
                it.tween.active = false;
                if (it.tween.onKill != null) it.tween.onKill();
            }
        }
    }
}
