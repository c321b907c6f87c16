// Stand-in for DOTween's shortcut extension methods (transform, material, light, canvas group, UI and TMP colour) as the game calls them.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static Tweener Make(object target, float duration, System.Func<System.Action<float>> setup)
        {
            Tweener t = new Tweener(target, duration, setup);
            DOTween.Add(t);
            return t;
        }

        /// <summary>
        /// The snapping argument is ignored in this stub, while DOTween rounds the tweened values
        /// to whole numbers when it is true; the same holds for DOMoveX, DOMoveY and DOMoveZ.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, duration, () =>
            {
                Vector3 s = target.position;
                return p => target.position = Vector3.LerpUnclamped(s, endValue, p);
            });
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, duration, () =>
            {
                float s = target.position.x;
                return p => { Vector3 v = target.position; v.x = s + (endValue - s) * p; target.position = v; };
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, duration, () =>
            {
                float s = target.position.y;
                return p => { Vector3 v = target.position; v.y = s + (endValue - s) * p; target.position = v; };
            });
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, duration, () =>
            {
                float s = target.position.z;
                return p => { Vector3 v = target.position; v.z = s + (endValue - s) * p; target.position = v; };
            });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.rotation, q => target.rotation = q, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.localRotation, q => target.localRotation = q, endValue, duration, mode);
        }

        static Tweener Rotate(Transform target, System.Func<Quaternion> get, System.Action<Quaternion> set, Vector3 endValue, float duration, RotateMode mode)
        {
            return Make(target, duration, () =>
            {
                Quaternion s = get();
                if (mode == RotateMode.WorldAxisAdd)
                {
                    return p => set(Quaternion.Euler(endValue * p) * s);
                }
                if (mode == RotateMode.LocalAxisAdd)
                {
                    return p => set(s * Quaternion.Euler(endValue * p));
                }
                // RotateMode.FastBeyond360 falls through to this shortest-path Lerp in this stub,
                // whereas DOTween turns through the full angle given, even beyond 360 degrees.
                Quaternion e = Quaternion.Euler(endValue);
                return p => set(p >= 1f ? e : Quaternion.Lerp(s, e, p));
            });
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return Make(target, duration, () =>
            {
                Quaternion s = target.rotation;
                return p => target.rotation = p >= 1f ? endValue : Quaternion.Lerp(s, endValue, p);
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, duration, () =>
            {
                Vector3 s = target.localScale;
                return p => target.localScale = Vector3.LerpUnclamped(s, endValue, p);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return Make(target, duration, () =>
            {
                Color s = target.color;
                return p => target.color = Color.Lerp(s, endValue, p);
            });
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return Make(target, duration, () =>
            {
                float s = target.GetFloat(property);
                return p => target.SetFloat(property, s + (endValue - s) * p);
            });
        }

        public static Tweener DOIntensity(this Light target, float endValue, float duration)
        {
            return Make(target, duration, () =>
            {
                float s = target.intensity;
                return p => target.intensity = s + (endValue - s) * p;
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Make(target, duration, () =>
            {
                float s = target.alpha;
                return p => target.alpha = s + (endValue - s) * p;
            });
        }

        // Image and TextMeshProUGUI are both Graphics.
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Make(target, duration, () =>
            {
                Color s = target.color;
                return p => target.color = Color.Lerp(s, endValue, p);
            });
        }

        // Kills the tweens whose target is this component.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
