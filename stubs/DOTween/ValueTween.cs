// Engine stand-in (not Unity): DG.Tweening value tweener behind every DO* call (getter, setter, start and end value).
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    internal sealed class ValueTween<T> : Tweener
    {
        private readonly DOGetter<T> m_Getter;
        private readonly DOSetter<T> m_Setter;
        private readonly Func<T, T, float, T> m_Lerp;
        private readonly Func<T, T, T> m_Add;
        private T m_Start, m_End;
        private bool m_StartSet;

        internal ValueTween(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            m_Getter = getter; m_Setter = setter; m_End = endValue; this.duration = duration; m_Lerp = lerp; m_Add = add;
        }

        internal override void Startup()
        {
            if (!m_StartSet) m_Start = m_Getter();
            // Only types given an add function honour SetRelative here; DOTween makes every
            // tweened type's end value relative.
            if (isRelative && m_Add != null) m_End = m_Add(m_Start, m_End);
        }

        internal override void Render(float from, float to)
        {
            float t = duration <= 0f ? 1f : Easing.Evaluate(easeType, to / duration);
            m_Setter(m_Lerp(m_Start, m_End, t));
        }

        private void Rewind()
        {
            fullPos = 0f;
            isComplete = false;
            if (startupDone) Render(0f, 0f);
        }

        public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1f)
        {
            // A wrong-typed value throws here; DOTween logs a warning and leaves the tween
            // unchanged.
            m_Start = (T)newStartValue; m_StartSet = true;
            if (newDuration > 0f) duration = newDuration;
            Rewind();
            return this;
        }

        public override Tweener ChangeEndValue(object newEndValue, bool snapStartValue) { return ChangeEndValue(newEndValue, -1f, snapStartValue); }

        public override Tweener ChangeEndValue(object newEndValue, float newDuration = -1f, bool snapStartValue = false)
        {
            m_End = (T)newEndValue;
            if (snapStartValue) { m_Start = m_Getter(); m_StartSet = true; }
            if (newDuration > 0f) duration = newDuration;
            Rewind();
            return this;
        }

        public override Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1f)
        {
            m_Start = (T)newStartValue; m_StartSet = true; m_End = (T)newEndValue;
            if (newDuration > 0f) duration = newDuration;
            Rewind();
            return this;
        }
    }

    /// <summary>Interpolation for the value types the DO* calls tween.</summary>
    internal static class TweenMath
    {
        internal static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
        internal static double Lerp(double a, double b, float t) { return a + (b - a) * t; }
        internal static int Lerp(int a, int b, float t) { return (int)Math.Round(a + (b - a) * (double)t); }
        internal static long Lerp(long a, long b, float t) { return (long)Math.Round(a + (b - a) * (double)t); }
        internal static Vector2 Lerp(Vector2 a, Vector2 b, float t) { return new Vector2(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t)); }
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t)); }
        internal static Vector4 Lerp(Vector4 a, Vector4 b, float t) { return new Vector4(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t), Lerp(a.w, b.w, t)); }
        internal static Color Lerp(Color a, Color b, float t) { return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t)); }
        internal static float Add(float a, float b) { return a + b; }
        internal static Vector2 Add(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        internal static Vector3 Add(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    }
}
