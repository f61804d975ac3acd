// Stand-in for the tweening library DOTween (DG.Tweening): tweens, eases and loops, advanced each engine frame in scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only these eases exist in this stub. DOTween's Ease also has others, such as InQuart,
    /// InExpo, InElastic, InBack and Flash.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic, InBounce, OutBounce, InOutBounce
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool started;

        internal abstract void Begin();
        internal abstract void Apply(float progress);

        // Advances by dt; returns true when the tween has finished (its end value is set).
        internal bool Step(float dt)
        {
            const float eps = 1e-4f;
            elapsed += dt;
            if (!started)
            {
                if (elapsed < delay - eps)
                {
                    return false;
                }
                started = true;
                Begin();
            }
            float t = Math.Max(elapsed - delay, 0f);
            int n = Math.Max(loops, 1);
            bool done = loops >= 0 && t >= duration * n - eps;
            int loop = 0;
            float frac = 1f;
            if (done)
            {
                loop = n - 1;
            }
            else if (duration > 0f)
            {
                loop = (int)(t / duration);
                frac = (t - loop * duration) / duration;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                Apply(Eval(ease, 1f - frac));
            }
            else
            {
                Apply(Eval(ease, frac) + (loopType == LoopType.Incremental ? loop : 0));
            }
            return done;
        }

        internal static float Eval(Ease e, float t)
        {
            if (t <= 0f || t >= 1f)
            {
                return t <= 0f ? 0f : 1f;
            }
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (float)(1 - Math.Cos(t * Math.PI)) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
                case Ease.InBounce: return 1f - Bounce(1f - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - Bounce(1f - 2f * t)) / 2f : (1f + Bounce(2f * t - 1f)) / 2f;
                default: return 1f - (1f - t) * (1f - t); // OutQuad, also for Unset
            }
        }

        private static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }

    // A tween driven by two closures: capture the start value, then set the value for a progress (1 = end value).
    public class Tweener : Tween
    {
        private readonly Action begin;
        private readonly Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        internal override void Begin() => begin();
        internal override void Apply(float progress) => apply(progress);
    }

    // The running tweens and the hidden runner that advances them.
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static TweenRunner runner;

        static TweenManager()
        {
            EngineHost.Resetting += () => tweens.Clear();
        }

        internal static Tweener Add(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            Tweener t = new Tweener(target, duration, begin, apply);
            tweens.Add(t);
            return t;
        }

        // Tweens created during this tick (e.g. from OnComplete) wait for the next one.
        internal static void Tick(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.target == null)
                {
                    tweens.Remove(t);
                    continue;
                }
                if (t.Step(dt))
                {
                    tweens.Remove(t);
                    t.onComplete?.Invoke();
                }
            }
        }
    }

    internal sealed class TweenRunner : MonoBehaviour
    {
        private void Update()
        {
            // This stub ticks tweens only in Update, using Time.deltaTime. DOTween can also run
            // them in late, fixed or unscaled time through SetUpdate.
            TweenManager.Tick(Time.deltaTime);
        }
    }

    /// <summary>
    /// This stub has only these few settings. DOTween's TweenSettingsExtensions also has SetId,
    /// SetRelative, SetUpdate, OnStart and many more, and this stub has no Kill, Pause or Complete
    /// for a running tween.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
