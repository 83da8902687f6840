// Stand-in for DOTween's extension methods (DG.Tweening): settings, callbacks, Kill/Complete and the DO* shortcuts
// of the core and of the UI, Sprite, Audio and TextMeshPro modules. Not DOTween's code.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t != null) { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; }
            return t;
        }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null) t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.independentUpdate = isIndependentUpdate; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onKill = action; return t; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null)
                return;
            if (complete)
                t.Complete();
            t.Kill();
        }

        public static void Complete(this Tween t) => t?.Complete();
    }

    public static class ShortcutExtensions
    {
        static Tweener Play(object target, float duration, Action setup, Action<float> apply)
            => DOTween.Play(new Tweener(), target, duration, setup, apply);

        static Tweener To(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration)
            => DOTween.To(target, getter, setter, end, duration, DOTween.Lerp);

        static Tweener To(object target, DOGetter<float> getter, DOSetter<float> setter, float end, float duration)
            => DOTween.To(target, getter, setter, end, duration, DOTween.Lerp);

        static Tweener To(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color end, float duration)
            => DOTween.To(target, getter, setter, end, duration, DOTween.Lerp);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        /// <summary>
        /// The snapping argument is ignored by every shortcut here. In DOTween, true rounds the
        /// tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
            => To(t, () => t.position, v => t.position = v, endValue, duration);

        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
            => To(t, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), endValue, duration);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
            => To(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
            => To(t, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), endValue, duration);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => To(t, () => t.localScale, v => t.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        // Fast: to the euler angles by the shortest way; LocalAxisAdd (and the other Add modes): turn by them around the local axes.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion start = default;
            Vector3 from = default, by = default;
            return Play(t, duration, () =>
            {
                start = t.localRotation;
                from = t.eulerAngles;
                by = mode == RotateMode.Fast ? new Vector3(Turn(endValue.x - from.x), Turn(endValue.y - from.y), Turn(endValue.z - from.z))
                    : mode == RotateMode.FastBeyond360 ? endValue - from : endValue;
            }, p =>
            {
                // WorldAxisAdd turns around the local axes here, just as LocalAxisAdd does. In
                // DOTween it turns around the world axes.
                if (mode == RotateMode.LocalAxisAdd || mode == RotateMode.WorldAxisAdd)
                    t.localRotation = start * Quaternion.Euler(by * p);
                else
                    t.rotation = Quaternion.Euler(from + by * p);
            });
        }

        static float Turn(float angle) => ((angle % 360) + 540) % 360 - 180;

        /// <summary>
        /// Both shake overloads ignore randomness, snapping and randomnessMode here. In DOTween
        /// these set how far the random directions spread, whole-number rounding and how the
        /// directions are picked.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90,
            bool snapping = false, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full)
            => t.DOShakePosition(duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut, randomnessMode);

        // Shakes the local position through vibrato-per-second random offsets (shrinking when fadeOut) and back to where it was.
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90,
            bool snapping = false, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full)
        {
            Vector3 origin = default;
            Vector3[] points = null;
            Tweener tween = Play(t, duration, () =>
            {
                origin = t.localPosition;
                int count = Math.Max(2, (int)(vibrato * duration));
                points = new Vector3[count + 1];
                for (int i = 1; i < count; i++)
                {
                    float scale = fadeOut ? 1 - (float)i / count : 1;
                    points[i] = new Vector3(strength.x * Shake(), strength.y * Shake(), strength.z * Shake()) * scale;
                }
            }, p =>
            {
                float at = Math.Clamp(p, 0, 1) * (points.Length - 1);
                int i = Math.Min((int)at, points.Length - 2);
                t.localPosition = origin + DOTween.Lerp(points[i], points[i + 1], at - i);
            });
            return tween.SetEase(Ease.Linear);
        }

        /// <summary>
        /// The fixed seed gives the same sequence of shake offsets on every run, unlike DOTween's
        /// shakes.
        /// </summary>
        static readonly System.Random shakeRandom = new System.Random(7);

        static float Shake() => (float)(shakeRandom.NextDouble() * 2 - 1);

        public static Tweener DOFloat(this Material material, float endValue, string property, float duration)
            => To(material, () => material.GetFloat(property), v => material.SetFloat(property, v), endValue, duration);

        // DOTween's modules: UI (Graphic, RectTransform), Sprite, Audio and TextMeshPro (TMP_Text is a Graphic here).
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
            => To(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
            => To(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => To(target, () => (Vector3)target.sizeDelta, v => target.sizeDelta = new Vector2(v.x, v.y), endValue, duration);

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
            => To(target, () => target.volume, v => target.volume = v, endValue, duration);
    }
}
