// Stand-in for DOTween (DG.Tweening): value tweens and the shortcuts the game uses, advanced after the scripts' Update.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
    }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum UpdateType { Normal, Late, Fixed, Manual }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        public static Ease defaultEaseType = Ease.OutQuad;
        public static float defaultEaseOvershootOrAmplitude = 1.70158f;
        public static float defaultEasePeriod;
        public static bool defaultAutoKill = true;
        public static LoopType defaultLoopType = LoopType.Restart;
        /// <summary>Global speed of all tweens.</summary>
        public static float timeScale = 1f;

        static DOTween() => Engine.AfterUpdate += Update;

        /// <summary>Advances every playing tween: by Time.deltaTime (scaled), or Time.unscaledDeltaTime after SetUpdate(true).</summary>
        static void Update()
        {
            foreach (Tween t in tweens.ToList())
                if (t.active) t.Advance((t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime) * timeScale * t.timeScale);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Add(new Tweener<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        public static Tweener To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration) =>
            Add(new Tweener<double>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            Add(new Tweener<int>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t)));
        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) =>
            Add(new Tweener<Vector2>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            Add(new Tweener<Vector3>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            Add(new Tweener<Color>(getter, setter, endValue, duration, LerpColor));
        /// <summary>Tweens only the alpha of a colour.</summary>
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration) =>
            Add(new Tweener<Color>(getter, setter, default, duration, LerpColor) { alphaOnly = endValue });
        internal static Color LerpColor(Color a, Color b, float t) =>
            new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);

        static Tweener Add(Tweener t) { tweens.Add(t); return t; }

        /// <summary>Kills the tweens whose target or id is the given object; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            var hit = tweens.Where(t => t.active && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId))).ToList();
            foreach (Tween t in hit) t.Kill(complete);
            return hit.Count;
        }
        public static int KillAll(bool complete = false)
        {
            var all = tweens.Where(t => t.active).ToList();
            foreach (Tween t in all) t.Kill(complete);
            return all.Count;
        }
        public static int Complete(object targetOrId)
        {
            var hit = tweens.Where(t => t.active && !t.completed && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId))).ToList();
            foreach (Tween t in hit) t.Complete();
            return hit.Count;
        }
        public static int CompleteAll()
        {
            var all = tweens.Where(t => t.active && !t.completed).ToList();
            foreach (Tween t in all) t.Complete();
            return all.Count;
        }
        public static bool IsTweening(object targetOrId) =>
            tweens.Any(t => t.active && t.playing && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId)));
        public static int TotalPlayingTweens() => tweens.Count(t => t.active && t.playing);
    }

    public abstract class Tween
    {
        public object target, id;
        public float timeScale = 1f;
        public TweenCallback onComplete, onUpdate, onStart, onKill, onStepComplete;
        internal bool active = true, playing = true, started, completed, independentUpdate, autoKill = DOTween.defaultAutoKill;
        internal float duration, position, delay, delayElapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType = DOTween.defaultLoopType;
        internal Ease ease = DOTween.defaultEaseType;
        internal float overshootOrAmplitude = DOTween.defaultEaseOvershootOrAmplitude, period = DOTween.defaultEasePeriod;

        internal abstract void Startup();
        /// <summary>Sets the value for a loop index and an eased fraction of that loop (0..1).</summary>
        internal abstract void Apply(int loop, float eased, bool atEnd);

        internal void Advance(float dt)
        {
            if (!active || !playing || completed) return;
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
            }
            if (!started) { started = true; if (!Safe(Startup)) return; onStart?.Invoke(); }
            position += dt;
            while (position >= duration && (loops < 0 || completedLoops < loops - 1))
            {
                if (duration <= 0f) { position = 0f; break; }
                position -= duration; completedLoops++;
                onStepComplete?.Invoke();
            }
            if (position >= duration && loops >= 0 && completedLoops >= loops - 1) { Finish(); return; }
            if (!Safe(() => Apply(completedLoops, Eased(duration > 0f ? position / duration : 1f, completedLoops), false))) return;
            onUpdate?.Invoke();
        }
        float Eased(float p, int loop)
        {
            bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
            return EaseMath.Evaluate(ease, back ? 1f - p : p, overshootOrAmplitude, period);
        }
        void Finish()
        {
            int last = Math.Max(loops, 1) - 1;
            completedLoops = Math.Max(loops, 1);
            position = duration;
            if (!Safe(() => Apply(last, 1f, true))) return;
            completed = true; playing = false;
            onUpdate?.Invoke();
            onStepComplete?.Invoke();
            onComplete?.Invoke();
            if (autoKill) Kill();
        }
        /// <summary>DOTween's safe mode: a tween whose target is gone, or whose setter throws, is killed quietly.</summary>
        bool Safe(Action a)
        {
            if (target is UnityEngine.Object o && o == null) { Kill(); return false; }
            try { a(); return true; }
            catch (Exception) { Kill(); return false; }
        }

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete && !completed) { if (!started) { started = true; if (!Safe(Startup)) return; } Finish(); if (!active) return; }
            active = false; playing = false;
            DOTween.tweens.Remove(this);
            onKill?.Invoke();
        }
        public void Complete()
        {
            if (!active || completed) return;
            if (loops < 0) return;
            if (!started) { started = true; if (!Safe(Startup)) return; }
            Finish();
        }
        public void Pause() => playing = false;
        public void Play() { if (!completed) playing = true; }
        public bool IsActive() => active;
        public bool IsPlaying() => active && playing;
        public bool IsComplete() => completed;
        public float Duration(bool includeLoops = true) => includeLoops ? (loops < 0 ? float.PositiveInfinity : duration * Math.Max(loops, 1)) : duration;
        public float Elapsed(bool includeLoops = true) => includeLoops ? completedLoops * duration + (completed ? 0 : position) : position;
        public float ElapsedPercentage(bool includeLoops = true) => duration <= 0 ? 1f : Elapsed(includeLoops) / Duration(includeLoops);
    }

    public abstract class Tweener : Tween { }

    /// <summary>Reads the start value with the getter when it starts (after any delay), then sets interpolated values.</summary>
    public sealed class Tweener<T> : Tweener
    {
        readonly DOGetter<T> getter; readonly DOSetter<T> setter; readonly Func<T, T, float, T> lerp;
        T start, end;
        internal float? alphaOnly;
        internal Tweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter; this.setter = setter; end = endValue; this.duration = duration; this.lerp = lerp;
        }
        internal override void Startup()
        {
            start = getter();
            if (alphaOnly.HasValue && start is Color c) { c.a = alphaOnly.Value; end = (T)(object)c; }
        }
        internal override void Apply(int loop, float eased, bool atEnd)
        {
            if (atEnd && loopType != LoopType.Incremental)
                setter(loopType == LoopType.Yoyo && loop % 2 == 1 ? start : end);
            else
                setter(lerp(start, end, loopType == LoopType.Incremental ? loop + eased : eased));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        { t.ease = ease == Ease.Unset ? DOTween.defaultEaseType : ease; return t; }
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        { t.SetEase(ease); t.overshootOrAmplitude = overshoot; return t; }
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        { t.SetEase(ease); t.overshootOrAmplitude = amplitude; t.period = period; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (!t.started) t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (!t.started) t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.SetLoops(loops); t.loopType = loopType; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
    }

    /// <summary>The shortcuts on engine and UI objects: the tween's target is the object, so DOKill finds it.</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            DOTween.To(() => target.color, c => target.color = c, endValue, duration).SetTarget(target);
        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            DOTween.ToAlpha(() => target.color, c => target.color = c, endValue, duration).SetTarget(target);
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            DOTween.To(() => target.color, c => target.color = c, endValue, duration).SetTarget(target);
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            DOTween.ToAlpha(() => target.color, c => target.color = c, endValue, duration).SetTarget(target);
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOComplete(this Component target) => DOTween.Complete(target);
    }

    /// <summary>Robert Penner's easing equations, as DOTween uses them; t in 0..1.</summary>
    static class EaseMath
    {
        const float PI = (float)Math.PI, HalfPI = PI / 2f;
        static float Pow(float a, float b) => (float)Math.Pow(a, b);
        static float Sin(float a) => (float)Math.Sin(a);
        static float Cos(float a) => (float)Math.Cos(a);
        static float Sqrt(float a) => (float)Math.Sqrt(a);
        static float In(float t, int n) => Pow(t, n);
        static float Out(float t, int n) => 1f - Pow(1f - t, n);
        static float InOut(float t, int n) => t < 0.5f ? 0.5f * Pow(2f * t, n) : 1f - 0.5f * Pow(2f - 2f * t, n);
        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
        }
        static float Elastic(float t, float a, float p, bool inPart)
        {
            float s;
            if (a < 1f) { a = 1f; s = p / 4f; } else s = p / (2f * PI) * (float)Math.Asin(1f / a);
            return inPart ? -(a * Pow(2f, 10f * (t - 1f)) * Sin((t - 1f - s) * (2f * PI) / p))
                          : a * Pow(2f, -10f * t) * Sin((t - s) * (2f * PI) / p) + 1f;
        }

        public static float Evaluate(Ease ease, float t, float s, float period)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Cos(t * HalfPI);
                case Ease.OutSine: return Sin(t * HalfPI);
                case Ease.InOutSine: return -0.5f * (Cos(PI * t) - 1f);
                case Ease.InQuad: return In(t, 2);
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return Pow(2f, 10f * (t - 1f));
                case Ease.OutExpo: return 1f - Pow(2f, -10f * t);
                case Ease.InOutExpo: return t < 0.5f ? 0.5f * Pow(2f, 10f * (2f * t - 1f)) : 0.5f * (2f - Pow(2f, -10f * (2f * t - 1f)));
                case Ease.InCirc: return -(Sqrt(1f - t * t) - 1f);
                case Ease.OutCirc: return Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.InOutCirc: return t < 0.5f ? -0.5f * (Sqrt(1f - 4f * t * t) - 1f) : 0.5f * (Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f);
                case Ease.InElastic: return Elastic(t, s, period == 0f ? 0.3f : period, true);
                case Ease.OutElastic: return Elastic(t, s, period == 0f ? 0.3f : period, false);
                case Ease.InOutElastic:
                {
                    float p = period == 0f ? 0.45f : period;
                    return t < 0.5f ? 0.5f * Elastic(2f * t, s, p, true) : 0.5f * Elastic(2f * t - 1f, s, p, false) + 0.5f;
                }
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.InOutBack:
                {
                    float s2 = s * 1.525f, u = 2f * t;
                    if (u < 1f) return 0.5f * (u * u * ((s2 + 1f) * u - s2));
                    u -= 2f; return 0.5f * (u * u * ((s2 + 1f) * u + s2) + 2f);
                }
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? 0.5f * (1f - OutBounce(1f - 2f * t)) : 0.5f * OutBounce(2f * t - 1f) + 0.5f;
                default: return -t * (t - 2f);
            }
        }
    }
}
