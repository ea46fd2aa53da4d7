// Stand-in for DOTween: tweens, their settings and the manager that advances them on Engine.tick.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// <summary>
    /// Only these four eases exist in this stub; DOTween has many more.
    /// </summary>
    public enum Ease { Linear, InOutSine, OutQuad, OutBack }
    public enum LoopType { Restart, Yoyo }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D }
    /// <summary>
    /// Only Fast exists here; DOTween also has FastBeyond360, WorldAxisAdd and LocalAxisAdd.
    /// </summary>
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal bool autoKill = true, started, active = true, playing = true;
        internal TweenCallback onComplete, onStepComplete;
        internal Action startup;
        internal Action<float> apply;

        public void Kill(bool complete = false)
        {
            if (!active) return;
            active = false;
            if (complete && loops >= 0)
            {
                if (!started) { started = true; startup?.Invoke(); }
                completedLoops = Math.Max(loops, 1) - 1;
                Apply(1f);
                onComplete?.Invoke();
            }
        }

        internal bool TargetGone { get { return target is UnityEngine.Object o && o == null; } }

        void Apply(float p)
        {
            bool back = loopType == LoopType.Yoyo && completedLoops % 2 == 1;
            apply(Eval(ease, back ? 1f - p : p));
        }

        internal void Step(float dt)
        {
            if (!playing) return;
            if (!started)
            {
                if (delay > 0f) { delay -= dt; if (delay > 0f) return; dt = -delay; delay = 0f; }
                started = true;
                startup?.Invoke();
            }
            elapsed += dt;
            while (active && (duration <= 0f || elapsed >= duration))
            {
                Apply(1f);
                completedLoops++;
                onStepComplete?.Invoke();
                if (loops >= 0 && completedLoops >= Math.Max(loops, 1))
                {
                    if (autoKill) active = false; else playing = false;
                    onComplete?.Invoke();
                    return;
                }
                if (duration <= 0f) { elapsed = 0f; return; }
                elapsed -= duration;
            }
            if (active) Apply(elapsed / duration);
        }

        static float Eval(Ease e, float x)
        {
            switch (e)
            {
                case Ease.Linear: return x;
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * x) - 1f);
                case Ease.OutBack: x -= 1f; return x * x * (2.70158f * x + 1.70158f) + 1f;
                default: return x * (2f - x);
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target; this.duration = duration; this.startup = startup; this.apply = apply;
        }
    }

    public static class DOTween
    {
        public static bool drawGizmos = true;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T t) where T : Tween
        {
            tweens.Add(t);
            Engine.tick -= Update;
            Engine.tick += Update;
            return t;
        }

        static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.TargetGone) { t.active = false; continue; }
                try { t.Step(dt); }
                catch (Exception e) { t.active = false; Engine.errors.Add(e); Debug.LogWarning("DOTween: a tween threw and was killed: " + e); }
            }
            tweens.RemoveAll(t => !t.active);
        }

        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
                if (t.active && Equals(t.target, target)) { t.Kill(complete); n++; }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
    }
}
