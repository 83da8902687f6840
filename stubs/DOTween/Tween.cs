// Stand-in for DOTween (DG.Tweening): tweens that run on the simulated clock and really set their values. Not DOTween's code.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens in this stub advance only in the Update of a hidden runner object, by Time.deltaTime
    /// or unscaledDeltaTime, and read their start values on their first step after any delay. When
    /// its Unity target is destroyed, a tween is dropped without calling its kill callback. When a
    /// step throws, the tween is dropped with a logged warning. The Ease enum here has only the
    /// Sine to Circ families, unlike DOTween, which also offers Back, Elastic, Bounce and Flash
    /// eases.
    /// </summary>
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public enum ShakeRandomnessMode { Full, Harmonic }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal bool independentUpdate, started, active = true;
        internal TweenCallback onUpdate, onStepComplete, onComplete, onKill;
        internal Action setup;          // reads the start values
        internal Action<float> apply;   // sets the values at an eased position (1 per loop for Incremental)

        internal void Step(float dt)
        {
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0)
                    return;
                dt = -delay;
                delay = 0;
            }
            Start();
            elapsed += dt;
            while (active)
            {
                bool loopDone = elapsed >= duration;
                ApplyAt(loopDone ? 1 : elapsed / duration);
                onUpdate?.Invoke();
                if (!loopDone || !active)
                    return;
                loopsDone++;
                onStepComplete?.Invoke();
                if (loops >= 0 && loopsDone >= loops)
                {
                    Finish();
                    return;
                }
                elapsed -= duration;
                if (duration <= 0)
                    return;
            }
        }

        void Start()
        {
            if (started)
                return;
            started = true;
            setup?.Invoke();
        }

        void ApplyAt(float time)
        {
            bool backwards = loopType == LoopType.Yoyo && loopsDone % 2 == 1;
            float eased = EaseCurve.Evaluate(ease, backwards ? 1 - time : time);
            apply(loopType == LoopType.Incremental ? loopsDone + eased : eased);
        }

        void Finish()
        {
            if (!active)
                return;
            onComplete?.Invoke();
            Kill();
        }

        internal void Complete()
        {
            if (!active || loops < 0)
                return;
            Start();
            loopsDone = loops - 1;
            ApplyAt(1);
            loopsDone = loops;
            onUpdate?.Invoke();
            Finish();
        }

        internal void Kill()
        {
            if (!active)
                return;
            active = false;
            onKill?.Invoke();
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenRunner runner;

        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => To(null, getter, setter, endValue, duration, Lerp);

        public static TweenerCore<int> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
            => To(null, getter, setter, endValue, duration, (a, b, p) => (int)Math.Round(Lerp(a, b, p)));

        public static TweenerCore<Color> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => To(null, getter, setter, endValue, duration, Lerp);

        internal static float Lerp(float a, float b, float p) => a + (b - a) * p;

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float p) => new Vector3(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p), Lerp(a.z, b.z, p));

        internal static Color Lerp(Color a, Color b, float p) => new Color(Lerp(a.r, b.r, p), Lerp(a.g, b.g, p), Lerp(a.b, b.b, p), Lerp(a.a, b.a, p));

        // A tween from the getter's value when it starts to endValue, through an unclamped lerp (past 1 for Incremental loops).
        internal static TweenerCore<T> To<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            T start = default;
            return Play(new TweenerCore<T>(), target, duration, () => start = getter(), p => setter(lerp(start, endValue, p)));
        }

        internal static T Play<T>(T tween, object target, float duration, Action setup, Action<float> apply) where T : Tween
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            tween.target = target;
            tween.duration = duration;
            tween.setup = setup;
            tween.apply = apply;
            tweens.Add(tween);
            return tween;
        }

        internal static int Kill(object target, bool complete)
        {
            int count = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active && Equals(tween.target, target))
                {
                    if (complete)
                        tween.Complete();
                    tween.Kill();
                    count++;
                }
            }
            return count;
        }

        // One frame of every live tween; a tween whose target was destroyed, or whose callback failed, is killed.
        internal static void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.active)
                    continue;
                if (tween.target is UnityEngine.Object obj && obj == null)
                {
                    tween.active = false;
                    continue;
                }
                try
                {
                    tween.Step(tween.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: a tween was killed after an error: " + e);
                    tween.active = false;
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static void Clear()
        {
            foreach (Tween tween in tweens)
                tween.active = false;
            tweens.Clear();
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T> : Tweener { }

    // The hidden object whose Update advances the tweens.
    internal class DOTweenRunner : MonoBehaviour
    {
        void Update() => DOTween.Update();

        void OnDestroy() => DOTween.Clear();
    }
}
