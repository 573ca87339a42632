// Stand-in for DOTween (DG.Tweening): Transform tweens that play over frames and end at their
// target, and sequences that play their tweens one after another. A hidden "[DOTween]" object,
// kept across scene loads, runs them. Written from the scripts' calls; not DOTween's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal bool inSequence;

        /// <summary>Moves the tween on; true once it has ended.</summary>
        internal abstract bool Advance(float dt);
    }

    public class Tweener : Tween
    {
        readonly Transform target;
        readonly float duration;
        readonly Func<Transform, Vector3> read;
        readonly Action<Transform, Vector3, float> write;
        Vector3 start;
        float elapsed = -1;

        internal Tweener(Transform target, float duration, Func<Transform, Vector3> read, Action<Transform, Vector3, float> write)
        {
            this.target = target;
            this.duration = duration;
            this.read = read;
            this.write = write;
            Runner.Add(this);
        }

        internal override bool Advance(float dt)
        {
            if (target == null) return true;
            if (elapsed < 0)
            {
                start = read(target);
                elapsed = 0;
            }
            elapsed += dt;
            float t = duration > 0 ? Math.Min(1, elapsed / duration) : 1;
            write(target, start, t);
            return t >= 1;
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> tweens = new List<Tween>();

        internal Sequence()
        {
            Runner.Add(this);
        }

        public Sequence Append(Tween t)
        {
            t.inSequence = true;
            tweens.Add(t);
            return this;
        }

        internal override bool Advance(float dt)
        {
            // DOTween plays a sequence on one timeline. Here, time left over when a tween ends is
            // dropped (dt becomes 0), so the next tween only starts moving on the following frame.
            while (tweens.Count > 0 && tweens[0].Advance(dt))
            {
                tweens.RemoveAt(0);
                dt = 0;
            }
            return tweens.Count == 0;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    public static class ShortcutExtensions
    {
        static float OutQuad(float t)
        {
            return 1 - (1 - t) * (1 - t);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            var end = new Vector3(endValue, endValue, endValue);
            return new Tweener(target, duration, t => t.localScale, (t, s, f) => t.localScale = Vector3.LerpUnclamped(s, end, OutQuad(f)));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, t => t.position, (t, s, f) =>
            {
                Vector3 p = t.position;
                p.x = s.x + (endValue - s.x) * OutQuad(f);
                t.position = p;
            });
        }

        /// <summary>Shakes the scale by punch, dying away, and ends where it began.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            // Here elasticity is ignored, unlike in DOTween, where it sets how far the shake
            // swings back past the start.
            return new Tweener(target, duration, t => t.localScale, (t, s, f) =>
                t.localScale = s + punch * (float)(Math.Sin(f * Math.Max(1, vibrato) * Math.PI) * (1 - f)));
        }
    }

    class Runner : MonoBehaviour
    {
        static Runner instance;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<Runner>();
            }
            tweens.Add(t);
        }

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
                if (t.inSequence || t.Advance(Time.deltaTime)) tweens.Remove(t);
        }
    }
}
