// Stand-in for Unity's Animator: holds its parameters and the state played; a trigger given a clip event (AddClipEvent) sends that message after the clip's length, and a looping clip's event (AddLoopEvent) repeats while an integer parameter holds its value.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class AnimationClip : Object
    {
        public float length;
        public float frameRate = 60f;
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash, shortNameHash;
        public float normalizedTime, length, speed;
        public bool IsName(string name) => Animator.StringToHash(name) == shortNameHash || Animator.StringToHash(name) == fullPathHash;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly HashSet<int> triggers = new HashSet<int>();
        List<(int trigger, string function, float length)> clipEvents = new List<(int, string, float)>();
        List<(int parameter, int value, string function, float length)> loopEvents = new List<(int, int, string, float)>();
        [NonSerialized] float loopTime;
        [NonSerialized] bool looping;
        int stateHash;
        float stateStart, stateOffset;
        public float speed = 1f;
        public bool applyRootMotion;
        public bool keepAnimatorStateOnDisable;
        public AnimatorCullingMode cullingMode;
        public AnimatorUpdateMode updateMode;
        public RuntimeAnimatorController runtimeAnimatorController;

        public static int StringToHash(string name)
        {
            // A fixed string hash (FNV-1a), so the same name gives the same id in every run.
            uint h = 2166136261;
            foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
            return (int)h;
        }

        /// <summary>Host side: when the trigger is set, the message functionName reaches this Animator's
        /// GameObject clipLength seconds later (scaled time, divided by speed), as an event at the end of the
        /// clip that trigger plays. The trigger is used up by it, as its transition would.</summary>
        public void AddClipEvent(string trigger, string functionName, float clipLength) =>
            clipEvents.Add((StringToHash(trigger), functionName, clipLength));

        /// <summary>Host side: while the integer parameter holds value, the message functionName reaches this
        /// Animator's GameObject each time the looping clip of that state ends, clipLength seconds of clip time
        /// (scaled time, times speed). Changing the parameter starts the clip over.</summary>
        public void AddLoopEvent(string intParameter, int value, string functionName, float clipLength) =>
            loopEvents.Add((StringToHash(intParameter), value, functionName, clipLength));

        void LoopTick()
        {
            var e = this == null ? default : loopEvents.FirstOrDefault(l => GetInteger(l.parameter) == l.value);
            if (e.function == null) { looping = false; return; }
            if (isActiveAndEnabled && (loopTime += Time.deltaTime * speed) >= e.length)
            {
                loopTime -= e.length;
                Engine.SendMessage(gameObject, e.function, null);
            }
            Engine.Schedule(0f, LoopTick);
        }

        public bool hasBoundPlayables => runtimeAnimatorController != null;
        public bool isInitialized => gameObject.activeInHierarchy;

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id)
        {
            var events = clipEvents.Where(e => e.trigger == id).ToList();
            if (events.Count == 0) { triggers.Add(id); return; }
            triggers.Remove(id);
            stateHash = id; stateStart = Time.time; stateOffset = 0f;
            foreach (var e in events)
            {
                float delay = speed > 0f ? e.length / speed : e.length;
                string function = e.function;
                Engine.Schedule(delay, () =>
                {
                    if (this != null && isActiveAndEnabled) Engine.SendMessage(gameObject, function, null);
                });
            }
        }
        public void ResetTrigger(string name) => triggers.Remove(StringToHash(name));
        public void ResetTrigger(int id) => triggers.Remove(id);
        /// <summary>Whether a trigger is set and not yet used up.</summary>
        public bool GetTrigger(string name) => triggers.Contains(StringToHash(name));

        public void SetBool(string name, bool value) => bools[StringToHash(name)] = value;
        public void SetBool(int id, bool value) => bools[id] = value;
        public bool GetBool(string name) => bools.TryGetValue(StringToHash(name), out bool v) && v;
        public bool GetBool(int id) => bools.TryGetValue(id, out bool v) && v;
        public void SetFloat(string name, float value) => floats[StringToHash(name)] = value;
        public void SetFloat(int id, float value) => floats[id] = value;
        public float GetFloat(string name) => floats.TryGetValue(StringToHash(name), out float v) ? v : 0f;
        public float GetFloat(int id) => floats.TryGetValue(id, out float v) ? v : 0f;
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value)
        {
            if (GetInteger(id) != value && loopEvents.Exists(l => l.parameter == id))
            {
                loopTime = 0f;
                if (!looping) { looping = true; Engine.Schedule(0f, LoopTick); }
            }
            ints[id] = value;
        }
        public int GetInteger(string name) => ints.TryGetValue(StringToHash(name), out int v) ? v : 0;
        public int GetInteger(int id) => ints.TryGetValue(id, out int v) ? v : 0;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => Play(StringToHash(stateName), layer, normalizedTime);
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { stateHash = stateNameHash; stateStart = Time.time; stateOffset = Math.Max(0f, normalizedTime); }
        /// <summary>Jumps the current state to the given point of its clip (0..1).</summary>
        public void ForceStateNormalizedTime(float normalizedTime) { stateOffset = normalizedTime; stateStart = Time.time; }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1) => Play(stateName, layer);
        public void Rebind() { floats.Clear(); ints.Clear(); bools.Clear(); triggers.Clear(); stateHash = 0; }
        public void Update(float deltaTime) { }
        /// <summary>The state last played (Play, or a trigger with a clip event). No clip lengths are known,
        /// so normalizedTime counts as if each clip lasted one second.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { fullPathHash = stateHash, shortNameHash = stateHash, speed = speed, length = 1f, normalizedTime = stateOffset + (Time.time - stateStart) * speed };
    }
}
