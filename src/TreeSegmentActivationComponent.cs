/*
 * Animates the growth of one tree segment as a coroutine. It hides the land part and box, then
 * grows each trunk in turn upward from its base. Next it fades in the lights and the land tilemap
 * and re-enables the land collider. It can then ask the parent TreeController to grow another
 * segment before dropping the box into place. Every phase runs four times faster while
 * VmanScript.isCurrentlyVman is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.Tilemaps;

public class TreeSegmentActivationComponent : MonoBehaviour
{

    [SerializeField] GameObject[] trunks;
    [SerializeField] GameObject landPart;
    [SerializeField] public GameObject box;
    [SerializeField] GameObject lights;

    [SerializeField] private bool autoTriggerNext = false;
    /// <summary>
    /// Passed to the parent TreeController, which ignores indexes beyond its segment count.
    /// </summary>
    [SerializeField] private int NextSegmentToAutoTriggerIndex = 0;
    public int indexInTreeController = 0;

    public void growTreePart()
    {
        StartCoroutine(IE_GrowTreePart());
    }

    IEnumerator IE_GrowTreePart()
    {
        // The land collider stays off until the land has fully faded in.
        landPart.GetComponent<Collider2D>().enabled = false;
        landPart.SetActive(false);

        if(box != null)
        {
            box.SetActive(false);
        }

        SpriteRenderer[] allLights = lights.GetComponentsInChildren<SpriteRenderer>();
        float[] defaultLightScales = new float[allLights.Length];

        
        foreach(GameObject t in trunks)
        {
            t.SetActive(false);
        }

        float durationMod;

        foreach (GameObject trunk in trunks)
        {
            trunk.SetActive(true);


            //Tree Scaling

            Vector2 defaultPosition = trunk.transform.localPosition;
            Vector2 defaultScale = trunk.transform.localScale;

            float verticalSize = trunk.GetComponent<SpriteRenderer>().bounds.size.y;
            float halfVerticalSize = verticalSize / 2;


            Material trunkMat = trunk.GetComponent<SpriteRenderer>().material;


            //Light Scaling

            for(int i = 0; i < allLights.Length; i++)
            {
                allLights[i].color = new Color(1, 1, 1, 0);
             }

            durationMod = 0.6f;

            if (VmanScript.isCurrentlyVman) { durationMod *= 4; }


            // Progress rises by deltaTime*0.6, about 1.67 s per trunk. Height follows sin(i·π/2),
            // and the trunk is shifted back along its up axis by half its height times the
            // remaining fraction so its base stays put. At i=0.5, for example, height is 0.71 of
            // full and the shift is 0.29 of the half height.
            for (float i = 0; i < 1; )
            {
                i += Time.deltaTime * durationMod;

                trunk.transform.localScale = new Vector2(defaultScale.x, Mathf.Sin(i * Mathf.PI / 2) * defaultScale.y);
                trunk.transform.localPosition = defaultPosition + (Vector2)(-trunk.transform.up * (halfVerticalSize * (1 - Mathf.Sin(i * Mathf.PI / 2))));
                // Material progress moves from 0.5 to 1 over the growth.
                trunkMat.SetFloat("_AnimProgress", (i / 2) + 0.5f);

                yield return new WaitForEndOfFrame();

            }
            // i overshoots 1 on the final frame, so scale and position are snapped to their exact
            // defaults.
            trunk.transform.localScale = defaultScale;
            trunk.transform.localPosition = defaultPosition;
        }

        landPart.SetActive(true);

        Tilemap landpartVisuals = landPart.GetComponent<Tilemap>();

        durationMod = 3.5f;

        if (VmanScript.isCurrentlyVman) { durationMod *= 4; }

        // Rate 3.5 gives about 0.29 s; alpha follows i², so the fade starts slowly and speeds up.
        for (float i = 0; i < 1; )
        {
            i += Time.deltaTime * durationMod;
            foreach (SpriteRenderer light in allLights)
            {
                light.color = new Color(1, 1, 1, ((i) * (i)));
            }
            landpartVisuals.color = new Color(1, 1, 1, ((i) * (i)));
            yield return new WaitForEndOfFrame();

        }
        landpartVisuals.color = new Color(1, 1, 1, 1);

        landPart.GetComponent<Collider2D>().enabled = true;

        // Relies on the parent object having a TreeController.
        if (autoTriggerNext) { transform.parent.GetComponent<TreeController>().onNewGrowCommandRecieved(NextSegmentToAutoTriggerIndex); }

        if (box == null) { yield break; }

        box.SetActive(true);

        box.GetComponentInChildren<Light2D>().enabled = true;

        //box animation

        Vector2 boxDefaultPos = box.transform.localPosition;
        Vector2 boxDefaultScale = box.transform.localScale;
        // The box starts 2000 units above its slot and closes a share of the gap each frame until
        // within 5 units, then snaps into place.
        box.transform.localPosition += new Vector3(0, 2000, 0);

        durationMod = 3;
        if (VmanScript.isCurrentlyVman) { durationMod *= 4; }

        while (Vector2.Distance(boxDefaultPos, box.transform.localPosition) > 5)
        {
            box.transform.localPosition = Vector2.Lerp(box.transform.localPosition, boxDefaultPos, Time.deltaTime * durationMod);
            box.transform.localScale = Vector2.Lerp(box.transform.localScale, boxDefaultScale, Time.deltaTime * durationMod);
            yield return new WaitForEndOfFrame();
        }
        box.transform.localPosition = boxDefaultPos;
        box.transform.localScale = boxDefaultScale;



    }

}
