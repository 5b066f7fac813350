/*
 * Starts the ending sequence when an object carrying Movement enters the trigger. It activates the
 * credits object, waits 0.75 s, and fades the logo texts in. When Steam is initialized it unlocks
 * and stores an achievement, then holds for 3.2 s and fades the logo out again.
 */
using DG.Tweening;
using Steamworks;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndCreditsTrigger : MonoBehaviour
{
    public GameObject credits;
    public TMPro.TMP_Text[] logo;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only objects carrying Movement start the credits. Every such entry restarts the logo
        // sequence.
        if (collision.GetComponent<Movement>() == null)
        {
            return;
        }

        credits.SetActive(true);

        StopAllCoroutines();
        StartCoroutine(IE_DoCredits());
    }

    private IEnumerator IE_DoCredits()
    {
        yield return new WaitForSeconds(0.75f);

        foreach (var message in logo)
        {
            message.gameObject.SetActive(true);
            // Alpha is reset to 0, so a restarted sequence always fades in from nothing.
            message.alpha = 0;
        }

        // Only the first logo text's alpha ends the fade. At 0.08 per physics step that takes 13
        // steps, and every other text changes by the same amount in each step.
        while (logo[0].alpha < 1)
        {
            foreach (var message in logo)
            {
                message.alpha += 0.08f;
            }
            yield return new WaitForFixedUpdate();
        }

        if(SteamManager.Initialized)
        {
            SteamUserStats.SetAchievement("ACH_ENDING_2");
            SteamUserStats.StoreStats();
        }



        yield return new WaitForSeconds(3.2f);

        // The fade-out uses 0.016 per step, so it spans several dozen physics steps, much slower
        // than the fade-in.
        while (logo[0].alpha > 0)
        {
            foreach (var message in logo)
            {
                message.alpha -= 0.016f;
            }
            yield return new WaitForFixedUpdate();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
    }
}
