// Stand-in for Unity's AudioSource and AudioClip: nothing is heard; a source holds its settings and plays its clip on the unscaled clock.
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        /// <summary>Makes a silent clip of the given length in samples (the host's placeholder clips).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        AudioClip clipRef;
        bool playing;
        float startedAt, offset;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float spatialBlend, spread;
        public float dopplerLevel = 1f, minDistance = 1f, maxDistance = 500f;
        public AudioMixerGroup outputAudioMixerGroup;

        /// <summary>Changing the clip stops the source, as in Unity.</summary>
        public AudioClip clip { get => clipRef; set { if (!ReferenceEquals(clipRef, value)) { clipRef = value; playing = false; offset = 0f; } } }

        float Elapsed => offset + (Time.unscaledTime - startedAt) * Math.Abs(pitch);
        /// <summary>Seconds into the clip (wrapping when looping).</summary>
        public float time
        {
            get
            {
                if (clipRef == null || !playing) return offset;
                float t = Elapsed, len = clipRef.length;
                return len <= 0f ? 0f : loop ? t % len : Math.Min(t, len);
            }
            set
            {
                offset = Math.Max(0f, value);
                if (playing) startedAt = Time.unscaledTime;
            }
        }
        public bool isPlaying => playing && clipRef != null && (loop || Elapsed < clipRef.length);

        public void Play() { playing = true; startedAt = Time.unscaledTime; }
        public void Stop() { playing = false; offset = 0f; }
    }
}
