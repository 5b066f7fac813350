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

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static DOTween() => Engine.AfterUpdate += Update;

        /// <summary>Advances every playing tween by Time.deltaTime (scaled).</summary>
        static void Update()
        {
            foreach (Tween t in tweens.ToList())
                if (t.active) t.Advance(Time.deltaTime);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Add(new Tweener<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            Add(new Tweener<Color>(getter, setter, endValue, duration, LerpColor));
        internal static Color LerpColor(Color a, Color b, float t) =>
            new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);

        static Tweener Add(Tweener t) { tweens.Add(t); return t; }

        public static int KillAll(bool complete = false)
        {
            var all = tweens.Where(t => t.active).ToList();
            foreach (Tween t in all) t.Kill(complete);
            return all.Count;
        }
    }

    public abstract class Tween
    {
        public object target;
        internal bool active = true, playing = true, started, completed;
        internal float duration, position;

        internal abstract void Startup();
        /// <summary>Sets the value for an eased fraction of the tween (0..1).</summary>
        internal abstract void Apply(float eased, bool atEnd);

        internal void Advance(float dt)
        {
            if (!active || !playing || completed) return;
            if (!started) { started = true; if (!Safe(Startup)) return; }
            position += dt;
            if (position >= duration) { Finish(); return; }
            if (!Safe(() => Apply(Eased(position / duration), false))) return;
        }
        /// <summary>DOTween's default ease, OutQuad.</summary>
        static float Eased(float t) => -t * (t - 2f);
        void Finish()
        {
            position = duration;
            if (!Safe(() => Apply(1f, true))) return;
            completed = true; playing = false;
            Kill();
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
        }
    }

    public abstract class Tweener : Tween { }

    /// <summary>Reads the start value with the getter when it starts, then sets interpolated values.</summary>
    public sealed class Tweener<T> : Tweener
    {
        readonly DOGetter<T> getter; readonly DOSetter<T> setter; readonly Func<T, T, float, T> lerp;
        T start, end;
        internal Tweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter; this.setter = setter; end = endValue; this.duration = duration; this.lerp = lerp;
        }
        internal override void Startup()
        {
            start = getter();
        }
        internal override void Apply(float eased, bool atEnd) => setter(atEnd ? end : lerp(start, end, eased));
    }

    public static class TweenSettingsExtensions
    {
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
    }

    /// <summary>The uGUI shortcuts (DOTween's UI module): the tween's target is the object, so a tween on a destroyed one is killed.</summary>
    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            DOTween.To(() => target.color, c => target.color = c, endValue, duration).SetTarget(target);
    }
}
