using System.Collections.Generic;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
using System.Numerics;
using Vector3 = UnityEngine.Vector3;
using Vector2 = UnityEngine.Vector2;
using Vector4 = UnityEngine.Vector4;
using static globalStats;
public class VmanScript : Singleton<VmanScript>
{
    public static bool isCurrentlyVman;
    public static bool metaVman;
    public static Dictionary<globalUpgradeSet, double> VmanStatingUpgrades;
    public static double vmanScore;
    public static double vmanTimeLeft;
    public bool isPractice;
    public GameObject sceneChanger;
    public bool BlockEnding;

    private void Awake()
    {
        base.Awake();
        if (isCurrentlyVman)
        {
            OnEnteredVmanSpeedrun();
        }
        else if (vmanScore != 0)
        {
            AfterExitedVmanSpeedrun();
        }
        if (PlayerPrefs.HasKey("VmanCoursesCompleteTemp") && PlayerPrefs.GetInt("VmanCoursesCompleteTemp") > 0)
        {
            globalStats.Instance.UpdateVmanScore(PlayerPrefs.GetInt("VmanCoursesCompleteTemp"), false);
            globalStats.Instance.RecalcNpRewardPerTick();
            PlayerPrefs.DeleteKey("VmanCoursesCompleteTemp");
        }
    }
    private void FixedUpdate()
    {
        if (globalUpgradeDict[globalUpgradeSet.vmanTime] >= 0)
        {
            if (isCurrentlyVman && vmanTimeLeft > 0)
            {
                vmanTimeLeft -= Time.fixedDeltaTime;
                if (vmanTimeLeft <= 0)
                {
                    if (!BlockEnding)
                    {
                        ExitVmanSpeedrun();
                    }
                }
            }
        }
        else
        {
            vmanTimeLeft += Time.fixedDeltaTime;
        }
    }
    public void SetupVmanSpeedrun(double timeMult)
    {
        if (isCurrentlyVman)
        {
            metaVman = true;
        }
        Saveloader.Instance.manualSave();
        sceneChanger.GetComponent<SceneTransitionObject>().sceneToLoad = "Overworld";
        sceneChanger.GetComponent<Animator>().SetTrigger("ChangeScene");
        isCurrentlyVman = true;
        VmanStatingUpgrades = new Dictionary<globalUpgradeSet, double>();
        VmanStatingUpgrades.Add(globalUpgradeSet.vmanTime, globalUpgradeDict[globalUpgradeSet.vmanTime] * timeMult);
        VmanStatingUpgrades.Add(globalUpgradeSet.VmanStartsWithOmniDash, globalUpgradeDict[globalUpgradeSet.VmanStartsWithOmniDash]);
    }
    public void OnEnteredVmanSpeedrun()
    {
        foreach(KeyValuePair<globalUpgradeSet, double> item in VmanStatingUpgrades)
        {
            globalUpgradeDict[item.Key] = item.Value;
        }
        vmanTimeLeft = globalUpgradeDict[globalUpgradeSet.vmanTime] + 1;
        Debug.Log(vmanTimeLeft);
        if(vmanTimeLeft < 0)
        {
            vmanTimeLeft = 0;
            isPractice = true;
        }
        else
        {
            isPractice = false;
        }
    }
    public void ExitVmanSpeedrun()
    {
        sceneChanger.GetComponent<SceneTransitionObject>().sceneToLoad = "Overworld";
        sceneChanger.GetComponent<Animator>().SetTrigger("ChangeScene");
        if (globalUpgradeDict[globalUpgradeSet.vmanTime] < 0)
        {
            vmanScore = 0;
        }
        isCurrentlyVman = false;
        metaVman = false;
    }
    public void AfterExitedVmanSpeedrun()
    {
        double timerem = globalUpgradeDict[globalUpgradeSet.vmanTime] + globalUpgradeBaseEffectDict[globalUpgradeSet.vmanTime] + 1;
        clonesScript[] clones = FindObjectsByType<clonesScript>(FindObjectsSortMode.None);
        foreach (clonesScript clone in clones)
        {
            clone.updateCloneInterval();
        }
        for (int i = 0; i < 30; i++)
        {
            Singleton<globalStats>.Instance.DoConstantCurrency(timerem / 30);
        }
        for (int i = 0; i < 10; i++)//so there isnt a million fucking clones immediately
        {
            foreach (clonesScript clone in clones)
            {
                clone.SpawnClone(timerem / 10);
            }
        }
        globalStats.Instance.UpdateVmanScore(vmanScore, false);
        globalStats.Instance.RecalcNpRewardPerTick();
        vmanScore = 0;
        vmanTimeLeft = 0;
    }
}
