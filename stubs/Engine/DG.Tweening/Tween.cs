// Stand-in for DOTween's Tween, Tweener, Sequence and RotateMode: a tween moves its target from the value it has when it starts to the end value over its duration.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// Completing here only moves the target to its end values; the stub keeps no callbacks, so
    /// nothing like DOTween's OnComplete runs when a tween is killed with complete set.
    /// </summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }

    public abstract class Tween
    {
        internal object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal bool killed;
        internal bool inSequence;
        private float position;
        private bool started;

        public void Kill(bool complete = false)
        {
            if (complete && !killed)
            {
                Begin();
                Apply(duration);
            }
            killed = true;
        }

        internal void Begin()
        {
            if (!started)
            {
                started = true;
                Startup();
            }
        }

        internal abstract void Startup();

        // Sets the target to its state at `time` seconds into one loop (0..duration).
        internal abstract void Apply(float time);

        // Advances by dt; true once the tween is over (finished, killed, or its target destroyed).
        internal bool Advance(float dt)
        {
            if (killed || (target is UnityEngine.Object && (UnityEngine.Object)target == null))
            {
                killed = true;
                return true;
            }
            position += dt;
            float t = position - delay;
            if (t < 0f)
            {
                return false;
            }
            Begin();
            if (duration <= 0f || (loops >= 0 && t >= duration * Math.Max(loops, 1)))
            {
                Apply(duration);
                killed = true;
                return true;
            }
            Apply(t % duration);
            return false;
        }
    }

    public class Tweener : Tween
    {
        private Func<Action<float>> setup;
        private Action<float> setter;

        internal Tweener(object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
        }

        internal override void Startup()
        {
            setter = setup();
        }

        // Default ease OutQuad, as DOTween's default.
        internal override void Apply(float time)
        {
            float p = duration <= 0f ? 1f : Math.Min(time / duration, 1f);
            setter(1f - (1f - p) * (1f - p));
        }
    }

    public class Sequence : Tween
    {
        private List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

        public Sequence Append(Tween t)
        {
            t.inSequence = true;
            items.Add(new KeyValuePair<float, Tween>(duration + t.delay, t));
            duration += t.delay + t.duration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        internal override void Startup()
        {
        }

        internal override void Apply(float time)
        {
            foreach (KeyValuePair<float, Tween> item in items)
            {
                if (time >= item.Key && !item.Value.killed)
                {
                    item.Value.Begin();
                    item.Value.Apply(Math.Min(time - item.Key, item.Value.duration));
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        // -1 loops forever (each loop restarts from the start values).
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }
    }
}
