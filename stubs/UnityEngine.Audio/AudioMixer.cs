// Stand-in for Unity's UnityEngine.Audio (AudioMixer, AudioMixerGroup): a mixer holds its groups and the values of its exposed parameters.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>(), defaults = new Dictionary<string, float>();
        readonly bool anyName;
        readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();

        /// <summary>Host side: a mixer with a Master group, its named groups under it, and its exposed
        /// parameters at their starting values.</summary>
        public AudioMixer(string name, IDictionary<string, float> exposedParameters = null, params string[] groupNames)
        {
            this.name = name;
            groups.Add(new AudioMixerGroup(this, "Master"));
            foreach (string g in groupNames) groups.Add(new AudioMixerGroup(this, g));
            anyName = exposedParameters == null;
            if (exposedParameters != null) foreach (var p in exposedParameters) floats[p.Key] = defaults[p.Key] = p.Value;
        }

        /// <summary>Sets an exposed parameter; as in Unity, false if the mixer exposes no such name
        /// (a mixer made with no exposed parameters takes any name).</summary>
        public bool SetFloat(string name, float value)
        {
            if (!anyName && !defaults.ContainsKey(name)) return false;
            floats[name] = value;
            return true;
        }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; }
        internal AudioMixerGroup(AudioMixer mixer, string name) { audioMixer = mixer; this.name = name; }
    }
}
