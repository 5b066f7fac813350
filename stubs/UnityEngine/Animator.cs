// Stand-in for Unity's Animator (nothing is drawn, so states and clips are not played): holds its integer parameters; a trigger given a clip event (AddClipEvent) sends that message after the clip's length, and a looping clip's event (AddLoopEvent) repeats while an integer parameter holds its value.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        List<(int trigger, string function, float length)> clipEvents = new List<(int, string, float)>();
        List<(int parameter, int value, string function, float length)> loopEvents = new List<(int, int, string, float)>();
        [NonSerialized] float loopTime;
        [NonSerialized] bool looping;
        public float speed = 1f;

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

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id)
        {
            foreach (var e in clipEvents.Where(e => e.trigger == id))
            {
                float delay = speed > 0f ? e.length / speed : e.length;
                string function = e.function;
                Engine.Schedule(delay, () =>
                {
                    if (this != null && isActiveAndEnabled) Engine.SendMessage(gameObject, function, null);
                });
            }
        }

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

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { }
        public void ForceStateNormalizedTime(float normalizedTime) { }
        public void Update(float deltaTime) { }
    }
}
