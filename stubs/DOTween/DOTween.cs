// Replaces DOTween's entry points: DOTween.To/Sequence and the DO... shortcuts on Unity components.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();

        /// <summary>
        /// Takes Func and Action, where DOTween's To takes its own DOGetter and DOSetter delegates.
        /// The tween has no target, so it is never killed for a destroyed object.
        /// </summary>
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
            => ShortcutExtensions.Float(null, getter, setter, endValue, duration);
    }

    public static class ShortcutExtensions
    {
        static Tweener Make<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T end, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            return new Tweener(target, duration, relative =>
            {
                T a = get(), b = relative ? add(a, end) : end;
                return e => set(e >= 1 ? b : lerp(a, b, e));
            });
        }

        internal static Tweener Float(UnityEngine.Object target, Func<float> get, Action<float> set, float end, float duration)
            => Make(target, get, set, end, duration, (a, b, e) => a + (b - a) * e, (a, b) => a + b);

        static Tweener Vec3(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration,
            Func<Vector3, Vector3, Vector3> delta)
            => Make(target, get, set, end, duration, (a, b, e) => a + delta(a, b) * e, (a, b) => a + b);

        static Tweener Anchor(RectTransform target, Vector2 end, float duration, Func<float, float> lift)
            => Make(target, () => target.anchoredPosition, v => target.anchoredPosition = v, end, duration,
                (a, b, e) => a + (b - a) * e + new Vector2(0, lift(e)), (a, b) => a + b);

        // Shortest turn from a to b, per axis, in degrees.
        static Vector3 Turn(Vector3 a, Vector3 b)
        {
            static float Wrap(float d) => d - 360 * MathF.Round(d / 360);
            return new Vector3(Wrap(b.x - a.x), Wrap(b.y - a.y), Wrap(b.z - a.z));
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
            => Anchor(target, endValue, duration, e => 0);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
            => Float(target, () => target.anchoredPosition.y,
                y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);

        // Moves to endValue while hopping numJumps times jumpPower high.
        public static Tweener DOJumpAnchorPos(this RectTransform target, Vector2 endValue, float jumpPower, int numJumps, float duration)
            => Anchor(target, endValue, duration, e => jumpPower * MathF.Abs(MathF.Sin(e * numJumps * MathF.PI)));

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => Vec3(target, () => target.localScale, v => target.localScale = v, endValue, duration, (a, b) => b - a);

        /// <summary>
        /// Unlike DOTween's, takes no RotateMode, and each axis turns its shortest way. From 350 to
        /// 10 degrees, Turn gives 10 - 350 = -340, wrapped to -340 - 360 * Round(-0.94) = 20, so
        /// the tween turns 20 degrees upward.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
            => Vec3(target, () => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v.x, v.y, v.z),
                endValue, duration, Turn);

        // Text and Image.
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => Float(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);

        // Types endValue out letter by letter.
        public static Tweener DOText(this Text target, string endValue, float duration)
            => Make(target, () => target.text, s => target.text = s, endValue, duration,
                (a, b, e) => b.Substring(0, (int)(b.Length * e)), (a, b) => a + b);
    }
}
