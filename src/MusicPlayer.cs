/*
 * Plays background music by crossfading between two AudioSources, taking clips from an
 * inspector-set library keyed by AUDIO_ID. Both public entry points look up the id, cancel any
 * running fade and start the SwapMusic coroutine. Outside the Vman state they also store the id
 * under the ActiveMusic PlayerPrefs key, and Start reads that key back to resume the track on
 * load. currentTrackId is set as soon as a fade begins, so a repeated request for the same track
 * is ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class MusicPlayer : Singleton<MusicPlayer>
{
    [SerializeField] AudioRef[] audioLibrary;
    
    /// <summary>
    /// The two sources trade roles on every swap: the new track fades in on currentAudioPlayer
    /// while oldAudioPlayer fades out.
    /// </summary>
    [SerializeField] AudioSource currentAudioPlayer;
    [SerializeField] AudioSource oldAudioPlayer;

    public AUDIO_ID currentTrackId;


    public enum AUDIO_ID
    {
        none = 0,
        Area1Track1 = 1,
        Area1Track2 = 2,
        Area2Track1 = 3,
        Area2Track2 = 4,
        TripBreaker = 5,
        Overgrowth = 6,
        Vman = 7,
        Finale = 8
    }
    [System.Serializable]
    struct AudioRef
    {
        public AUDIO_ID id;
        public AudioClip[] clips;
        public AudioMixerGroup mixerGroup;
    }

    private void Start()
    {
        if (VmanScript.isCurrentlyVman == false)
        {
            // With no saved value the key reads 0, which is none and equals the initial
            // currentTrackId, so nothing plays.
            JumpToNewMusic((AUDIO_ID)PlayerPrefs.GetInt("ActiveMusic"));
        }
    }

    public void JumpToNewMusic(AUDIO_ID id)
    {
        if (id == currentTrackId)
        {
            return;
        }
        for (int i = 0; i < audioLibrary.Length; i++)
        {
            if (audioLibrary[i].id == id)
            {
                StopAllCoroutines();
                // A rate of 100 completes the 0.5 volume ramp after 0.005 seconds of deltaTime,
                // which is effectively a cut on the first frame.
                StartCoroutine(SwapMusic(audioLibrary[i], id, 100f));
                if (VmanScript.isCurrentlyVman == false)
                {
                    PlayerPrefs.SetInt("ActiveMusic", (int)id);
                    PlayerPrefs.Save();
                }
                break;
            }
        }
    }

    public void cutMusic()
    {
        oldAudioPlayer.clip = null;
        currentAudioPlayer.clip = null;
        currentTrackId = AUDIO_ID.none;
    }
    public void playNewMusic(AUDIO_ID id, float transitionSpeedMult = 0.05f, bool isLooping = true, bool forceChange = false)
    {
        if (id == currentTrackId && !forceChange)
        {
            return;
        }
        for (int i = 0; i < audioLibrary.Length; i++) {
            if (audioLibrary[i].id == id)
            {
                StopAllCoroutines();
                StartCoroutine(SwapMusic(audioLibrary[i], id, transitionSpeedMult, isLooping));
                if (VmanScript.isCurrentlyVman == false) 
                {
                    PlayerPrefs.SetInt("ActiveMusic", (int)id);
                    PlayerPrefs.Save();
                }
                break;
            }
        }
    }


    /// <summary>
    /// Only the first clip of the entry is used. If StopAllCoroutines cut off an earlier fade, the
    /// outgoing source restarts here at 0.5 volume rather than at its partial level.
    /// </summary>
    IEnumerator SwapMusic(AudioRef audio, AUDIO_ID id, float durationMult, bool isLooping = true) {
        AudioSource aux = oldAudioPlayer;
        oldAudioPlayer = currentAudioPlayer;
        currentAudioPlayer = aux;


        currentAudioPlayer.clip = audio.clips[0];
        currentAudioPlayer.loop = isLooping;


        currentTrackId = id;
        
        currentAudioPlayer.outputAudioMixerGroup = audio.mixerGroup;
        
        currentAudioPlayer.Play();

        float t = 0;
        currentAudioPlayer.volume = 0f;
        float vol = 0.5f;
        oldAudioPlayer.volume = vol;

        while(t < vol) {
            t += Time.deltaTime * durationMult;
            oldAudioPlayer.volume = vol - t;
            currentAudioPlayer.volume = t;
            yield return new WaitForEndOfFrame();
        }
        currentAudioPlayer.volume = vol;
        oldAudioPlayer.volume = 0;
    }

}
