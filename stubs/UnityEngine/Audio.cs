// Stand-in for Unity's AudioSource, AudioClip and AudioListener: nothing is heard; a source holds its settings and plays its clip on the unscaled clock.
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
        public bool LoadAudioData() => true;

        /// <summary>Makes a silent clip of the given length in samples (the host's placeholder clips).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public class AudioSource : Behaviour
    {
        AudioClip clipRef;
        bool playing, paused;
        float startedAt, offset, pausedTime;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float spatialBlend, spread, panStereo, reverbZoneMix = 1f;
        public float dopplerLevel = 1f, minDistance = 1f, maxDistance = 500f;
        public int priority = 128;
        public AudioRolloffMode rolloffMode;
        public AudioMixerGroup outputAudioMixerGroup;
        /// <summary>The clips played with PlayOneShot, latest last (nothing is mixed, so they are only counted).</summary>
        public int oneShotCount { get; private set; }
        public AudioClip lastOneShot { get; private set; }

        /// <summary>Changing the clip stops the source, as in Unity.</summary>
        public AudioClip clip { get => clipRef; set { if (!ReferenceEquals(clipRef, value)) { clipRef = value; playing = paused = false; offset = 0f; } } }

        float Elapsed => paused ? pausedTime : offset + (Time.unscaledTime - startedAt) * Math.Abs(pitch);
        /// <summary>Seconds into the clip (wrapping when looping).</summary>
        public float time
        {
            get
            {
                if (clipRef == null || (!playing && !paused)) return offset;
                float t = Elapsed, len = clipRef.length;
                return len <= 0f ? 0f : loop ? t % len : Math.Min(t, len);
            }
            set
            {
                offset = Math.Max(0f, value);
                if (playing || paused) { startedAt = Time.unscaledTime; pausedTime = offset; }
            }
        }
        public bool isPlaying => playing && !paused && clipRef != null && (loop || Elapsed < clipRef.length);

        public void Play() { playing = true; paused = false; startedAt = Time.unscaledTime; }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) { Play(); startedAt += delay; }
        public void Stop() { playing = paused = false; offset = 0f; }
        public void Pause() { if (playing && !paused) { pausedTime = Elapsed; paused = true; } }
        public void UnPause()
        {
            if (!paused) return;
            paused = false; offset = pausedTime; startedAt = Time.unscaledTime;
        }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale) { oneShotCount++; lastOneShot = clip; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var src = go.AddComponent<AudioSource>();
            src.clip = clip; src.volume = volume; src.spatialBlend = 1f;
            src.Play();
            Object.Destroy(go, clip == null ? 0f : clip.length * Math.Max(Time.timeScale, 0.01f));
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
