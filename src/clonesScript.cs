/*
 * Moves pooled clone sprites along a course path and pays currencies when each one finishes or is
 * cleared. Update spawns on a timer, advances each clone's fractional path pointer and hands
 * finished clones to DestroyClone, which pays out, emits kill particles and returns the object to
 * the stack. When the course is off screen, SpawnClone pays directly once per timer instead of
 * launching an object. Per-clone data lives in parallel lists that share one index, so every add
 * and remove must touch them together. updateClonePath must supply the path before anything
 * spawns, since Update waits for pathLength above 0.1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class clonesScript : MonoBehaviour
{
    /// <summary>
    /// When false, active clones are hidden and not moved, and SpawnClone pays rewards directly
    /// instead of launching a clone.
    /// </summary>
    public bool onScreen;
    /// <summary>
    /// Set once a Push throws; from then on spawnNewCloneVisual only raises cloneCount without
    /// adding instances.
    /// </summary>
    private bool cloneArrayFull = false;

    [SerializeField] private Color greenCloneColor;
    [SerializeField] private Color redCloneColor;
    [SerializeField] private Color blueCloneColor;
    /// <summary>
    /// Target number of clones: the divisor that spreads path time into the spawn interval, and the
    /// cap on active clones.
    /// </summary>
    public int cloneCount;

    [SerializeField] private GameObject clone;
    [SerializeField] private courseScript course;
    [SerializeField] private localUpgrades upgrades;
    [SerializeField] private ParticleSystem cloneKillPs;
    [SerializeField] private Rigidbody2D cloneKillPsRb;
    /// <summary>
    /// Indexed by fastness minus one, so it needs one entry for each possible fastness level above
    /// zero.
    /// </summary>
    [SerializeField] private Color[] cloneFastnessFxColors;

    /// <summary>
    /// Wait set at the previous off-screen payout, used to scale the next one; reset to 1 whenever
    /// an on-screen clone spawns.
    /// </summary>
    private float nextOffscreenCloneDivisor = 1;

    /// <summary>
    /// Fractional index into clonePath for each active clone: 3.4 means 40% of the way from point 3
    /// to point 4.
    /// </summary>
    private readonly List<float> clonePathPointers = new();
    /// <summary>
    /// This list and the per-clone lists below share one index per clone; removing index i from one
    /// list without the others would misalign every later clone.
    /// </summary>
    private readonly List<GameObject> activeClones = new();
    private readonly Stack<GameObject> inactiveClones = new();
    private readonly List<SpriteRenderer> activeSpriteRenderers = new();

    /// <summary>
    /// Rolled levels per clone: each fastness level adds 0.35 to speed, and each bigness level
    /// multiplies speed by 0.75.
    /// </summary>
    private readonly List<int> cloneFastness = new();
    private readonly List<int> cloneBigness = new();
    private readonly List<bool> cloneIsRed = new();
    private readonly List<bool> cloneIsGreen = new();
    private readonly List<bool> cloneIsBlue = new();

    /// <summary>
    /// Path time divided by cloneCount: the base wait between spawns.
    /// </summary>
    private float BaseCloneInterval;

    private float timeSinceLastClone;
    /// <summary>
    /// Wait before the next spawn. On screen it follows the last clone's rolls; off screen it is
    /// fixed at 1 after each payout.
    /// </summary>
    private float nextCloneDue;
    public Vector2[] clonePath;
    public Sprite[] cloneSprites;
    public Vector2[] cloneScales;

    public float pathLength;
    /// <summary>
    /// Approximate per-second velocity at the end of the path, used to throw the kill particles
    /// onward.
    /// </summary>
    public Vector2 cloneEndVelocity;

    //For Fast Clones
    private const double fastCloneLocalUpgradeEffectiveness = 5;
    private const double fastCloneGlobalUpgradeEffectiveness = 8;
    private const float baseFastCloneMod = 0.35f;

    //For Big Clones
    private const double bigCloneLocalUpgradeEffectiveness = 5;
    private const double bigCloneGlobalUpgradeEffectiveness = 8;
    /// <summary>
    /// Below one, so each bigness level slows a clone: bigness 2 gives 0.5625 of base speed.
    /// </summary>
    private const float bigCloneSpeedMult = 0.75f;

    private ParticleSystem.MainModule cloneKillPsMain;

    private MaterialPropertyBlock propertyBlock;

    /// <summary>
    /// Colour roll accumulators, index 0 red and index 1 green; a colour fires when its counter
    /// passes 100.
    /// </summary>
    private double[] ColourCloneCounter = { 50, 50, 50 };

    private void Start()
    {
        // The module is a struct that forwards to the particle system, so writes through this
        // cached copy still change the live system.
        cloneKillPsMain = cloneKillPs.main;
        propertyBlock = new MaterialPropertyBlock();
        nextCloneDue = BaseCloneInterval;
        if (cloneCount > 0)
        {
            // Prefills the pool with one inactive instance per clone, so spawning only reuses
            // objects.
            for (int i = 0; i < cloneCount; i++)
            {
                var newClone = Instantiate(clone, transform);
                try
                {
                    inactiveClones.Push(newClone);
                }
                catch
                {
                    Debug.Log("Clone array full!");
                    cloneArrayFull = true;
                }
                newClone.SetActive(false);
            }
        }
        // A large value makes the first spawn happen on the first Update once a path exists.
        timeSinceLastClone = 10000;
        // If cloneCount is zero, the division yields infinity or NaN, so the timer check in Update
        // never passes.
        updateCloneInterval();
    }

    private void Update()
    {
        timeSinceLastClone += Time.deltaTime;

        // At most one spawn per frame, even if several intervals have passed.
        if (timeSinceLastClone >= nextCloneDue && pathLength > 0.1)
        {
            SpawnClone();
        }
        // Off screen, clones stay in their lists with pointers frozen until the course is shown
        // again.
        if (onScreen)
        {
            List<int> clonesDueDestruction = new();
            for (int i = 0; i < activeClones.Count; i++)
            {
                int fullPos = Mathf.FloorToInt(clonePathPointers[i]);
                float decimalPos = clonePathPointers[i] - fullPos;
                // A pointer past the last point marks the clone finished; it is collected rather
                // than removed so this loop's indices stay valid.
                if (fullPos >= clonePath.Length)
                {
                    clonesDueDestruction.Add(i);
                }
                else
                {
                    // On an exact point, or on the last point, there is no next point to blend
                    // toward, so the point is used as is.
                    if (decimalPos != 0 && fullPos + 1 < clonePath.Length)
                    {
                        activeClones[i].transform.localPosition = Vector2.Lerp(clonePath[fullPos], clonePath[fullPos + 1], decimalPos);
                    }
                    else
                    {
                        activeClones[i].transform.localPosition = clonePath[fullPos];
                    }
                    // Sprite and scale come from the floor index, so they change in steps while
                    // the position moves smoothly.
                    activeSpriteRenderers[i].sprite = cloneSprites[fullPos];
                    var scale = cloneScales[fullPos];
                    // Each bigness level adds a third: bigness 2 scales by 1.666.
                    scale *= Vector2.one + new Vector2(cloneBigness[i] * 0.333f, cloneBigness[i] * 0.333f);
                    activeClones[i].transform.localScale = scale;
                    if (cloneBigness[i] > 0)
                    {
                        // Applied in world space after the local position is set, lifting big
                        // clones: bigness 2 shifts by (-10, 24). The position is reset from the
                        // path every frame, so the offset does not build up.
                        activeClones[i].transform.position += new Vector3(cloneBigness[i] * -5, cloneBigness[i] * 12, 0);
                    }
                    // Advances 50 path points per second times the speed factor: fastness 1 with
                    // bigness 0 gives 67.5 points per second.
                    clonePathPointers[i] += determinePathIncrement(i) * (50 * Time.deltaTime);
                }
            }
            // Indices were gathered in ascending order, so removing from the back keeps the
            // earlier ones pointing at the right clones.
            for (int i = clonesDueDestruction.Count - 1; i >= 0; i--)
            {
                DestroyClone(clonesDueDestruction[i]);
            }
        }
    }

    /// <summary>
    /// mult scales only the off-screen payouts.
    /// </summary>
    public void SpawnClone(double mult = 1)
    {
        // Chance in percent: local level 2 and global level 1 give 2 * 5 + 1 * 8 = 18.
        double fastCloneAccountingForUpgrades = upgrades.localUpgradeDict[localUpgrades.localUpgradeSet.fastCloneChance] * fastCloneLocalUpgradeEffectiveness +
                                            globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.fastCloneChance] * fastCloneGlobalUpgradeEffectiveness;
        int fastnessCount = 0;
        // Each pass rolls 0..100 and adds a level while the roll beats both the chance divided by
        // the pass number and a cap of 50 plus 5 per max-fastness level. The result is at most 1
        // plus that max level. With chance 18, the first level needs a roll under 18 and the
        // second a roll under 9.
        for (; fastnessCount < 1 + globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.maxCloneFastness]; fastnessCount++)
        {
            int randSpawn = Random.Range(0, 101);
            if (randSpawn < fastCloneAccountingForUpgrades * (1f / (1 + fastnessCount)) && randSpawn < (50 + globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.maxCloneFastness] * 5))
            {
                continue;
            }
            break;
        }

        // Same rolling scheme as fastness, using the big-clone chance and the max-bigness level.
        double bigCloneAccountingForUpgrades = upgrades.localUpgradeDict[localUpgrades.localUpgradeSet.bigCloneChance] * bigCloneLocalUpgradeEffectiveness +
                                              globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.bigCloneChance] * bigCloneGlobalUpgradeEffectiveness;
        int bignessCount = 0;
        for (; bignessCount < 1 + globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.maxCloneBigness]; bignessCount++)
        {
            int randSpawn = Random.Range(0, 101);

            if (randSpawn < bigCloneAccountingForUpgrades * (1f / (1 + bignessCount)) && randSpawn < (50 + globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.maxCloneBigness] * 5))
            {
                continue;
            }
            break;
        }


        // The next wait follows this roll even if no clone ends up spawning: base 2 with fastness
        // 1 gives 2 / 1.35 ≈ 1.48, and bigness 1 then divides by 0.75 for about 1.98.
        nextCloneDue = BaseCloneInterval / (1 + fastnessCount * baseFastCloneMod);
        nextCloneDue /= Mathf.Pow(bigCloneSpeedMult, bignessCount);
        if (onScreen)
        {
            // With no pooled instance, or with the cap reached, nothing spawns and
            // timeSinceLastClone keeps growing. Update therefore retries next frame with fresh
            // rolls.
            if (inactiveClones.Count > 0 && activeClones.Count < cloneCount)
            {
                nextOffscreenCloneDivisor = 1;
                var newClone = inactiveClones.Pop();
                activeSpriteRenderers.Add(newClone.GetComponent<SpriteRenderer>());
                activeClones.Add(newClone);
                // The new clone starts at path point 0, and its entries are appended so they all
                // share the new last index.
                clonePathPointers.Add(0);
                newClone.SetActive(true);
                timeSinceLastClone = 0;
                cloneFastness.Add(fastnessCount);
                cloneBigness.Add(bignessCount);
                // Must follow the sprite renderer Add, because it tints the last entry of
                // activeSpriteRenderers.
                AssignCloneColour();
                var particles = newClone.GetComponent<ParticleSystem>();
                var particlesMain = particles.main;
                var emission = particles.emission;
                // Trail particles are shown only for fast clones: fastness 2 with bigness 1 emits
                // 30 - 14 = 16 per second, and the rate never drops below 10.
                if (fastnessCount != 0)
                {
                    particlesMain.startColor = cloneFastnessFxColors[fastnessCount - 1];
                    emission.enabled = true;
                    emission.rateOverTime = Mathf.Max(fastnessCount * 15 - bignessCount * 14, 10);
                }
                else
                {
                    emission.enabled = false;
                }
            }
        }
        else if (cloneCount > 0)
        {
            double compMult = 1;
            if (course.compBoostTimeLeft > 0)
            {
                compMult = course.compBoostBonus;
            }

            // Off screen a payout falls due about once a second (nextCloneDue is set to 1 below).
            // Dividing by the wait set at the previous spawn pays for the clones that wait lets
            // finish in that second.
            var offlineReward = course.reward * (1 + bignessCount * 2) * (0.1 + globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.cloneMult] * 0.2 + upgrades.localUpgradeDict[localUpgrades.localUpgradeSet.cloneMult] * 0.1)
                * compMult * mult / nextOffscreenCloneDivisor;
            // Payouts are rounded up, so any positive reward adds at least one unit.
            globalStats.currencyLookup[globalStats.Currencies.Cash] += Unity.Mathematics.math.ceil(offlineReward);

            var colourFlags = checkIfColourClone();
            if (colourFlags[0])
            {
                var offlineRpReward = course.rpReward * (1 + bignessCount * 2) * compMult * mult /
                                      nextOffscreenCloneDivisor;
                globalStats.currencyLookup[globalStats.Currencies.RedPower] += Unity.Mathematics.math.ceil(offlineRpReward);
                // Red power is clamped to the cap after each addition.
                if (globalStats.currencyLookup[globalStats.Currencies.RedPower] > Singleton<globalStats>.Instance.rpCap)
                {
                    globalStats.currencyLookup[globalStats.Currencies.RedPower] = Singleton<globalStats>.Instance.rpCap;
                }
            }
            if (colourFlags[1])
            {
                var offlineGpReward = course.gpReward * (1 + bignessCount * 2) * Singleton<globalStats>.Instance.CloneDustGpCdMult * compMult * mult /
                                      nextOffscreenCloneDivisor;
                globalStats.currencyLookup[globalStats.Currencies.GreenPower] += Unity.Mathematics.math.ceil(offlineGpReward);
            }
            if (colourFlags[2])
            {
                var offlineBpReward = (1 + bignessCount * 2) * compMult * mult /
                                      nextOffscreenCloneDivisor;
                globalStats.currencyLookup[globalStats.Currencies.RedPower] += Unity.Mathematics.math.ceil(offlineBpReward);
            }

            // Clone dust is paid only once the local enable upgrade is bought, and its multiplier
            // is recalculated after each payment.
            if (upgrades.localUpgradeDict[localUpgrades.localUpgradeSet.enableCloneDustGeneration] >= 1)
            {
                var offlineDcReward = course.CdReward * (1 + bignessCount * 2) * compMult * Singleton<globalStats>.Instance.CloneDustGpCdMult * mult /
                                      nextOffscreenCloneDivisor;
                globalStats.currencyLookup[globalStats.Currencies.CloneDust] += Unity.Mathematics.math.ceil(offlineDcReward);
                Singleton<globalStats>.Instance.RecalcCloneDustMult();
            }

            timeSinceLastClone = 0;
            nextOffscreenCloneDivisor = nextCloneDue;
            nextCloneDue = 1;
        }
    }

    /// <summary>
    /// Pays out the clone at index i, shows its kill burst and returns it to the pool. Any
    /// exception is caught and logged; an out-of-range i throws on the first line, before anything
    /// changes.
    /// </summary>
    private void DestroyClone(int i)
    {
        try
        {
            cloneKillPs.transform.position = activeClones[i].transform.position;
            // Particles continue at the end velocity, scaled by this clone's speed factor.
            cloneKillPsRb.linearVelocity = cloneEndVelocity * 1.1f * determinePathIncrement(i);
            if (cloneScales[^1].x > 0)
            {
                // Burst size grows a third per bigness level: bigness 1 gives 1.33 * 30 ≈ 40.
                cloneKillPsMain.startSizeMultiplier = (1 + cloneBigness[i] * 0.33f) * 30;
            }
            else
            {
                // A negative end scale means the sprite faces left there, so the emitter's x scale
                // is made negative as well.
                cloneKillPsMain.startSizeMultiplier = (1 + cloneBigness[i] * 0.33f) * 30;
                var killPsTransform = cloneKillPs.transform;
                // A negative end scale means the sprite faces left there, so the emitter's x scale
                // is made negative as well.
                killPsTransform.localScale = new Vector3(-Mathf.Abs(killPsTransform.localScale.x), killPsTransform.localScale.y, killPsTransform.localScale.z);
            }

            DetermineKillParticleColour(i);
            // Hidden clones still pay out but show no burst.
            if (activeClones[i].activeInHierarchy)
            {
                cloneKillPs.Emit(100);
            }

            double compMult = 1;
            var compMultUsed = false;
            if (course.compBoostTimeLeft > 0)
            {
                compMult = course.compBoostBonus;
                compMultUsed = true;
            }
            // Same formula as the off-screen payout, without the divisor: reward 10, bigness 1,
            // global cloneMult 2 and local cloneMult 1 give 10 * 3 * (0.1 + 0.4 + 0.1) = 18.
            var reward = course.reward * (1 + cloneBigness[i] * 2) * (0.1 + globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.cloneMult] * 0.2 + upgrades.localUpgradeDict[localUpgrades.localUpgradeSet.cloneMult] * 0.1)
                * compMult;
            globalStats.currencyLookup[globalStats.Currencies.Cash] += Unity.Mathematics.math.ceil(reward);

            if (FloatingNumberScript.Instance != null && reward > 0)
            {
                // Floating text size grows by 0.4 per bigness level.
                FloatingNumberScript.Instance.spawnNewFloatingNumber(CashDisplay.updateCashDisplay(Unity.Mathematics.math.ceil(reward), globalStats.Currencies.Cash, "0e0"), 1 + cloneBigness[i] * 0.4f, activeClones[i].transform.position, compMultUsed);
            }

            if (cloneIsRed[i])
            {
                var rpReward = course.rpReward * (1 + cloneBigness[i] * 2) * compMult;
                globalStats.currencyLookup[globalStats.Currencies.RedPower] += Unity.Mathematics.math.ceil(rpReward);

                if (globalStats.currencyLookup[globalStats.Currencies.RedPower] > Singleton<globalStats>.Instance.rpCap)
                {
                    globalStats.currencyLookup[globalStats.Currencies.RedPower] = Singleton<globalStats>.Instance.rpCap;
                }

                if (FloatingNumberScript.Instance != null) FloatingNumberScript.Instance.spawnNewFloatingNumber(CashDisplay.updateCashDisplay(Unity.Mathematics.math.ceil(rpReward), globalStats.Currencies.RedPower, "0e0"), 1 + cloneBigness[i] * 0.4f, activeClones[i].transform.position, compMultUsed);
            }

            if (cloneIsGreen[i])
            {
                var gpReward = course.gpReward * (1 + cloneBigness[i] * 2) * Singleton<globalStats>.Instance.CloneDustGpCdMult * compMult;
                globalStats.currencyLookup[globalStats.Currencies.GreenPower] += Unity.Mathematics.math.ceil(gpReward);

                if (FloatingNumberScript.Instance != null) FloatingNumberScript.Instance.spawnNewFloatingNumber(CashDisplay.updateCashDisplay(Unity.Mathematics.math.ceil(gpReward), globalStats.Currencies.GreenPower, "0e0"), 1 + cloneBigness[i] * 0.4f, activeClones[i].transform.position, compMultUsed);
            }

            if (cloneIsBlue[i])
            {
                var bpReward = (1 + cloneBigness[i] * 2) * Singleton<globalStats>.Instance.CloneDustGpCdMult * compMult;
                globalStats.currencyLookup[globalStats.Currencies.GreenPower] += Unity.Mathematics.math.ceil(bpReward);

                if (FloatingNumberScript.Instance != null) FloatingNumberScript.Instance.spawnNewFloatingNumber(CashDisplay.updateCashDisplay(Unity.Mathematics.math.ceil(bpReward), globalStats.Currencies.GreenPower, "0e0"), 1 + cloneBigness[i] * 0.4f, activeClones[i].transform.position, compMultUsed);
            }

            if (upgrades.localUpgradeDict[localUpgrades.localUpgradeSet.enableCloneDustGeneration] >= 1)
            {
                var dcReward = course.CdReward * (1 + cloneBigness[i] * 2) * compMult * Singleton<globalStats>.Instance.CloneDustGpCdMult;
                globalStats.currencyLookup[globalStats.Currencies.CloneDust] += Unity.Mathematics.math.ceil(dcReward);

                if (FloatingNumberScript.Instance != null) FloatingNumberScript.Instance.spawnNewFloatingNumber(CashDisplay.updateCashDisplay(Unity.Mathematics.math.ceil(dcReward), globalStats.Currencies.CloneDust, "0e0"), 1 + cloneBigness[i] * 0.4f, activeClones[i].transform.position, compMultUsed);

                Singleton<globalStats>.Instance.RecalcCloneDustMult();
            }

            // Pushed to the pool before RemoveAt, since after removal index i refers to the next
            // clone. Every per-clone list then drops index i together.
            inactiveClones.Push(activeClones[i]);
            activeClones[i].SetActive(false);
            activeClones.RemoveAt(i);
            activeSpriteRenderers.RemoveAt(i);
            clonePathPointers.RemoveAt(i);
            cloneFastness.RemoveAt(i);
            cloneBigness.RemoveAt(i);
            cloneIsGreen.RemoveAt(i);
            cloneIsRed.RemoveAt(i);
            cloneIsBlue.RemoveAt(i);
        }
        catch
        {
            Debug.Log("Tried to delete an invalid clone!");
        }
    }

    /// <summary>
    /// Rolls colour flags for one clone. The green counter gains the green chance on each call and
    /// fires above 100, then drops by 100 plus a jitter of -15..14. The red counter grows only when
    /// green fires outside area 2, so red clones come with or after green ones. Example: counter 50
    /// with chance 30 fires on the second call, leaving about 10.
    /// </summary>
    private bool[] checkIfColourClone()
    {
        ColourCloneCounter[1] += globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.greenCloneClance];
        var cloneTypeList = new bool[3];
        if (ColourCloneCounter[1] > 100)
        {
            ColourCloneCounter[1] -= 100;

            ColourCloneCounter[1] += Random.Range(-15, 15);
            cloneTypeList[1] = true;

            if (course.area != 2)
            {
                ColourCloneCounter[0] += globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.redCloneChance];
            }
        }
        if (ColourCloneCounter[0] > 100)
        {
            ColourCloneCounter[0] -= 100;
            ColourCloneCounter[0] += Random.Range(-15, 15);
            cloneTypeList[0] = true;
        }
        cloneTypeList[2] = false;
        return cloneTypeList;
    }

    private float determinePathIncrement(int i)
    {
        // Speed factor: fastness 2 with bigness 1 gives (1 + 0.7) * 0.75 = 1.275.
        return (1 + cloneFastness[i] * baseFastCloneMod) * Mathf.Pow(bigCloneSpeedMult, cloneBigness[i]);
    }

    /// <summary>
    /// Installs a new path and clears every active clone, paying out each one, so no clone keeps a
    /// pointer into the old arrays. newSprites and newScales must be at least as long as newPath,
    /// and newPath needs at least ten points.
    /// </summary>
    public void updateClonePath(Vector2[] newPath, Sprite[] newSprites, Vector2[] newScales, float newPathTime)
    {
        pathLength = newPathTime;
        // nextCloneDue is left unchanged; it picks up the new base at the next spawn or
        // updateCloneInterval call.
        BaseCloneInterval = pathLength / cloneCount;
        clonePath = newPath;
        cloneSprites = newSprites;
        cloneScales = newScales;

        cloneKillPs.Clear();

        var velocityModule = cloneKillPs.inheritVelocity;
        velocityModule.enabled = false;

        // Kill bursts from this mass clear fly three times faster and do not inherit velocity;
        // both settings are restored after the loop.
        var startSpeed = cloneKillPs.startSpeed;
        cloneKillPs.startSpeed *= 3;
        for (int i = activeClones.Count - 1; i >= 0; i--)
        {
            DestroyClone(i);
        }
        cloneKillPs.startSpeed = startSpeed;
        velocityModule.enabled = true;

        // Time per path point.
        float baseInterval = pathLength / clonePath.Length;
        // The last ten points span nine steps, so times 0.1 gives roughly one step, and dividing
        // by the time per point turns it into a velocity.
        cloneEndVelocity = (clonePath[^1] - clonePath[^10]) * 0.1f / baseInterval;
    }

    /// <summary>
    /// Averages the colours of the clone's flags; red and green together give their mean. The alpha
    /// of 0.66 is then scaled with the rest by 1.5, ending at 0.99, and an uncoloured clone gets
    /// grey at 1.05.
    /// </summary>
    private void DetermineKillParticleColour(int i)
    {
        var particleColour = Color.black;
        int colourCount = 0;
        if (cloneIsRed[i])
        {
            particleColour += redCloneColor;
            colourCount++;
        }
        if (cloneIsGreen[i])
        {
            particleColour += greenCloneColor;
            colourCount++;
        }
        if (cloneIsBlue[i])
        {
            particleColour += blueCloneColor;
            colourCount++;
        }

        if (colourCount > 0)
        {
            particleColour /= colourCount;
            particleColour = new Color(particleColour.r, particleColour.g, particleColour.b, 0.66f);
        }
        else
        {
            particleColour = new Color(0.7f, 0.7f, 0.7f, .66f);
        }
        particleColour *= 1.5f;

        cloneKillPsMain.startColor = particleColour;
    }

    /// <summary>
    /// Appends one flag to each colour list and tints the newest renderer. Later checks overwrite
    /// the tint, so a clone that is both green and red is tinted red.
    /// </summary>
    private void AssignCloneColour()
    {
        var cloneTypeList = checkIfColourClone();
        var colour = Color.black;
        if (cloneTypeList[1])
        {
            cloneIsGreen.Add(true);
            colour = greenCloneColor;
        }
        else
        {
            cloneIsGreen.Add(false);
        }

        if (cloneTypeList[0])
        {
            cloneIsRed.Add(true);
            colour = redCloneColor;
        }
        else
        {
            cloneIsRed.Add(false);
        }

        if (cloneTypeList[2])
        {
            cloneIsBlue.Add(true);
            colour = blueCloneColor;
        }
        else
        {
            cloneIsBlue.Add(false);
        }

        propertyBlock.SetColor("_TintColor", colour);
        activeSpriteRenderers[^1].SetPropertyBlock(propertyBlock);
    }

    /// <summary>
    /// Raises cloneCount and adds one pooled instance, then recomputes the interval, which also
    /// resets the timer target.
    /// </summary>
    public void spawnNewCloneVisual()
    {
        cloneCount++;
        if (!cloneArrayFull)
        {
            var newClone = Instantiate(clone, transform);
            try
            {
                inactiveClones.Push(newClone);
                updateCloneInterval();
            }
            catch
            {
                Debug.Log("Clone array full!");
                cloneArrayFull = true;
            }
            newClone.SetActive(false);
        }
    }

    public void updateCloneInterval()
    {
        // Also resets nextCloneDue, overriding any wait set by the last spawn's rolls or by the
        // off-screen payout.
        BaseCloneInterval = pathLength / cloneCount;
        nextCloneDue = BaseCloneInterval;
    }

    /// <summary>
    /// Shows or hides active clones; the course update and toggles run only on a real change.
    /// </summary>
    public void isOnScreen(bool newOnScreen)
    {
        // A visibility change refreshes the course's rewards and displays.
        if (newOnScreen != onScreen)
        {
            course.fullUpdate();
            onScreen = newOnScreen;
            foreach (var clone in activeClones)
            {
                clone.SetActive(onScreen);
            }
        }
    }

    /// <summary>
    /// Clears every active clone, paying out each one, then sets cloneCount to 0.
    /// </summary>
    public void onPrestige(bool isResettingCloneTime)
    {
        for (int i = activeClones.Count - 1; i >= 0; i--)
        {
            DestroyClone(i);
        }

        cloneCount = 0;

        if (isResettingCloneTime)
        {
            activeClones.Clear();
            activeSpriteRenderers.Clear();
            clonePathPointers.Clear();
            cloneFastness.Clear();
            cloneBigness.Clear();
            // With cloneCount at 0, the interval computed below becomes infinite, so no timer
            // spawn fires until spawnNewCloneVisual raises the count.
            pathLength = 1E16f;
        }

        updateCloneInterval();
    }
}
