/*
 * Scrolls a credits object upward from startHeight to endHeight each time this component is
 * enabled. It then fades in the end messages if the first one is assigned and deactivates its own
 * GameObject either way.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;


public class CreditsScrollerScript : MonoBehaviour
{
    [SerializeField]
    private Transform scrollObject;

    [SerializeField]
    private float startHeight;
    [SerializeField]
    private float endHeight;

    [SerializeField]
    private float scrollRate;

    [SerializeField]
    private TMPro.TMP_Text[] endMessage;

    private void OnEnable()
    {
        scrollObject.transform.localPosition = new Vector3(0, startHeight);
        StartCoroutine(IE_DoCredits());
    }

    private IEnumerator IE_DoCredits()
    {
        // The object rises by scrollRate local units per second. If startHeight is not below
        // endHeight, the loop is skipped and the object snaps straight to endHeight.
        while(scrollObject.localPosition.y < endHeight)
        {
            scrollObject.localPosition += new Vector3(0,scrollRate * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        scrollObject.localPosition = new Vector3(0, endHeight);
        // An empty endMessage array throws here. A null first element skips the fade and hides the
        // object at once.
        if(endMessage[0] != null)
        {
            StartCoroutine(IE_DoEndMessage());
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private IEnumerator IE_DoEndMessage()
    {
        // Alpha grows by 0.018 per physics step, so it passes 1 after 56 steps, and the loop below
        // then sets it to exactly 1.
        while (endMessage[0].alpha < 1)
        {
            foreach(var message in endMessage)
            {
                message.alpha += 0.018f;
            }
            yield return new WaitForFixedUpdate();
        }
        foreach (var message in endMessage)
        {
            message.alpha = 1;
        }

        gameObject.SetActive(false);
    }
}
