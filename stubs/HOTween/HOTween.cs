// Stand-in for HOTween (Holoville.HOTween): HOTween.To animates a named property or field of its
// target over frames, and a Sequence plays its tweens one after another. A hidden "[HOTween]"
// object, kept across scene loads, runs them. Written from the scripts' calls; not HOTween's code.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear,
    }

    public class TweenParms
    {
        internal string property;
        internal object endValue;

        /// <summary>
        /// HOTween tweens every property given through Prop. Here a second call replaces the first,
        /// so only the last property moves.
        /// </summary>
        public TweenParms Prop(string propertyName, object endValue)
        {
            property = propertyName;
            this.endValue = endValue;
            return this;
        }

        public TweenParms Ease(EaseType easeType)
        {
            return this;
        }
    }

    public class SequenceParms
    {
    }

    public class Tweener : ABSTweenComponent
    {
        readonly object target;
        readonly float duration;
        readonly TweenParms parms;
        object start;
        float elapsed = -1;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            this.duration = duration;
            this.parms = parms;
        }

        internal override bool Advance(float dt)
        {
            if (target is UnityEngine.Object o && o == null) return true;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            PropertyInfo p = target.GetType().GetProperty(parms.property, flags);
            FieldInfo f = target.GetType().GetField(parms.property, flags);
            if (elapsed < 0)
            {
                start = p != null ? p.GetValue(target) : f.GetValue(target);
                elapsed = 0;
            }
            elapsed += dt;
            float t = duration > 0 ? Math.Min(1, elapsed / duration) : 1;
            // Here only Vector3 and float values are tweened, while HOTween handles more types.
            object value = parms.endValue is Vector3 end
                ? Vector3.LerpUnclamped((Vector3)start, end, t)
                : (object)((float)start + ((float)parms.endValue - (float)start) * t);
            if (p != null) p.SetValue(target, value);
            else f.SetValue(target, value);
            return t >= 1;
        }
    }

    public class Sequence : ABSTweenComponent
    {
        readonly List<ABSTweenComponent> items = new List<ABSTweenComponent>();

        public Sequence(SequenceParms p)
        {
        }

        public void Append(IHOTweenComponent twMember)
        {
            var item = (ABSTweenComponent)twMember;
            item.inSequence = true;
            items.Add(item);
        }

        public void Play()
        {
            Runner.Add(this);
        }

        internal override bool Advance(float dt)
        {
            // Leftover time is dropped when an item ends, unlike on HOTween's sequence timeline,
            // so the next item first moves a frame later.
            while (items.Count > 0 && items[0].Advance(dt))
            {
                items.RemoveAt(0);
                dt = 0;
            }
            return items.Count == 0;
        }
    }

    public static class HOTween
    {
        /// <summary>Plays from the next frame, unless appended to a sequence before then.</summary>
        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            var t = new Tweener(p_target, p_duration, p_parms);
            Runner.Add(t);
            return t;
        }
    }

    class Runner : MonoBehaviour
    {
        static Runner instance;
        static readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();

        internal static void Add(ABSTweenComponent t)
        {
            if (instance == null)
            {
                tweens.Clear();
                var go = new GameObject("[HOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<Runner>();
            }
            tweens.Add(t);
        }

        void Update()
        {
            foreach (ABSTweenComponent t in tweens.ToArray())
                if (t.inSequence || t.Advance(Time.deltaTime)) tweens.Remove(t);
        }
    }
}

namespace Holoville.HOTween.Core
{
    public interface IHOTweenComponent
    {
    }

    public abstract class ABSTweenComponent : IHOTweenComponent
    {
        internal bool inSequence;

        internal abstract bool Advance(float dt);
    }
}
