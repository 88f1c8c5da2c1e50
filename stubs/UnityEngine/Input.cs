// Engine stand-in (not Unity): Input: one finger, fed by the player (taps and drags on the screen), no keys; Random.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { None = 0, Return = 13, KeypadEnter = 271 }

    public static class Input
    {
        private static readonly Queue<(Touch touch, float seconds)> s_Feed = new Queue<(Touch, float)>();
        private static Touch? s_Touch;
        private static float s_Until;

        /// <summary>The player's finger: touch comes on a later frame and holds for at least seconds (one frame for 0).</summary>
        public static void Feed(Touch touch, float seconds = 0f)
        {
            lock (s_Feed) s_Feed.Enqueue((touch, seconds));
        }

        /// <summary>Start of a frame: the current touch holds until its time is up, then the next fed one comes.</summary>
        internal static void NextFrame()
        {
            lock (s_Feed)
            {
                if (s_Touch.HasValue && Time.time < s_Until) return;
                s_Touch = null;
                if (s_Feed.Count == 0) return;
                (Touch touch, float seconds) = s_Feed.Dequeue();
                s_Touch = touch;
                s_Until = Time.time + seconds;
            }
        }

        public static Vector3 mousePosition => s_Touch.HasValue ? (Vector3)s_Touch.Value.position : Vector3.zero;
        public static int touchCount => s_Touch.HasValue ? 1 : 0;
        public static Touch GetTouch(int index) { if (index != 0 || !s_Touch.HasValue) throw new ArgumentException("Index out of bounds."); return s_Touch.Value; }
        public static bool GetMouseButtonDown(int button) => button == 0 && s_Touch.HasValue && s_Touch.Value.phase == TouchPhase.Began;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_Touch.HasValue && s_Touch.Value.phase == TouchPhase.Ended;
        public static bool GetKeyDown(KeyCode key) => false;
        public static float GetAxis(string axisName) => 0f;
    }

    public static class Random
    {
        private static readonly System.Random s_Rng = new System.Random();
        public static float value => (float)s_Rng.NextDouble();
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)s_Rng.NextDouble() * (maxInclusive - minInclusive);
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : s_Rng.Next(minInclusive, maxExclusive);
    }
}
