// Stand-in for Unity's ParticleSystem: nothing is drawn; it and its modules hold their settings, Play / Stop set its state, Emit counts live particles.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemCurveMode { Constant = 0, TwoConstants = 3 }
    public enum ParticleSystemGradientMode { Color = 0 }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public class ParticleSystem : Component
    {
        // Module settings live on the system; the module structs are views onto it, as in Unity.
        internal MinMaxCurve sizeCurve = 1f, speedCurve = 5f, lifetimeCurve = 5f;
        internal MinMaxGradient startColorGradient = Color.white;
        internal bool playOnAwake = true;
        internal int maxParticles = 1000;
        internal bool emissionEnabled = true, inheritVelocityEnabled;
        internal MinMaxCurve rateOverTime = 10f;
        readonly List<float> deaths = new List<float>();
        bool playedOrStopped, playingFlag;
        // Until told otherwise, a system plays from the start if it plays on awake.
        bool playing { get => playedOrStopped ? playingFlag : playOnAwake; set { playingFlag = value; playedOrStopped = true; } }

        public MainModule main => new MainModule(this);
        /// <summary>The older shortcut to main.startColor.</summary>
        public Color startColor { get => startColorGradient.color; set => startColorGradient = value; }
        public EmissionModule emission => new EmissionModule(this);
        public InheritVelocityModule inheritVelocity => new InheritVelocityModule(this);
        /// <summary>The older shortcut to main.startSpeed.</summary>
        public float startSpeed { get => speedCurve.Evaluate(0.5f); set => speedCurve = value; }
        /// <summary>
        /// Only Emit adds particles here. Playing emits nothing at rateOverTime as it would in
        /// Unity, so particleCount counts only emitted particles, each until its lifetime passes.
        /// </summary>
        public int particleCount { get { deaths.RemoveAll(d => d <= Time.time); return deaths.Count; } }

        public void Play(bool withChildren = true) { playing = true; ForChildren(withChildren, p => p.Play(false)); }
        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            playing = false;
            if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) deaths.Clear();
            ForChildren(withChildren, p => p.Stop(false, stopBehavior));
        }
        public void Clear(bool withChildren = true) { deaths.Clear(); ForChildren(withChildren, p => p.Clear(false)); }
        public void Emit(int count)
        {
            for (int i = 0; i < count && particleCount < maxParticles; i++) deaths.Add(Time.time + lifetimeCurve.Evaluate(Random.value));
        }
        void ForChildren(bool withChildren, Action<ParticleSystem> act)
        {
            if (!withChildren) return;
            foreach (Transform child in transform)
                foreach (ParticleSystem p in child.GetComponentsInChildren<ParticleSystem>(true)) if (p.transform.parent == transform) act(p);
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxCurve startSize { get => ps.sizeCurve; set => ps.sizeCurve = value; }
            public float startSizeMultiplier { get => ps.sizeCurve.multiplier; set => ps.sizeCurve.multiplier = value; }
            public MinMaxCurve startSpeed { get => ps.speedCurve; set => ps.speedCurve = value; }
            public MinMaxCurve startLifetime { get => ps.lifetimeCurve; set => ps.lifetimeCurve = value; }
            public MinMaxGradient startColor { get => ps.startColorGradient; set => ps.startColorGradient = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.emissionEnabled; set => ps.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => ps.rateOverTime; set => ps.rateOverTime = value; }
        }

        public struct InheritVelocityModule
        {
            readonly ParticleSystem ps;
            internal InheritVelocityModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.inheritVelocityEnabled; set => ps.inheritVelocityEnabled = value; }
        }

        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constantMin, constantMax;
            public float curveMultiplier;
            public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; constantMin = constantMax = constant; curveMultiplier = 1f; }
            public MinMaxCurve(float min, float max) { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; curveMultiplier = 1f; }
            public float constant { get => constantMax; set { constantMin = constantMax = value; } }
            /// <summary>
            /// The single argument here is the lerp factor between the two constants, whereas in
            /// Unity a lone argument is the curve time. For constants 2 and 6, Evaluate(0.5f) gives
            /// 4.
            /// </summary>
            public float Evaluate(float lerpFactor) => mode == ParticleSystemCurveMode.TwoConstants ? Mathf.Lerp(constantMin, constantMax, lerpFactor) : constantMax;
            /// <summary>What the modules' *Multiplier properties change: the constant (both ends, scaled
            /// together, for two constants).</summary>
            internal float multiplier
            {
                get => constantMax;
                set
                {
                    if (mode == ParticleSystemCurveMode.TwoConstants && constantMax != 0f) constantMin *= value / constantMax;
                    else if (mode != ParticleSystemCurveMode.TwoConstants) constantMin = value;
                    constantMax = value;
                }
            }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode;
            public Color colorMin, colorMax;
            public MinMaxGradient(Color color) { mode = ParticleSystemGradientMode.Color; colorMin = colorMax = color; }
            public Color color { get => colorMax; set { colorMin = colorMax = value; } }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }
}
