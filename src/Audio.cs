/*
 * Plays one-shot sounds by id: a play call finds the first library entry with that id, spawns a
 * new child object with its own AudioSource, picks one of the entry's clips at random and routes
 * it to the entry's mixer group. Two variants play flat 2D sound and one plays positioned 3D
 * sound. A coroutine started with each sound destroys its object once the clip has finished, so
 * sources do not pile up. An id missing from the library only logs a warning.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using System;
using System.Collections;

public class Audio : Singleton<Audio>
{
    public enum AUDIO_ID
    {
        MetalLand,
        MetalFootstep,
        BoxHit,
        Spring,
        GrassFootstep,
        mossTiredSound,
        treeGrowing,
        TurbineBreak,
        dashReset,
        ZipMoverBoom,
    }
    /// <summary>
    /// Pairs an id with its clip variants and mixer group, filled in through the serialized
    /// audioLibrary array.
    /// </summary>
    [System.Serializable]
    private struct AudioRef
    {
        public AUDIO_ID id;
        public AudioClip[] clips;
        public AudioMixerGroup mixerGroup;
    }

    [SerializeField]
    private AudioRef[] audioLibrary;

    private GameObject audioSourceTemplate;

    private void Start()
    {

    }

    public void PlayAudio(AUDIO_ID id, float volume = 1.0f, float pitchVariance=0)
    {
        foreach (AudioRef audioRef in audioLibrary)
        {
            if (audioRef.id == id)
            {
                //Instantiate a new source, for now just create the object dynamically
                AudioSource source = new GameObject(audioRef.id.ToString()).AddComponent<AudioSource>();
                source.transform.SetParent(transform);
                source.gameObject.name = audioRef.id.ToString();
                // The integer Random.Range excludes its upper bound, so any clip can be picked,
                // and an entry needs at least one clip.
                source.clip = audioRef.clips[UnityEngine.Random.Range(0, audioRef.clips.Length)];
                source.outputAudioMixerGroup = audioRef.mixerGroup;
                source.volume = volume;
                // Zero spatial blend plays the sound fully 2D, whatever the position of the source
                // object.
                source.spatialBlend = 0;
                if(pitchVariance!=0)
                {
                    // Pitch varies evenly around 1: a variance of 0.1 gives a pitch between 0.9
                    // and 1.1.
                    source.pitch = 1 + UnityEngine.Random.Range(-pitchVariance, pitchVariance);
                }
                else
                {
                    source.pitch = 1;
                }
                
                source.Play();
                StartCoroutine(IE_AudioSourceCleanUp(source));
                // Returning here means only the first entry with a matching id is ever used.
                return;
            }
        }
        Debug.LogWarning("Audio clip not found in library. Check the Audio Controller object.");
    }
    /// <summary>
    /// Unlike PlayAudio, pitch here is an offset from 1: pitch 0.2 with variance 0.1 yields 1.1 to
    /// 1.3.
    /// </summary>
    public void PlayAudioSetPitch(AUDIO_ID id, float volume = 1.0f, float pitch= 0f, float variance = 0)
    {
        foreach (AudioRef audioRef in audioLibrary)
        {
            if (audioRef.id == id)
            {
                //Instantiate a new source, for now just create the object dynamically
                AudioSource source = new GameObject(audioRef.id.ToString()).AddComponent<AudioSource>();
                source.transform.SetParent(transform);
                source.gameObject.name = audioRef.id.ToString();
                source.clip = audioRef.clips[UnityEngine.Random.Range(0, audioRef.clips.Length)];
                source.outputAudioMixerGroup = audioRef.mixerGroup;
                source.volume = volume;
                source.spatialBlend = 0;
                if (variance != 0)
                {
                    source.pitch = 1 + pitch+ UnityEngine.Random.Range(-variance, variance);
                }
                else
                {
                    source.pitch = 1+pitch;
                }

                source.Play();
                StartCoroutine(IE_AudioSourceCleanUp(source));
                return;
            }
        }
        Debug.LogWarning("Audio clip not found in library. Check the Audio Controller object.");
    }
    public void PlayAudioAtPoint(AUDIO_ID id, Vector3 position, float volume = 1.0f, float pitchVariance=0)
    {
        foreach (AudioRef audioRef in audioLibrary)
        {
            if (audioRef.id == id)
            {
                //Instantiate a new source, for now just create the object dynamically
                AudioSource source = new GameObject(audioRef.id.ToString()).AddComponent<AudioSource>();
                // Position is set before parenting; SetParent keeps world position by default, so
                // the sound stays at the given point.
                source.transform.position = position;
                source.transform.SetParent(transform);
                source.gameObject.name = audioRef.id.ToString();
                source.clip = audioRef.clips[UnityEngine.Random.Range(0, audioRef.clips.Length)];
                source.outputAudioMixerGroup = audioRef.mixerGroup;
                source.volume = volume;
                // Fully 3D: volume holds within 500 units of the listener and stops falling beyond
                // 3500, with a wide spread and no Doppler pitch shift.
                source.spatialBlend = 1;
                source.minDistance = 500f;
                source.maxDistance = 3500f;
                source.spread = 160;
                source.dopplerLevel = 0;
                if (pitchVariance != 0)
                {
                    source.pitch = 1 + UnityEngine.Random.Range(-pitchVariance, pitchVariance);
                }
                else
                {
                    source.pitch = 1;
                }
                source.Play();
                StartCoroutine(IE_AudioSourceCleanUp(source));
                return;
            }
        }
        Debug.LogWarning("Audio clip not found in library. Check the Audio Controller object.");
    }

    IEnumerator IE_AudioSourceCleanUp(AudioSource audioSource)
    {
        // Waits the clip's length at its pitch, since a lower pitch plays it for longer.
        yield return new WaitForSeconds(audioSource.clip.length / Mathf.Abs(audioSource.pitch));
        Destroy(audioSource.gameObject);
    }
}
