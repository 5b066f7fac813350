using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;

/// <summary>
/// Sits on a course's root object. It records the player's run from the start gate to the finish
/// trigger on this object, hands the best run to the course's clones, works out what one clone
/// pays, and keeps the course's displays, completion boost and saved progress.
/// </summary>
public class courseScript : SaveableObject
{
    /// <summary>
    /// 1-based, and also the number of this course's save file.
    /// </summary>
    public int courseNumber = 1;
    public int area = 1;

    /// <summary>
    /// Box prices are scaled by 10^(tier + TierMod) and clone Cash by 10^rewardTier.
    /// </summary>
    public double tier;
    public double rewardTier;
    /// <summary>
    /// Offset added to a newer course's tier when that course's prestige boosts this one, and to
    /// the new reward tier of a prestige that asks for it.
    /// </summary>
    public double RewardPrestigeMod;

    /// <summary>
    /// What one clone pays per loop before its size, the clone multiplier and the completion
    /// boost: Cash (watts), red power, green power and clone dust.
    /// </summary>
    public double reward;
    public double rpReward;
    public double gpReward;
    public double CdReward;

    /// <summary>
    /// Seconds left, counted down in real time. The clones pay compBoostBonus times more while it
    /// is above zero.
    /// </summary>
    public double compBoostTimeLeft;
    public double compBoostBonus = 1;

    /// <summary>
    /// True until a save has been loaded into this course.
    /// </summary>
    public bool init = true;
    public bool exemptFromAtomPrestige;

    public localUpgrades localUpgradesScript;
    [SerializeField] private clonesScript clones;
    [SerializeField] private playerSpriteLookup spriteLookup;

    public TMP_Text currentTimeDisplay;
    public TMP_Text rewardDisplay;
    public TMP_Text personalBonusDisplay;

    [Header("Base reward of one clone at tier 0")]
    [SerializeField] private double baseReward = 1;
    [SerializeField] private double baseRpReward = 1;
    [SerializeField] private double baseGpReward = 1;
    [SerializeField] private double baseCdReward = 1;

    // clonesScript needs at least this many points to work out the path's end direction.
    private const int MinPathPoints = 10;

    // The run being recorded: one entry per physics step in each list.
    private bool tracking;
    private GameObject trackedPlayer;
    private Movement trackedMovement;
    private SpriteRenderer trackedSprite;
    private float runTime;
    private readonly List<Vector2> runPath = new List<Vector2>();
    private readonly List<Sprite> runSprites = new List<Sprite>();
    private readonly List<Vector2> runScales = new List<Vector2>();

    // The best finished run, which the clones replay.
    private bool hasBestRun;
    private float bestTime;
    private Vector2[] bestPath;
    private Sprite[] bestSprites;
    private Vector2[] bestScales;

    private bool countedForVman;

    private void Awake()
    {
        FindParts();
    }

    private void Start()
    {
        if (hasBestRun)
        {
            ShowTime(bestTime);
        }
        fullUpdate();
    }

    private void FixedUpdate()
    {
        if (!tracking)
        {
            return;
        }
        // A respawn clears the course reset point, which abandons the run.
        if (trackedPlayer == null || trackedMovement.courseResetPoint == Vector2.zero)
        {
            StopTracking();
            return;
        }

        Transform body = trackedSprite != null ? trackedSprite.transform : trackedPlayer.transform;
        runPath.Add(clones.transform.InverseTransformPoint(body.position));
        if (trackedSprite != null)
        {
            runSprites.Add(trackedSprite.sprite);
            // The parent's x scale carries the facing, as PlayerSpriteCopier does.
            runScales.Add(new Vector2(trackedPlayer.transform.localScale.x * body.localScale.x, body.localScale.y));
        }
        else
        {
            runSprites.Add(null);
            runScales.Add(new Vector2(trackedPlayer.transform.localScale.x, 1));
        }
        runTime += Time.fixedDeltaTime;
        ShowTime(runTime);
    }

    private void Update()
    {
        if (compBoostTimeLeft > 0)
        {
            compBoostTimeLeft -= Time.unscaledDeltaTime;
            if (compBoostTimeLeft <= 0)
            {
                compBoostTimeLeft = 0;
                RecountNpCompBoost();
            }
        }
    }

    private void OnEnable()
    {
        if (compBoostTimeLeft > 0)
        {
            RecountNpCompBoost();
        }
    }

    private void OnDisable()
    {
        // A course in an unloaded zone stops counting down, so it stops doubling NP as well.
        if (compBoostTimeLeft > 0)
        {
            RecountNpCompBoost();
        }
    }

    /// <summary>
    /// Called every physics step while the player stands in the start gate, so the run's clock
    /// and path start from the step the player leaves it.
    /// </summary>
    public void startTracking(GameObject player)
    {
        if (!tracking || trackedPlayer != player)
        {
            // Starting here abandons a run on any other course.
            var display = Singleton<CurrencyDisplayController>.Instance;
            if (display != null)
            {
                if (display.currentCourse != null && display.currentCourse != this)
                {
                    display.currentCourse.StopTracking();
                }
                display.currentCourse = this;
            }
            trackedPlayer = player;
            trackedMovement = player.GetComponent<Movement>();
            Transform sprite = player.transform.Find("Sprite");
            trackedSprite = sprite != null ? sprite.GetComponent<SpriteRenderer>() : player.GetComponentInChildren<SpriteRenderer>();
            tracking = true;
            trackedMovement.startedCourse();
        }
        runPath.Clear();
        runSprites.Clear();
        runScales.Clear();
        runTime = 0;
        ShowTime(0);
    }

    /// <summary>
    /// The finish trigger is a trigger collider on this object.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!tracking || collision.gameObject != trackedPlayer || runPath.Count < MinPathPoints)
        {
            return;
        }
        FinishRun();
    }

    private void FinishRun()
    {
        Movement player = trackedMovement;
        float time = runTime;
        // The clones keep the first finished run, then any faster one.
        if (!hasBestRun || time < bestTime)
        {
            hasBestRun = true;
            bestTime = time;
            bestPath = runPath.ToArray();
            bestSprites = runSprites.ToArray();
            bestScales = runScales.ToArray();
            clones.updateClonePath(bestPath, bestSprites, bestScales, bestTime);
        }
        StopTracking();
        ShowTime(time);

        player.courseResetPoint = Vector2.zero;
        player.DoReverseCurrentAch(courseNumber);

        // A VMAN run scores one point per course finished in it.
        if (VmanScript.isCurrentlyVman && !countedForVman)
        {
            countedForVman = true;
            VmanScript.vmanScore += 1;
        }

        if (globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.compBoostUnlocked] > 0)
        {
            compBoostBonus = GlobalEffect(globalStats.globalUpgradeSet.compBoostStrength);
            compBoostTimeLeft = GlobalEffect(globalStats.globalUpgradeSet.compBoostTime);
            RecountNpCompBoost();
        }
        fullUpdate();
    }

    private void StopTracking()
    {
        bool wasTracking = tracking;
        tracking = false;
        trackedPlayer = null;
        runPath.Clear();
        runSprites.Clear();
        runScales.Clear();
        var display = Singleton<CurrencyDisplayController>.Instance;
        if (display != null && display.currentCourse == this)
        {
            display.currentCourse = null;
        }
        if (wasTracking)
        {
            // An abandoned run's clock goes back to the best time.
            ShowTime(hasBestRun ? bestTime : -1);
        }
    }

    /// <summary>
    /// Recomputes the rewards and refreshes both displays.
    /// </summary>
    public void fullUpdate()
    {
        RecalcRewards();
        ShowBonus();
        ShowReward();
    }

    public void UpdateReward()
    {
        RecalcRewards();
        ShowReward();
    }

    public void updateCloneMultBonus()
    {
        ShowBonus();
        ShowReward();
    }

    public void EnableBuyMax()
    {
        foreach (upgradeBox box in localUpgradesScript.GetComponentsInChildren<upgradeBox>(true))
        {
            if (!box.neverBuyMax)
            {
                box.buyMax = true;
            }
        }
    }

    /// <summary>
    /// The course's part of a prestige; its clones and upgrade levels were reset just before.
    /// The breaker's own changes are made by localUpgrades and upgradeBox.
    /// </summary>
    public void onPrestige(double newTier, bool isResettingCloneTime, double newRewardTier, bool isBreakerPrestige, bool useA1PrestigeMod)
    {
        tier = newTier;
        rewardTier = newRewardTier;
        if (useA1PrestigeMod)
        {
            rewardTier += RewardPrestigeMod;
        }
        // The clones have dropped their path, so the next finished run becomes the new one.
        if (isResettingCloneTime)
        {
            hasBestRun = false;
            bestTime = 0;
            bestPath = null;
            bestSprites = null;
            bestScales = null;
            if (!tracking)
            {
                ShowTime(-1);
            }
        }
        fullUpdate();
    }

    private void FindParts()
    {
        if (localUpgradesScript == null)
        {
            localUpgradesScript = GetComponentInChildren<localUpgrades>(true);
        }
        if (clones == null)
        {
            clones = GetComponentInChildren<clonesScript>(true);
        }
    }

    /// <summary>
    /// Base effect plus level times effect per level, as the upgrade boxes show it.
    /// </summary>
    private static double GlobalEffect(globalStats.globalUpgradeSet upgrade)
    {
        return globalStats.globalUpgradeBaseEffectDict[upgrade] + globalStats.globalUpgradeDict[upgrade] * globalStats.globalUpgradeEffectDict[upgrade];
    }

    /// <summary>
    /// 1 plus the percent effect of the given upgrades, added together.
    /// </summary>
    private static double PercentMult(params globalStats.globalUpgradeSet[] upgrades)
    {
        double percent = 0;
        foreach (var upgrade in upgrades)
        {
            percent += globalStats.globalUpgradeDict[upgrade] * globalStats.globalUpgradeEffectDict[upgrade];
        }
        return 1 + percent / 100;
    }

    private double LocalMult(localUpgrades.localUpgradeSet upgrade, double divisor = 1)
    {
        return 1 + localUpgradesScript.localUpgradeDict[upgrade] * localUpgradesScript.localUpgradeEffectDict[upgrade] / divisor;
    }

    private void RecalcRewards()
    {
        // "{0}x base reward" counts the base as one level, and the reward tier is a power of ten.
        double watts = baseReward * Math.Pow(10, rewardTier) * LocalMult(localUpgrades.localUpgradeSet.cashPerLoop);
        watts *= PercentMult(globalStats.globalUpgradeSet.cashPerLoop);
        // "Increased" upgrades add together, "more" ones multiply, as for NP in globalStats.
        watts *= PercentMult(globalStats.globalUpgradeSet.increasedWatts, globalStats.globalUpgradeSet.tripleThreatIncrease);
        watts *= PercentMult(globalStats.globalUpgradeSet.moreWatts);
        watts *= LocalMult(localUpgrades.localUpgradeSet.moreWatts, 100);
        reward = Math.Pow(watts, GlobalEffect(globalStats.globalUpgradeSet.wattPower));

        rpReward = baseRpReward * LocalMult(localUpgrades.localUpgradeSet.baseRP)
            * PercentMult(globalStats.globalUpgradeSet.increasedRP) * PercentMult(globalStats.globalUpgradeSet.moreRP);
        gpReward = baseGpReward * LocalMult(localUpgrades.localUpgradeSet.GreenCloneRewardBase)
            * PercentMult(globalStats.globalUpgradeSet.increasedGreenPower, globalStats.globalUpgradeSet.tripleThreatIncrease)
            * PercentMult(globalStats.globalUpgradeSet.moreGP);
        CdReward = baseCdReward * PercentMult(globalStats.globalUpgradeSet.IncreasedCloneDust);
    }

    /// <summary>
    /// The clone reward multiplier, the same term clonesScript pays with.
    /// </summary>
    private double CloneMultBonus()
    {
        return 0.1 + globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.cloneMult] * 0.2 + localUpgradesScript.localUpgradeDict[localUpgrades.localUpgradeSet.cloneMult] * 0.1;
    }

    private void ShowBonus()
    {
        if (personalBonusDisplay != null)
        {
            personalBonusDisplay.text = CashDisplay.FormatTextNoMarker(CloneMultBonus(), "0.0", "0.00") + "x";
        }
    }

    /// <summary>
    /// Shows the course's Cash per second once it has clones and a path, else what one clone pays.
    /// Only the text is set; the colour belongs to the breaker.
    /// </summary>
    private void ShowReward()
    {
        if (rewardDisplay == null)
        {
            return;
        }
        if (hasBestRun && clones.cloneCount > 0)
        {
            rewardDisplay.text = FormatCash(reward * CloneMultBonus() * clones.cloneCount / bestTime) + "/s";
        }
        else
        {
            rewardDisplay.text = FormatCash(reward);
        }
    }

    private static string FormatCash(double amount)
    {
        if (CashDisplay.currencyLocalisations == null)
        {
            return CashDisplay.FormatTextNoMarker(amount);
        }
        return CashDisplay.updateCashDisplay(amount, globalStats.Currencies.Cash).Item1;
    }

    /// <summary>
    /// A negative time clears the display.
    /// </summary>
    private void ShowTime(float time)
    {
        if (currentTimeDisplay != null)
        {
            currentTimeDisplay.text = time < 0 ? "" : time.ToString("0.00") + "s";
        }
    }

    /// <summary>
    /// NP gain doubles for each course whose boost is running.
    /// </summary>
    private static void RecountNpCompBoost()
    {
        int active = 0;
        foreach (courseScript course in FindObjectsByType<courseScript>(FindObjectsSortMode.None))
        {
            if (course.isActiveAndEnabled && course.compBoostTimeLeft > 0)
            {
                active++;
            }
        }
        if (Singleton<globalStats>.Instance != null)
        {
            Singleton<globalStats>.Instance.EffectOfNpCompBoost = Math.Pow(2, active);
        }
    }

    /// <summary>
    /// The boxes under localUpgrades, in hierarchy order; the save's box lists follow this order.
    /// </summary>
    private upgradeBox[] Boxes()
    {
        return localUpgradesScript.GetComponentsInChildren<upgradeBox>(true);
    }

    public override void save(string folder)
    {
        var saveData = new SaveObject
        {
            _tier = tier,
            _rewardTier = rewardTier,
            _exemptFromAtomPrestige = exemptFromAtomPrestige,
            _upgradeNames = new List<string>(),
            _upgradeLevels = new List<double>(),
            _boxTimesUsed = new List<int>(),
            _boxBaseCosts = new List<double>(),
            _boxCosts = new List<double>(),
            _boxShown = new List<bool>(),
            _boxBaseCapMults = new List<double>(),
            _boxBuyMax = new List<bool>(),
            _boxUpgrades = new List<localUpgrades.localUpgradeSet>(),
            _cloneCount = clones.cloneCount,
            _hasBestRun = hasBestRun,
            _bestTime = bestTime,
            _path = new List<Vector2>(),
            _scales = new List<Vector2>(),
            _spriteIndices = new List<int>(),
        };
        // Levels are stored by name, so new enum members do not shift them.
        foreach (var level in localUpgradesScript.localUpgradeDict)
        {
            saveData._upgradeNames.Add(level.Key.ToString());
            saveData._upgradeLevels.Add(level.Value);
        }
        foreach (upgradeBox box in Boxes())
        {
            saveData._boxTimesUsed.Add(box.TimesUsed);
            saveData._boxBaseCosts.Add(box.baseUpgradeCost);
            saveData._boxCosts.Add(box.upgradeCost);
            // The breaker, the overgrowth state and prestige show and hide boxes.
            saveData._boxShown.Add(box.gameObject.activeSelf);
            saveData._boxBaseCapMults.Add(box.baseCapMult);
            saveData._boxBuyMax.Add(box.buyMax);
            // A breaker prestige turns the movement box into the emergency lights box.
            saveData._boxUpgrades.Add(box.upgrade);
        }
        if (hasBestRun)
        {
            saveData._path.AddRange(bestPath);
            saveData._scales.AddRange(bestScales);
            // Sprites are stored as their index in the player's sprite list; -1 is none.
            playerSpriteLookup lookup = SpriteLookup();
            foreach (Sprite sprite in bestSprites)
            {
                int index = -1;
                if (lookup != null && sprite != null && !lookup.lookup.TryGetValue(sprite, out index))
                {
                    index = -1;
                }
                saveData._spriteIndices.Add(index);
            }
        }

        // Temp file first; the old backup goes, the current file becomes the backup, then the temp
        // file is renamed into place.
        string path = Application.persistentDataPath + folder;
        File.WriteAllText(path + "/courseDataTemp" + courseNumber + ".txt", JsonUtility.ToJson(saveData));
        File.Delete(path + "backup/courseData" + courseNumber + ".txt");
        if (File.Exists(path + "/courseData" + courseNumber + ".txt"))
        {
            File.Move(path + "/courseData" + courseNumber + ".txt", path + "backup/courseData" + courseNumber + ".txt");
        }
        File.Move(path + "/courseDataTemp" + courseNumber + ".txt", path + "/courseData" + courseNumber + ".txt");
    }

    /// <summary>
    /// Runs from Saveloader's Awake, before the boxes' and clones' Start, so their counts, prices
    /// and the tier are in place when they set themselves up; the levels (localUpgrades has built
    /// its table in its earlier Awake), the clone path and the rewards are in place for any later
    /// Awake that pays clones (VmanScript). A missing file throws to the caller.
    /// </summary>
    public override void load(string folder)
    {
        SaveObject saveData = JsonUtility.FromJson<SaveObject>(File.ReadAllText(Application.persistentDataPath + folder + "/courseData" + courseNumber + ".txt"));
        FindParts();

        tier = saveData._tier;
        rewardTier = saveData._rewardTier;
        exemptFromAtomPrestige = saveData._exemptFromAtomPrestige;

        upgradeBox[] boxes = Boxes();
        for (int i = 0; i < boxes.Length && i < saveData._boxTimesUsed.Count; i++)
        {
            boxes[i].TimesUsed = saveData._boxTimesUsed[i];
            // A box saved before its first Start has no base yet; Start would take its price.
            boxes[i].baseUpgradeCost = saveData._boxBaseCosts[i] > 0 ? saveData._boxBaseCosts[i] : boxes[i].upgradeCost;
            boxes[i].baseCapMult = saveData._boxBaseCapMults[i];
            boxes[i].buyMax = saveData._boxBuyMax[i];
            boxes[i].upgrade = saveData._boxUpgrades[i];
            if (boxes[i].upgrade == localUpgrades.localUpgradeSet.activateNextBreakerLights)
            {
                // The breaker prices the lights box apart from its base (localUpgrades.OnPrestige),
                // so the base is set to give back the saved price.
                boxes[i].CalcBoxCost();
                boxes[i].baseUpgradeCost *= saveData._boxCosts[i] / boxes[i].upgradeCost;
            }
            // The box then rebuilds its cap and price from these in Start.
            boxes[i].init = false;
            boxes[i].visible = saveData._boxShown[i];
            boxes[i].gameObject.SetActive(saveData._boxShown[i]);
        }
        clones.cloneCount = saveData._cloneCount;

        hasBestRun = saveData._hasBestRun && saveData._path != null && saveData._path.Count >= MinPathPoints;
        if (hasBestRun)
        {
            bestTime = saveData._bestTime;
            bestPath = saveData._path.ToArray();
            bestScales = new Vector2[bestPath.Length];
            bestSprites = new Sprite[bestPath.Length];
            playerSpriteLookup lookup = SpriteLookup();
            for (int i = 0; i < bestPath.Length; i++)
            {
                bestScales[i] = saveData._scales != null && i < saveData._scales.Count ? saveData._scales[i] : Vector2.one;
                int index = saveData._spriteIndices != null && i < saveData._spriteIndices.Count ? saveData._spriteIndices[i] : -1;
                if (lookup != null && index >= 0 && index < lookup.playerSprites.Length)
                {
                    bestSprites[i] = lookup.playerSprites[index];
                }
            }
        }

        for (int i = 0; i < saveData._upgradeNames.Count && i < saveData._upgradeLevels.Count; i++)
        {
            if (Enum.TryParse(saveData._upgradeNames[i], out localUpgrades.localUpgradeSet upgrade))
            {
                localUpgradesScript.localUpgradeDict[upgrade] = saveData._upgradeLevels[i];
            }
        }
        if (hasBestRun)
        {
            clones.updateClonePath(bestPath, bestSprites, bestScales, bestTime);
        }
        RecalcRewards();
        localUpgradesScript.init = false;
        init = false;
    }

    private playerSpriteLookup SpriteLookup()
    {
        if (spriteLookup == null)
        {
            spriteLookup = FindAnyObjectByType<playerSpriteLookup>();
        }
        return spriteLookup;
    }

    /// <summary>
    /// JsonUtility writes the public fields, so these names are the save format. The box lists
    /// are parallel, one entry per box under localUpgrades in hierarchy order; the path lists are
    /// parallel, one entry per physics step of the best run.
    /// </summary>
    private struct SaveObject
    {
        public double _tier;
        public double _rewardTier;
        public bool _exemptFromAtomPrestige;
        public List<string> _upgradeNames;
        public List<double> _upgradeLevels;
        public List<int> _boxTimesUsed;
        public List<double> _boxBaseCosts;
        public List<double> _boxCosts;
        public List<bool> _boxShown;
        public List<double> _boxBaseCapMults;
        public List<bool> _boxBuyMax;
        public List<localUpgrades.localUpgradeSet> _boxUpgrades;
        public int _cloneCount;
        public bool _hasBestRun;
        public float _bestTime;
        public List<Vector2> _path;
        public List<Vector2> _scales;
        public List<int> _spriteIndices;
    }
}
