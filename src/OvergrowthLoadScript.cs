/*
 * Applies the area 1 overgrowth state to the scene. OnLoad toggles two object lists by whether
 * globalStats reports area 1 as Overgrown and sets cost scaling on each course's upgrade boxes.
 * SetA1CourseTiers raises box caps, hides prestige and movement boxes, and prestiges every course
 * with per-course values. Boxes are gathered under each course with GetComponentsInChildren, and
 * only those with a scale factor of exactly 1 and a cap above 1 are scaled.
 */
using Unity.Mathematics;
using UnityEngine;

public class OvergrowthLoadScript : Singleton<OvergrowthLoadScript>
{
    [SerializeField] GameObject[] overgrowthEnable;
    [SerializeField] GameObject[] overgrowthDisable;
    [SerializeField] upgradeBox rpAtomBox;
    [SerializeField] courseScript[] courses;
    [SerializeField] upgradeBox[] boxesToEnable;

    private void Start()
    {
        // OnLoad runs at start only when this object also carries a CapsuleCollider2D; otherwise
        // Start does nothing.
        if(GetComponent<CapsuleCollider2D>() != null)
        {
            OnLoad();
        }
    }

    public void SetA1CourseTiers()
    {
        rpAtomBox.visible = true;
        rpAtomBox.gameObject.SetActive(true);
        for (int i = 0; i < courses.Length; i++)
        {
            upgradeBox[] boxes = courses[i].transform.GetComponentsInChildren<upgradeBox>();
            for (int j = 0; j < boxes.Length; j++)
            {
                if (boxes[j].upgradePowerScaleFactor == 1 && boxes[j].Cap > 1)
                {
                    // The cap multiplier grows by 20% per course index: course 0 gets 2 and course
                    // 2 gets 2.8, so a base cap of 10 becomes 28.
                    boxes[j].baseCapMult = 2 * (1 + (0.2 * i));
                    boxes[j].Cap = (int)math.round(boxes[j].baseCap * boxes[j].baseCapMult);
                    boxes[j].buyMax = true;
                }
                if (boxes[j].upgrade == localUpgrades.localUpgradeSet.activateNextBreakerLights || boxes[j].upgrade == localUpgrades.localUpgradeSet.prestige || boxes[j].upgrade == localUpgrades.localUpgradeSet.Movement) {
                    boxes[j].visible = false;
                    boxes[j].gameObject.SetActive(false);
                }
                else
                if (boxes[j].upgrade == localUpgrades.localUpgradeSet.GLOBAL && boxes[j].globalUpgrade == globalStats.globalUpgradeSet.unlockPrestige) {
                    boxes[j].visible = false;
                    boxes[j].gameObject.SetActive(false);
                }
            }
            // The numeric arguments also rise with the course index, for example 13.05 and 7.6 for
            // course 1.
            courses[i].localUpgradesScript.OnPrestige(true, (9.45 + 3.6 * i), (6.6 + 1*i),false,false,false);
        }
        for (int i = 0; i < boxesToEnable.Length; i++)
        {
            boxesToEnable[i].visible = true;
            boxesToEnable[i].gameObject.SetActive(true);
        }
    }

    void setA1CoursePowMults()
    {
        for (int i = 0; i < courses.Length; i++)
        {
            upgradeBox[] boxes = courses[i].transform.GetComponentsInChildren<upgradeBox>();
            for (int j = 0; j < boxes.Length; j++)
            {
                if (boxes[j].upgradePowerScaleFactor == 1 && boxes[j].Cap > 1)
                {
                    // Once raised to 1.01, a box no longer passes the exactly-1 test, so later
                    // passes here and in SetA1CourseTiers skip it.
                    boxes[j].upgradePowerScaleFactor = 1.01;
                    boxes[j].CalcBoxCost();
                }
            }

        }
    }

    public void OnLoad()
    {
        Debug.Log("Loading a1 state! " + Singleton<globalStats>.Instance.currentA1State);
        bool isOvergrown = false;
        if(Singleton<globalStats>.Instance.currentA1State == globalStats.area1states.Overgrown)
        {
            isOvergrown = true;
            setA1CoursePowMults();
        }
        else
        {
            for (int i = 0; i < courses.Length; i++)
            {
                upgradeBox[] boxes = courses[i].transform.GetComponentsInChildren<upgradeBox>();
                for (int j = 0; j < boxes.Length; j++)
                {
                    // Only boxes already at 1 match, so this keeps their factor and recomputes
                    // their cost.
                    if (boxes[j].upgradePowerScaleFactor == 1 && boxes[j].Cap > 1)
                    {
                        boxes[j].upgradePowerScaleFactor = 1;
                        boxes[j].CalcBoxCost();
                    }
                }
            }
        }

        foreach(GameObject g in overgrowthEnable)
        {
            g.SetActive(isOvergrown);
        }
        foreach (GameObject g in overgrowthDisable)
        {
            g.SetActive(!isOvergrown);
        }

        if (Singleton<globalStats>.Instance.mainMenuState == globalStats.area1states.tripBreaker)
        {
            // Needs at least one element in overgrowthDisable; in the trip breaker menu state the
            // first one is hidden even when area 1 is not overgrown.
            overgrowthDisable[0].SetActive(false);
        }
    }
}
