/*
 * Runs the breaker-trip event and the later relighting of a row of areas, and saves that progress.
 * TripBreaker darkens the scene, swaps the upgrade boxes and sets the A1 state. After delays, it
 * starts new music and lights area 0. Each fixedArea call brightens a finished area and lights the
 * next one, recording both in activeLights and fixedAreas. Load applies the saved state at once,
 * without the tweens.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using static globalStats;
using DG.Tweening;

public class tripBreakerScript : SaveableObject
{
    [SerializeField] private Light2D playerLight;
    [SerializeField] private Movement player;
    [SerializeField] private GameObject allLights;
    [SerializeField] private GameObject globalLight;
    [SerializeField] private GameObject[] areaLights;
    /// <summary>
    /// activeLights and fixedAreas are indexed like areaLights: entry i records whether area i is
    /// lit and whether it has been brightened.
    /// </summary>
    [SerializeField] private bool[] activeLights;
    [SerializeField] public bool[] fixedAreas;
    [SerializeField] private upgradeBox boxToDeactivate;
    [SerializeField] private upgradeBox boxToActivate;
    private float radiusTarget;

    public void TripBreaker()
    {
        Singleton<colouredBlockSwapper>.Instance.swapBlocks(false);
        boxToDeactivate.visible = false;
        boxToDeactivate.gameObject.SetActive(false);
        boxToDeactivate.isActive = false;
        boxToActivate.visible= true;
        boxToActivate.gameObject.SetActive(true);
        boxToActivate.isActive = true;
        boxToActivate.CalcBoxCost();
        Singleton<Audio>.Instance.PlayAudio(Audio.AUDIO_ID.TurbineBreak, 1, 0f);
        Singleton<globalStats>.Instance.currentA1State = globalStats.area1states.tripBreaker;
        Singleton<MusicPlayer>.Instance.cutMusic();
        globalLight.SetActive(false);
        if (!VmanScript.isCurrentlyVman) //VMAN coins should be cumulative
        {
            globalStats.currencyLookup[globalStats.Currencies.Cash] = 0;
        }
        playerLight.enabled = true;
        playerLight.pointLightOuterRadius = 0;
        playerLight.pointLightInnerRadius = 0;
        activeLights[0] = true;
        // Invoke delays run on scaled time, so pausing also holds back these steps.
        Invoke("StartMusic", 2f);
        Invoke("activateBreakerLights", 4f);
    }

    private void StartMusic()
    {
        Singleton<MusicPlayer>.Instance.JumpToNewMusic(MusicPlayer.AUDIO_ID.TripBreaker);
    }

    private void activateBreakerLights()
    {
        allLights.SetActive(true);
        areaLights[0].SetActive(true);
        lerpLightSet(0);
    }

    /// <summary>
    /// courseNumber counts from 1. With three areas, course 2 brightens areaLights[1] and lights
    /// areaLights[2]. Values above the length do nothing, and values below 1 index outside the
    /// arrays.
    /// </summary>
    public void fixedArea(int courseNumber)
    {
        // The last course, areaLights.Length, fixes its own area and has no next area to light.
        if (courseNumber <= areaLights.Length)
        {
            //Fix the other area
            var area = areaLights[courseNumber - 1];
            foreach (Transform light in area.transform)
            {
                var light2d = light.GetComponent<Light2D>();
                // Each light fades up by 0.4 intensity over 15 seconds, starting from its value at
                // the time of the call.
                DOTween.To(() => light2d.intensity, x => light2d.intensity = x, light2d.intensity + 0.4f, 15f);
                fixedAreas[courseNumber - 1] = true;
            }

            //Light up the next area
            if (courseNumber == areaLights.Length) return;
            areaLights[courseNumber].SetActive(true);
            lerpLightSet(courseNumber);
            activeLights[courseNumber] = true;
        }
    }

    /// <summary>
    /// Keeps each light's configured outer radius as the target, drops the radius to 0 and tweens
    /// it back over 10 seconds; the getter returns 0, so every tween starts from zero.
    /// </summary>
    private void lerpLightSet(int index)
    {
        foreach(Transform light in areaLights[index].transform)
        {
            var light2d = light.GetComponent<Light2D>();
            float targetRadius = light2d.pointLightOuterRadius;
            light2d.pointLightOuterRadius = 0f;
            DOTween.To(() => 0f, x => light2d.pointLightOuterRadius = x, targetRadius, 10f);
        }
    }

    /// <summary>
    /// Shape written by JsonUtility; the field names are the JSON keys, so renaming them stops
    /// older files from loading into these fields.
    /// </summary>
    struct SaveObject
    {
        public bool[] _activeLights;
        public bool[] _fixedAreas;
        public bool _trippedBreakerActive;

        public SaveObject(bool[] activeLights, bool[] fixedAreas, bool trippedBreakerActive)
        {
            _activeLights = activeLights;
            _fixedAreas = fixedAreas;
            _trippedBreakerActive = trippedBreakerActive;
        }
    }

    /// <summary>
    /// The new state goes to breakertemp.txt. The previous breakerdata.txt moves into the sibling
    /// backup folder, replacing the copy there, and then the temp file takes its place; for
    /// "/Savedata" the backup is "/Savedatabackup/breakerdata.txt".
    /// </summary>
    public override void save(string folder)
    {
        string json = JsonUtility.ToJson(new SaveObject(activeLights, fixedAreas, Singleton<globalStats>.Instance.currentA1State == area1states.tripBreaker));
        File.WriteAllText(Application.persistentDataPath + folder + "/breakertemp.txt", json);
        File.Delete(Application.persistentDataPath + folder + "backup/breakerdata.txt");
        if(File.Exists(Application.persistentDataPath + folder + "/breakerdata.txt"))
        {
            File.Move(Application.persistentDataPath + folder + "/breakerdata.txt", Application.persistentDataPath + folder + "backup/breakerdata.txt");
        }
        File.Move(Application.persistentDataPath + folder + "/breakertemp.txt", Application.persistentDataPath + folder + "/breakerdata.txt");
    }

    public override void load(string folder)
    {
        //Load data from json
        SaveObject saveObject = JsonUtility.FromJson<SaveObject>(File.ReadAllText(Application.persistentDataPath + folder + "/breakerdata.txt"));
        // The saved arrays replace the inspector ones, so their lengths now come from the save.
        activeLights = saveObject._activeLights;
        fixedAreas = saveObject._fixedAreas;
        if (saveObject._trippedBreakerActive)
        {
            globalLight.SetActive(false);
            Singleton<globalStats>.Instance.mainMenuState = area1states.tripBreaker; //Set central light to off for main menu
        }
        // Each area is handled in its own try, so an index beyond areaLights or fixedAreas is
        // logged and the loop moves on to the next entry.
        for (int i = 0; i < saveObject._activeLights.Length; i++)
        {
            try
            {
                bool areaActive = saveObject._activeLights[i];

                bool areaFixed = saveObject._fixedAreas[i];
                if (areaActive)
                {
                    allLights.SetActive(true);
                    areaLights[i].SetActive(true);
                }
                else
                {
                    try{
                        areaLights[i].SetActive(false);
                    }
                    catch{ }
                }
                // Fixed areas get the 0.4 intensity increase at once instead of the 15-second fade
                // used by fixedArea.
                if (areaFixed)
                { 
                    foreach (Transform light in areaLights[i].transform)
                    {
                        light.GetComponent<Light2D>().intensity += 0.4f;
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
        }
    }
}
