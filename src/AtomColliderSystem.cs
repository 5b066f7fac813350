/*
 * Spawns purchased atoms one at a time on a timer, gives each a tier, and keeps them orbiting this
 * object on one ring per tier. Four parallel per-tier lists hold the atoms, crafting flags,
 * crafting progress and orbit targets, and they grow and shrink together. When a tier holds enough
 * atoms and no tier is crafting, its first atoms spiral inward and merge into one atom of the next
 * tier. Each add, merge or clear updates atom totals on the global stats singleton and has it
 * recalculate reward, and save and load store atom counts per tier.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
public class AtomColliderSystem: SaveableObject
{
    [SerializeField]private GameObject spritePrefab;
    [SerializeField]private float baseRingSize;
    [SerializeField]private float ringSize;
    [SerializeField]private Vector3 atomSpawnPoint;
    [SerializeField]private float lerpRate;
    [SerializeField]private ParticleSystem craftPS;
    private const float sineCycleLength = Mathf.PI;
    /// <summary>
    /// Atoms per tier, indexed by tier number; the other three per-tier lists use the same index,
    /// so any tier index must be valid in all four.
    /// </summary>
    private List<List<GameObject>> contents=new List<List<GameObject>>();
    /// <summary>
    /// Deactivated atoms that AddNewAtom reuses before it instantiates new ones.
    /// </summary>
    private Stack<GameObject> inactiveGameObjects = new Stack<GameObject>();
    /// <summary>
    /// Orbit target per atom with the same indexing as contents, written only on the frame that
    /// atom's tier is handled.
    /// </summary>
    private List<List<Vector2>> contentsTargetLocs = new List<List<Vector2>>();
    private Vector2 bobRate = Vector2.one * 2;

    /// <summary>
    /// True while any tier is crafting, so at most one tier crafts at a time.
    /// </summary>
    private bool isCrafting;
    [Header("Crafting")]
    [SerializeField] private float craftingProgressPerStep,craftingProgressPerStepPerTier,craftingStartPoint,startPointPerTier;
    [SerializeField] private float craftingEndValue;
    [SerializeField] private float craftingLerpRateMod,craftLerpAccel;
    private List<bool> craftingInProgress = new List<bool>();
    /// <summary>
    /// Divisor for merging atoms' orbit radius; 1 means no shrink, and crafting starts it at
    /// craftingStartPoint plus startPointPerTier per tier.
    /// </summary>
    private List<float> craftingProgress=new List<float>();
    private const float atomProdMod = 0.001f;
    //atom tier effectiveness modifier
    private int atomTierEffectiveness = 100;
    /// <summary>
    /// Purchased atoms not yet spawned; callAddNewAtom drains one every 0.4 seconds.
    /// </summary>
    private int waitingAtoms;
    /// <summary>
    /// Only one tier runs HandleTierLogic per frame, cycling through the tiers.
    /// </summary>
    private int currentlyHandledTier;
    [SerializeField]private Color[] tierColors;
    public float baseAtomInterval;
    private bool init=false;
    [SerializeField] upgradeBox newAtomUpgradeBox;
    [SerializeField] NPperSecDisplay npDisplay;
    /// <summary>
    /// Accumulates chance toward a tier-up; each full 100 raises the next atom's tier by one.
    /// </summary>
    public double atomTierUpCounter=0;

    private void Start()
    {
        Singleton<globalStats>.Instance.RecalcNpRewardPerTick();
    }
    private void OnEnable()
    {
        //invoke new atom adds
        CancelInvoke("callAddNewAtom");
        // Cancelling first stops repeated enables from stacking a second repeating call.
        InvokeRepeating("callAddNewAtom", 0f, 0.4f);
    }
    void callAddNewAtom()
    {
        //generate new atoms
        if (waitingAtoms > 0)
        {
            globalStats.currencyLookup[globalStats.Currencies.AtomicPower] += 1d;
            int tier = determineAtomTier();

            AddNewAtom(tier);
            waitingAtoms--;
        }
    }
    int determineAtomTier()
    {
        int tierToReturn = 0;
        // For example, an upgrade level of 3 with effect 10 adds 30 per atom, so the fourth atom
        // takes the counter to 120, spawns at tier 1 and leaves 20. A gain of 200 or more gives
        // several tiers at once.
        atomTierUpCounter += globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.atomLevelChance] * globalStats.globalUpgradeEffectDict[globalStats.globalUpgradeSet.atomLevelChance];
        while (atomTierUpCounter >= 100)
        {
            atomTierUpCounter -= 100;
            tierToReturn++;
        }
        return tierToReturn;
    }
    public void ClearAtoms()
    {

        for (int tiers = 0; tiers < contents.Count; tiers++)
        {
            for (int i = 0; i < contents[tiers].Count; i++)
            {
                inactiveGameObjects.Push(contents[tiers][i]);
                contents[tiers][i].SetActive(false);
            }
            contents[tiers].Clear();
        }
        contents.Clear();
        atomTierUpCounter = 0;
        Singleton<globalStats>.Instance.effectiveAtomCount = 0;
        Singleton<globalStats>.Instance.grossAtomCount =0;
        Singleton<globalStats>.Instance.AtomCountInTermsOfWhiteAtoms = 0;
        Singleton<globalStats>.Instance.RecalcNpRewardPerTick();
        isCrafting = false;
        craftingInProgress.Clear();
        craftingProgress.Clear();
        contentsTargetLocs.Clear();
        currentlyHandledTier = 0;
        waitingAtoms = 0;
        newAtomUpgradeBox.onPrestige(true);
        newAtomUpgradeBox.TimesUsed++;
        for (int tiers = 0; tiers < contents.Count; tiers++)
        {
            for (int i = 0; i < contents[tiers].Count; i++)
            {
                contents[tiers][i].SetActive(true);
            }
        }
    }
    public void BuyNewAtom()
    {
        // Only queues the purchase; the atom appears on the next timed callAddNewAtom.
        waitingAtoms++;
    }
    public void AddNewAtom(int Tier = 0)
    {
        GameObject atom;
        if (inactiveGameObjects.Count > 0)
        {
            atom = inactiveGameObjects.Pop();
            atom.SetActive(true);
        }
        else
        {
            atom=GameObject.Instantiate(spritePrefab);
            atom.transform.parent = transform;
        }
        atom.transform.position = transform.position + atomSpawnPoint;
        // Grows all four per-tier lists together up to the requested tier, which can skip tiers
        // when a high tier comes from the counter or a save.
        while (contents.Count <= Tier)
        {
            contents.Add(new List<GameObject>());
            craftingInProgress.Add(false);
            craftingProgress.Add(1);
            contentsTargetLocs.Add(new List<Vector2>());
        }
        contents[Tier].Add(atom);
        contentsTargetLocs[Tier].Add(transform.position);
        // Weights per atom of tier T: gross 1 + T(T−1) gives 1, 1, 3 for tiers 0–2; effective (100
        // + 10T)^T × 0.001 gives 0.001, 0.11, 14.4; white atoms (2+T)!/2 gives 1, 3, 12.
        // FinishCrafting subtracts and adds the same amounts.
        Singleton<globalStats>.Instance.grossAtomCount += 1+Tier*(Tier-1);
        Singleton<globalStats>.Instance.effectiveAtomCount += Mathf.Pow(atomTierEffectiveness + 10 * (Tier), Tier) * atomProdMod;
        Singleton<globalStats>.Instance.AtomCountInTermsOfWhiteAtoms += Singleton<Utilities>.Instance.Factorial(2 + Tier)/2;
        atom.GetComponent<SpriteRenderer>().color = tierColors[Tier];
        atom.GetComponent<TrailRenderer>().startColor = tierColors[Tier];
        atom.GetComponent<TrailRenderer>().endColor = tierColors[Tier];
        // Clearing the trail stops a reused atom from drawing a line from where it last was.
        atom.GetComponent<TrailRenderer>().Clear();
        Singleton<globalStats>.Instance.RecalcNpRewardPerTick();
        npDisplay.UpdateDisplay(contents.Count+1);
        
    }
    // Update is called once per frame
    void Update()
    {
        //Update logic for each list and object
        if (contents.Count > 0)
        {
            // Only this tier's crafting and orbit targets update this frame, while every atom
            // still moves toward its last stored target.
            HandleTierLogic(currentlyHandledTier);
            currentlyHandledTier++;
            if (currentlyHandledTier >= contents.Count)
            {
                currentlyHandledTier = 0;
            }
            for (int i = 0; i < contents.Count; i++)
            {
                for (int j = 0; j < contents[i].Count; j++)
                {
                    HandleMovement(i, j);
                }
            }
        }

    }
    void HandleTierLogic(int tier)
    {
        if (craftingInProgress[tier])
        {
            // Progress grows geometrically at a rate of at least 5, and deltaTime is scaled by the
            // tier count because each tier is handled only once every that many frames. Rate 5,
            // 0.016 s and 2 tiers multiply progress by 1.16.
            craftingProgress[tier] *= 1 + Mathf.Max(craftingProgressPerStep + craftingProgressPerStepPerTier * tier, 5f) * (Time.deltaTime*contents.Count);
            if (craftingProgress[tier] > craftingEndValue)
            {
                FinishCrafting(tier);
            }
        }
        else if (contents[tier].Count >= 3 + tier&&!isCrafting)
        {
            // Reached with 3 + tier atoms (3 at tier 0, 4 at tier 1) when no other tier is
            // crafting.
            startCrafting(tier);
        }
        for (int i=0;i< contents[tier].Count; i++)
        {
            float offset = 0;
            float divisor = contents[tier].Count;
            // The first 3 + tier atoms are the ones merging; they are spaced over 3 + tier slots
            // and shifted by 2 + tier, while the rest spread over the whole count.
            if (craftingInProgress[tier]&&i<= 2 + tier)
            {
                offset = 2 + tier;
                divisor = 3 + tier;
            }
            // With bobRate 2, neighbours sit 2π / divisor apart, so four idle atoms land 90°
            // apart. The added term, doubled by bobRate, turns the ring by 2π / (tier + 1)²: no
            // visible turn at tier 0, half a turn at tier 1.
            offset = sineCycleLength / divisor * (i - offset + 1);
            offset += sineCycleLength / Mathf.Pow(tier+1,2);
            // Each tier's ring radius grows by ringSize per tier, and Time.time keeps the ring
            // rotating.
            float x = (baseRingSize + ringSize*(1+tier)) * Mathf.Cos(Time.time + offset *bobRate.x);
            float y = (baseRingSize + ringSize*(1+tier)) * Mathf.Sin(Time.time + offset*bobRate.y);
            Vector3 vectorToGo;
            if (craftingInProgress[tier] && i <= 2 + tier)
            {
                // Dividing by progress pulls merging atoms toward the centre as progress grows
                // past 1.
                vectorToGo = transform.position + new Vector3(x, y, 0)/ craftingProgress[tier];
            }
            else
            {
                vectorToGo = transform.position + new Vector3(x, y, 0);
            }
            contentsTargetLocs[tier][i] = vectorToGo;

        }
    }
    void HandleMovement(int tier, int i)
    {
        

        GameObject current = contents[tier][i];
        float tempLerpRate = lerpRate;
        if (craftingInProgress[tier] && i <= 2 + tier)
        {
            // Merging atoms chase their targets faster as progress rises, scaled by
            // craftingLerpRateMod and craftLerpAccel.
            tempLerpRate *= (craftingLerpRateMod* (1 + craftingProgress[tier] * craftLerpAccel));
        }
        current.transform.position = Vector3.Lerp(current.transform.position, contentsTargetLocs[tier][i], Time.deltaTime * tempLerpRate);
        
    }
    private void startCrafting(int tier)
    {
        isCrafting = true;
        craftingInProgress[tier] = true;
        craftingProgress[tier] = craftingStartPoint+startPointPerTier*tier;
    }
    private void FinishCrafting(int tier)
    {
        bool firstTime = false;
        isCrafting = false;
        craftingInProgress[tier] = false;
        craftingProgress[tier] = 1;
        
        // Only the highest tier lacks a list for the next tier, so creating it marks the first
        // atom of a new tier.
        if (contents.Count <= tier + 1)
        {
            firstTime = true;
            Debug.Log("Gross count:" + Singleton<globalStats>.Instance.grossAtomCount.ToString()+ " | Effective count: " +Singleton<globalStats>.Instance.effectiveAtomCount.ToString());
            contents.Add(new List<GameObject>());
            craftingInProgress.Add(false);
            craftingProgress.Add(1);
            contentsTargetLocs.Add(new List<Vector2>());
        }
        // The first 2 + tier merged atoms go back to the pool; the atom at index 2 + tier is kept
        // and promoted, so 3 + tier atoms leave this tier in all.
        for (int j = 0; j < 2 + tier; j++)
        {
            Singleton<globalStats>.Instance.effectiveAtomCount -= Mathf.Pow(atomTierEffectiveness + 10 * (tier), tier) * atomProdMod;
            Singleton<globalStats>.Instance.grossAtomCount -= 1 + tier * (tier - 1);
            Singleton<globalStats>.Instance.AtomCountInTermsOfWhiteAtoms -= Singleton<Utilities>.Instance.Factorial(2 + tier) / 2;
            inactiveGameObjects.Push(contents[tier][j]);
            contents[tier][j].SetActive(false);
        }
        //remove last added atom's luminosity and mass
        Singleton<globalStats>.Instance.effectiveAtomCount -= Mathf.Pow(atomTierEffectiveness + 10 * (tier), tier) * atomProdMod;
        Singleton<globalStats>.Instance.grossAtomCount -= 1 + tier * (tier - 1);
        Singleton<globalStats>.Instance.AtomCountInTermsOfWhiteAtoms -= Singleton<Utilities>.Instance.Factorial(2 + tier) / 2;
        //add new atom next tier effectiveness
        Singleton<globalStats>.Instance.effectiveAtomCount += Mathf.Pow(atomTierEffectiveness + 10 * (tier + 1), tier + 1)*atomProdMod;
        Singleton<globalStats>.Instance.AtomCountInTermsOfWhiteAtoms += Singleton<Utilities>.Instance.Factorial(2 + tier+1) / 2;
        Singleton<globalStats>.Instance.grossAtomCount += 1 + (tier + 1) * tier;
        craftPS.startColor = tierColors[tier + 1];
        var main = craftPS.main;
        // The burst grows with tier: tier 0 emits 10 particles sized 50–85, and tier 2 emits 20
        // particles sized 75–127.5 that are faster and live longer.
        main.startSize = new ParticleSystem.MinMaxCurve(50*(1+tier*0.25f), 85 * (1 + tier * 0.25f));
        main.startSpeed = new ParticleSystem.MinMaxCurve(300 * (1 + tier * 0.1f), 600 * (1 + tier * 0.05f));
        main.startLifetime = new ParticleSystem.MinMaxCurve(0.6f * (1 + tier * 0.1f), 0.7f * (1 + tier * 0.1f));
        craftPS.Emit(10 + tier * 5);
        //add new atom
        contents[tier + 1].Add(contents[tier][2 + tier]);
        contentsTargetLocs[tier + 1].Add(transform.position);
        contents[tier][2 + tier].GetComponent<SpriteRenderer>().color= tierColors[tier + 1];
        contents[tier][2 + tier].GetComponent<TrailRenderer>().startColor = tierColors[tier + 1];
        contents[tier][2 + tier].GetComponent<TrailRenderer>().endColor = tierColors[tier + 1];
        //remove any unneeded atoms
        contents[tier].RemoveRange(0, 3 + tier);
        contentsTargetLocs[tier].RemoveRange(0, 3 + tier);
        Singleton<globalStats>.Instance.RecalcNpRewardPerTick();
        npDisplay.UpdateDisplay(contents.Count+1);
        if (firstTime)
        {
            Debug.Log("Gross count:" + Singleton<globalStats>.Instance.grossAtomCount.ToString() + " | Effective count: " + Singleton<globalStats>.Instance.effectiveAtomCount.ToString());
            // The first atom of a new tier pays a bonus of 1000 reward ticks, using the rate
            // already recalculated for the new atom.
            globalStats.currencyLookup[globalStats.Currencies.AtomicPower] += Singleton<globalStats>.Instance.NPrewardPerTick * 1000;
        }
    }
    public override void save(string folder)
    {
        // Nothing is written while VmanScript.isCurrentlyVman is set, so existing files stay as
        // they are.
        if(VmanScript.isCurrentlyVman)
        {
            return;
        }
        List<int> atomData = new List<int>();
        // Stored as flat pairs of count then tier, which load reads back two at a time.
        for (int tiers=0;tiers< contents.Count; tiers++)
        {
            atomData.Add(contents[tiers].Count);
            atomData.Add(tiers);
        }
        string stringToSave = JsonUtility.ToJson(new SaveObject(atomData.ToArray(), waitingAtoms, newAtomUpgradeBox.TimesUsed,atomTierUpCounter));
        // The new data goes to a temporary file first; the current file then moves to the backup
        // name and the temporary file takes its place.
        File.WriteAllText(Application.persistentDataPath + folder + "/atomColliderDatatemp.txt", stringToSave);
        File.Delete(Application.persistentDataPath + folder + "backup/atomColliderData.txt");
        if (File.Exists(Application.persistentDataPath + folder + "/atomColliderData.txt"))
        {
            File.Move(Application.persistentDataPath + folder + "/atomColliderData.txt", Application.persistentDataPath + folder + "backup/atomColliderData.txt");
        }
        File.Move(Application.persistentDataPath + folder + "/atomColliderDatatemp.txt", Application.persistentDataPath + folder + "/atomColliderData.txt");
    }
    public override void load(string folder)
    {
        Singleton<globalStats>.Instance.grossAtomCount = 0;
        Singleton<globalStats>.Instance.effectiveAtomCount = 0;
        Singleton<globalStats>.Instance.AtomCountInTermsOfWhiteAtoms = 0;
        // For example, stored data [5, 0, 2, 1] re-adds five tier-0 atoms and two tier-1 atoms,
        // and each AddNewAtom rebuilds the global totals zeroed above.
        SaveObject saveObject = JsonUtility.FromJson<SaveObject>(File.ReadAllText(Application.persistentDataPath + folder + "/atomColliderData.txt"));
        for (int i = 0; i <saveObject._atomdata.Length; i+=2)
        {
            int atomsToAdd = saveObject._atomdata[i];
            int tier = saveObject._atomdata[i + 1];
            for (int n = 0; n < atomsToAdd; n++)
            {
                AddNewAtom(tier);
            }
        }
        atomTierUpCounter = saveObject._atomTierUpCounter;
        waitingAtoms = saveObject._waitingAtoms;
        newAtomUpgradeBox.TimesUsed = saveObject._boxTimesUsed;
        newAtomUpgradeBox.init=false;
        Singleton<globalStats>.Instance.RecalcNpRewardPerTick();
        npDisplay.UpdateDisplay(contents.Count+1);
    }
    private struct SaveObject
    {
        public int[] _atomdata;
        public int _waitingAtoms, _boxTimesUsed;
        public double _atomTierUpCounter;

        public SaveObject(int[] atomdata, int waitingAtoms, int boxTimesUsed, double atomTierUpCounter)
        {
            _atomdata = atomdata;
            _waitingAtoms = waitingAtoms;
            _boxTimesUsed = boxTimesUsed;
            _atomTierUpCounter = atomTierUpCounter;
        }
    }
}
