/*
 * Shows the path between two zones as closed or open, and plays an animation of trunks growing
 * that opens it. On start the state comes from a global flag. doStateVisuals grows each trunk in
 * turn. After the first trunk it bursts particles, fades a tilemap out and switches to the open
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Zone2to1TransitionController : MonoBehaviour
{
    [SerializeField]
    private GameObject[] trunks;
    [SerializeField]
    private GameObject closedObject;
    [SerializeField]
    private GameObject openObject;
    [SerializeField]
    private ParticleSystem ps;
    [SerializeField]
    private UnityEngine.Tilemaps.Tilemap DisableTilemapRenderer;
    void Start()
    {
        updateState(globalStats.Instance.Zone2toZone1PathOpen);
    }

    public void updateState(bool open)
    {
        // false = closed
        // true = open
        closedObject.SetActive(!open);
        openObject.SetActive(open);

        // Only the first trunk is toggled by the state; the others are left as they are.
        trunks[0].SetActive(open);
    }

    public void doStateVisuals()
    {
        StartCoroutine(IE_GrowTrunks());
    }

    IEnumerator IE_GrowTrunks()
    {
        Audio.Instance.PlayAudio(Audio.AUDIO_ID.treeGrowing);
        // All trunks are hidden first so each one can appear and grow in order.
        foreach (var trunk in trunks)
        {
            trunk.SetActive(false);
        }
        for (int i = 0; i < trunks.Length; i++)
        {
            var trunk = trunks[i];
            trunk.SetActive(true);
            Vector2 defaultPosition = trunk.transform.position;
            Vector2 defaultScale = trunk.transform.localScale;

            float halfVerticalSize = trunk.GetComponent<SpriteRenderer>().bounds.size.y / 2;

            var trunkMat = trunk.GetComponent<SpriteRenderer>().material;

            float durationMod = 0.6f;
            for (float progress = 0; progress < 1; )
            {
                progress += Time.deltaTime * durationMod;
                // Height follows sin(progress·π/2), easing out; progress 0.5 gives about 0.71 of
                // full height. At 0.6 per second each trunk takes about 1.7 seconds.
                trunk.transform.localScale = new(defaultScale.x, Mathf.Sin(progress * Mathf.PI / 2) * defaultScale.y);
                // Lowers the trunk along its up axis by half its ungrown height, so the bottom
                // edge stays put while the sprite scales about its centre.
                trunk.transform.position = defaultPosition + (Vector2)(-trunk.transform.up * (halfVerticalSize * (1 - Mathf.Sin(progress * Mathf.PI / 2))));
                // Shader progress runs from 0.5 to 1 over the growth.
                trunkMat.SetFloat("_AnimProgress", progress / 2 + 0.5f);
                yield return new WaitForEndOfFrame();
            }
            if (i == 0)
            {
                ps.Play();
                yield return new WaitForSeconds(3);
                ps.Emit(700);
                Audio.Instance.PlayAudio(Audio.AUDIO_ID.TurbineBreak);
                openObject.SetActive(true);
                float cap = 0.3f;
                for (float progress = 0; progress < cap; )
                {
                    progress += Time.deltaTime;
                    // Alpha falls from 1 to 0 over 0.3 seconds.
                    DisableTilemapRenderer.color = new Color(1, 1, 1, 1 - (progress / cap));
                    yield return new WaitForEndOfFrame();
                }
                updateState(true);
                // After opening, only the trunk just grown is left visible.
                foreach (var s in trunks)
                {
                    s.SetActive(false);
                }
                trunk.SetActive(true);
                ps.Stop();
            }
            // Restores the exact defaults, since the last frame's progress can pass 1 and leave
            // the size slightly off.
            trunk.transform.localScale = defaultScale;
            trunk.transform.position = defaultPosition;

            yield return new WaitForSeconds(1);
        }
    }
}
