/*
 * Plays one of two endings, only the first time something enters this trigger. Start hides both
 * message sets. On entry, a vman run plays the vman ending only when the vmanTime upgrade is above
 * 0, and any other run plays the normal ending. The normal ending fades the messages in one by
 * one, grants an achievement, fades them out, turns on the real credits and records a PlayerPrefs
 * key, which skips the fall cutscene on later plays. The vman ending locks the player in a
 * cutscene, grows a light, grants its achievement, saves a PlayerPrefs value and force-crashes the
 * player process.
 */
using DG.Tweening;
using Steamworks;
using System.Collections;
using UnityEngine;
using UnityEngine.Diagnostics;
using UnityEngine.Rendering.Universal;

public class FakeCreditsControlScript : MonoBehaviour
{

    /// <summary>
    /// Set on the first entry and never cleared, so later entries do nothing, even when the vman
    /// branch started no coroutine.
    /// </summary>
    private bool creditsActive = false;

    [SerializeField]
    private TMPro.TMP_Text[] EndingMessage;
    [SerializeField]
    private UnityEngine.Rendering.Universal.Light2D Light;

    [SerializeField]
    private TMPro.TMP_Text[] VmanEndingMessage;

    [SerializeField]
    private GameObject realCredits;

    void Start()
    {
        foreach (var message in EndingMessage)
        {
            message.gameObject.SetActive(false);
            message.alpha = 0;
        }
        foreach (var message in VmanEndingMessage)
        {
            message.gameObject.SetActive(false);
            message.alpha = 0;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(!creditsActive)
        {
            creditsActive = true;
            if (VmanScript.isCurrentlyVman)
            {
                if (globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.vmanTime] > 0)
                {
                    StartCoroutine(IE_DoVmanCredits(collision));
                }
            }
            else
            {
                StartCoroutine(IE_DoCredits(collision));
            }
        }
    }

    private IEnumerator IE_DoCredits(Collider2D collision)
    {
        if(!PlayerPrefs.HasKey("SeenFakeCreditsCutscene"))
        {
            // The entering collider must carry Movement, or this throws. Only until the sequence
            // has once run to its end is the player held in the long-fall cutscene while the
            // messages appear.
            collision.GetComponent<Movement>().cutsceneMode = Movement.cutsceneModes.longfall;
        }


        foreach (var message in EndingMessage)
        {
            message.gameObject.SetActive(true);
            message.alpha = 0;
            // Each message finishes fading in (0.018 per physics step, 56 steps) and then waits
            // 1.2 s before the next one starts.
            while (message.alpha < 1)
            {
                message.alpha += 0.018f;
                yield return new WaitForFixedUpdate();
            }
            message.alpha = 1;
            yield return new WaitForSeconds(1.2f);
        }

        // The key is written only at the very end, so it is still unset here and the same
        // condition releases the cutscene it started.
        if (!PlayerPrefs.HasKey("SeenFakeCreditsCutscene"))
        {
            collision.GetComponent<Movement>().cutsceneMode = Movement.cutsceneModes.none;
        }

        if (SteamManager.Initialized)
        {
            SteamUserStats.SetAchievement("ACH_ENDING_1");
            SteamUserStats.StoreStats();
        }

        yield return new WaitForSeconds(1.2f);
        // The yield sits inside the foreach, so each pass lowers every message by 0.02, one
        // physics step per message. With three messages, one pass takes three steps, and only the
        // first message's alpha ends the loop.
        while (EndingMessage[0].alpha > 0)
        {
            foreach (var message in EndingMessage)
            {
                message.alpha -= 0.02f;
                yield return new WaitForFixedUpdate();
            }
        }
        realCredits.SetActive(true);
        // Written after the real credits start, so a sequence interrupted before this point shows
        // the cutscene again next time.
        PlayerPrefs.SetInt("SeenFakeCreditsCutscene", 1);
    }

    private bool pauseCredits = true;

    private IEnumerator IE_DoVmanCredits(Collider2D collision)
    {
        // The music is switched to none with forceChange. The player is then held in long fall,
        // and VmanScript's ending is blocked, a flag this sequence never clears.
        Singleton<MusicPlayer>.Instance.playNewMusic(MusicPlayer.AUDIO_ID.none, 2f, forceChange: true);

        collision.GetComponent<Movement>().cutsceneMode = Movement.cutsceneModes.longfall;
        Singleton<VmanScript>.Instance.BlockEnding = true;
        

        foreach (var message in VmanEndingMessage)
        {
            message.gameObject.SetActive(true);
            message.alpha = 0;
            while (message.alpha < 1)
            {
                message.alpha += 0.018f;
                yield return new WaitForFixedUpdate();
            }
            message.alpha = 1;
            yield return new WaitForSeconds(1.2f);
        }
        // Grows the flicker light's minimum intensity and radius by 4% per physics step. The loop
        // ends only once Light.intensity reaches 1300, which this loop does not set directly.
        while (Light.intensity < 1300)
        {
            Light.GetComponent<LightFlicker>().minIntensity *= 1.04f;
            Light.GetComponent<LightFlicker>().minRadius *= 1.04f;
            yield return new WaitForFixedUpdate();
        }

        if (SteamManager.Initialized)
        {
            SteamUserStats.SetAchievement("ACH_VMAN_END");
            SteamUserStats.StoreStats();
        }
        yield return new WaitForSeconds(0.8f);


        // Final steps: store this PlayerPrefs value, log, then deliberately crash the process with
        // a fatal error, so nothing runs after this line.
        PlayerPrefs.SetInt("VmanCoursesCompleteTemp", 10);
        Debug.Log("Dispose of it. The next one will comply.");
        Utils.ForceCrash(ForcedCrashCategory.FatalError);
    }

    private void OnBecameVisible()
    {
        pauseCredits = false;
    }
    private void OnBecameInvisible()
    {
        pauseCredits = true;
    }
}
