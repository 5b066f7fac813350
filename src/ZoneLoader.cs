/*
 * Switches which zone object is active. LoadZone shows loading text and waits until the end of the
 * frame so the text gets drawn. _LoadZone then enables only the requested zone and its listed
 * objects, disabling all the others. The text is hidden 1.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.Universal;

public class ZoneLoader : Singleton<ZoneLoader>
{
    public int activeZone;
    [SerializeField]
    private GameObject[] allZones;
    [SerializeField]
    private GameObject loadingText;
    public void LoadZone(int zoneToLoad, bool force = false)
    {
        // A request for the zone that is already active is ignored unless forced; forced loads
        // also skip the loading text.
        if (activeZone == zoneToLoad && !force) return;
        IEnumerator ShowLoadingThenLoad()
        {
            if (!force)
            {
                loadingText.SetActive(true);
                Canvas.ForceUpdateCanvases();
            }
            yield return new WaitForSeconds(0);
            yield return new WaitForEndOfFrame();
            _LoadZone(zoneToLoad);
            yield return new WaitForSeconds(1.5f);
            loadingText.SetActive(false);
        }
        StartCoroutine(ShowLoadingThenLoad());
    }

    private void _LoadZone(int zoneToLoad)
    {
        Debug.Log(zoneToLoad);
        activeZone = zoneToLoad;
        for (int i = 0; i < allZones.Length; i++)
        {
            var zone = allZones[i];

            // Zone numbers are 1-based, so zone 2 maps to allZones[1]; zone 0, or a number past
            // the end, disables every zone.
            if (i != zoneToLoad - 1)
            {
                foreach (var item in zone.GetComponent<ZoneDisableLoadList>().toLoad)
                {
                    item.SetActive(false);
                }
                zone.SetActive(false);
            }
            else
            {
                foreach (var item in zone.GetComponent<ZoneDisableLoadList>().toLoad)
                {
                    item.SetActive(true);
                }
                zone.SetActive(true);
                // call load on overgrowths
                if (zone.GetComponent<OvergrowthLoadScript>() != null)
                {
                    // Zones with an overgrowth script get OnLoad only after they and their listed
                    // objects are enabled.
                    zone.GetComponent<OvergrowthLoadScript>().OnLoad();
                }
            }
        }
    }
}
