// Stand-in for DOTween's DOTween class: keeps the live tweens and advances them each frame (Time.deltaTime) from a hidden runner object.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent runner;

        public static void Init()
        {
            EnsureRunner();
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Add(s);
            return s;
        }

        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                // Only the tween's target is compared here, whereas DOTween.Kill also kills tweens
                // whose id equals the given object.
                if (!t.killed && Equals(t.target, target))
                {
                    t.Kill(complete);
                    n++;
                }
            }
            return n;
        }

        internal static void Add(Tween t)
        {
            EnsureRunner();
            tweens.Add(t);
        }

        private static void EnsureRunner()
        {
            if (runner == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.inSequence || t.Advance(dt))
                {
                    tweens.Remove(t);
                }
            }
        }
    }

    // The hidden runner: a DontDestroyOnLoad object whose Update advances every tween.
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }

        private void OnDestroy()
        {
            DOTween.tweens.Clear();
        }
    }
}
