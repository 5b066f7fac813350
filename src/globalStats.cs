/*
 * Keeps the game's shared progression numbers: static currency and upgrade-level dictionaries
 * keyed by enums, fixed per-upgrade effect, base-effect and unit tables, and one
 * description-format table per language. Awake builds the language-code map, sets every upgrade
 * level and currency to zero, sets the Steam stat Secrets to 0 when Steam is up, derives the clone
 * dust multiplier and then calls the base Awake. Each FixedUpdate adds nuclear power (AtomicPower)
 * from NPrewardPerTick, limited by NPrewardCap. RecalcNpRewardPerTick and UpdateRpCap read
 * vmanMult, which UpdateVmanScore sets, so they must be rerun after a score change for it to
 * count.
 */
using UnityEngine;
using System.Collections.Generic;
using Steamworks;
using System;
using System.Security.Cryptography;
using Unity.Mathematics;

/// <summary>
/// The generic base takes this type itself as its argument. Awake and FixedUpdate below are Unity
/// messages. Because currencyLookup and globalUpgradeDict are static, every script reads the same
/// values no matter which instance wrote them. Both stay null until an instance's Awake has run.
/// </summary>
public class globalStats : Singleton<globalStats>
{
    /// <summary>
    /// Static, so it belongs to the type rather than to a scene object. This class's Awake does not
    /// reset it, and it starts at 0.
    /// </summary>
    public static int difficultyLevel = 0;

    /// <summary>
    /// Static speed value with a default of 1. The NP tick in DoConstantCurrency multiplies by the
    /// instance field GameSpeed, not by this field.
    /// </summary>
    public static float baseGameSpeed = 1;

    /// <summary>
    /// Static starting-place choice from Movement.placesToStart, starting at NORMAL. Like the other
    /// statics, Awake leaves it unchanged.
    /// </summary>
    public static Movement.placesToStart placesToStartOverride = Movement.placesToStart.NORMAL;

    public bool Zone2toZone1PathOpen;
    [Tooltip("The count of atoms that aren't affected by burn")]
    public double grossAtomCount;
    /// <summary>
    /// This is the linear base of NPrewardPerTick in RecalcNpRewardPerTick. Doubling it doubles
    /// both the NP per tick and NPrewardCap, and zero makes both zero.
    /// </summary>
    [Tooltip("The value of atoms that are affected by burn")]
    public double effectiveAtomCount;
    /// <summary>
    /// Adds to NP per tick through the factor 1 + value / 60, so 60 doubles the rate and 120
    /// triples it. Like effectiveAtomCount, it only takes effect when RecalcNpRewardPerTick runs.
    /// </summary>
    [Tooltip("The value of atoms that aren't affected by burn")]
    public double AtomCountInTermsOfWhiteAtoms;
    public double AtomValueOfTopAtom;
    /// <summary>
    /// Set only by RecalcNpRewardPerTick and read by DoConstantCurrency. A tick here is one
    /// FixedUpdate call, so the real rate per second depends on Unity's fixed timestep.
    /// </summary>
    public double NPrewardPerTick; //npReward which would be applied without passive gens, npreward cap (per sec) isnt affected by npreward mult
    /// <summary>
    /// The amount actually added to AtomicPower on the latest DoConstantCurrency call. It is taken
    /// after generation speed, GameSpeed, the softcap falloff and the comp boost, and it is 0 while
    /// the hard cap blocks gain.
    /// </summary>
    public double lastAppliedNpRewardPerTick;
    /// <summary>
    /// Equals NPrewardPerTick × 6000 × vmanMult, set in RecalcNpRewardPerTick. If FixedUpdate runs
    /// at Unity's default 50 times a second, 6000 ticks is two minutes of base reward.
    /// DoConstantCurrency compares AtomicPower against it on every tick.
    /// </summary>
    public double NPrewardCap;
    /// <summary>
    /// Clone dust multiplier written by RecalcCloneDustMult. With no clone dust and no
    /// additionalCDdigits levels it is exactly 1, which is the value Awake leaves it at.
    /// </summary>
    public double CloneDustGpCdMult;
    /// <summary>
    /// Multiplies every NP increment in DoConstantCurrency, including the softcapped one. It does
    /// not enter NPrewardCap, so raising it speeds NP toward the cap without moving the cap. As a
    /// public serialised field, a value set in the inspector replaces the initial 1.
    /// </summary>
    public double GameSpeed = 1;
    /// <summary>
    /// Reset to 0 in Awake together with the Steam stat Secrets, so the field and the stat start
    /// out equal.
    /// </summary>
    [HideInInspector]
    public int secretsFound;
    /// <summary>
    /// The field initializer creates it, so it is an empty list rather than null before anything
    /// adds to it. Awake leaves it as it is.
    /// </summary>
    [HideInInspector]
    public System.Collections.Generic.List<int> visitedTeleporters = new List<int>();
    /// <summary>
    /// Not assigned here, so it starts as the enum's zero value, normal.
    /// </summary>
    public area1states currentA1State;
    /// <summary>
    /// Starts at normal explicitly. Awake does not touch it, so a value serialised in the scene is
    /// kept.
    /// </summary>
    public area1states mainMenuState = area1states.normal;
    /// <summary>
    /// Three states. normal is declared first and is therefore the default value of any field of
    /// this type.
    /// </summary>
    public enum area1states
    {
        normal,
        tripBreaker,
        Overgrown
    }
    /// <summary>
    /// Highest score accepted by UpdateVmanScore. Whenever it changes there, vmanMult is
    /// recalculated from it.
    /// </summary>
    public double vmanScore;
    /// <summary>
    /// Only UpdateRpCap writes it in this class, so it keeps its old value until that method is
    /// called again.
    /// </summary>
    public double rpCap;
    /// <summary>
    /// Static currency balances: one per Currencies member after Awake, all starting at 0. Because
    /// it is static and Awake replaces it with a new dictionary, a second instance's Awake would
    /// reset every balance to 0. Indexing it before any Awake has run throws a
    /// NullReferenceException.
    /// </summary>
    [Space]
    public static System.Collections.Generic.Dictionary<Currencies,double> currencyLookup;
    /// <summary>
    /// Awake adds one zero balance per member. DoConstantCurrency grows AtomicPower and compares it
    /// against NPrewardCap, and RecalcCloneDustMult reads CloneDust.
    /// </summary>
    public enum Currencies
    {
        Cash,
        GreenPower,
        AtomicPower,
        regularNumber,
        CloneDust,
        RedPower,
        BluePower
    }
    /// <summary>
    /// Static upgrade levels: one entry per globalUpgradeSet member, all 0 after Awake. Methods
    /// here use a level in two ways. On/off upgrades such as NpCapIsSoftcap and compBoostDoublesNP
    /// count as active when non-zero. Scaled upgrades multiply the level by their
    /// globalUpgradeEffectDict entry. When Awake recreates the dictionary, all levels are
    /// discarded.
    /// </summary>
    public static System.Collections.Generic.Dictionary<globalUpgradeSet,double> globalUpgradeDict;

    
    public int DjBoxesTriggered;
    public int DashBoxesTriggered;

    /// <summary>
    /// Runs on each physics step rather than each rendered frame, so NP gain per real second
    /// follows the fixed timestep and not the frame rate. Unity calls Awake first, so the
    /// dictionaries exist by the first call. The multiplier is left at its default of 1.
    /// </summary>
    private void FixedUpdate()
    {
        DoConstantCurrency();
    }

    /// <summary>
    /// Extra NP multiplier that DoConstantCurrency applies only while compBoostDoublesNP has a
    /// non-zero level. At its default of 1, that step changes nothing.
    /// </summary>
    public double EffectOfNpCompBoost = 1;

    //also used to add neg npreward right now
    public void DoConstantCurrency(double mult = 1)
    {
        // Picks one of three rates by comparing AtomicPower with NPrewardCap: the full rate below
        // the cap, a cubic falloff at or above it when NpCapIsSoftcap is non-zero, and nothing
        // otherwise. The NpGenerationSpeed level is added raw as 1 + level, not scaled by its
        // globalUpgradeEffectDict entry, so each level adds +100%. Example below the cap:
        // NPrewardPerTick 10, mult 1, level 1 and GameSpeed 1 give 10 × 2 × 1 = 20 this tick.
        if (currencyLookup[Currencies.AtomicPower] < NPrewardCap)
        {
            // Below the cap, the whole increment is granted even if it carries the balance past
            // NPrewardCap. The softcap or hard cap only takes over from the next tick. Example:
            // cap 1000, balance 990 and increment 20 give 1010.
            lastAppliedNpRewardPerTick = NPrewardPerTick * mult * (1 + globalUpgradeDict[globalUpgradeSet.NpGenerationSpeed]) * GameSpeed;
        }
        else if (globalUpgradeDict[globalUpgradeSet.NpCapIsSoftcap] != 0) //might apply some staggering so that there are no suspicious drops in np
        {
            // The falloff is (cap / balance)³. At exactly the cap the factor is 1 and the rate is
            // unchanged, at twice the cap it is 1/8, and at ten times the cap it is 1/1000. With
            // cap 1000 and balance 2000, a base of 20 per tick becomes 2.5. The rate keeps
            // shrinking as the balance grows but stays above 0 for any positive cap.
            lastAppliedNpRewardPerTick = NPrewardPerTick * mult * (1 + globalUpgradeDict[globalUpgradeSet.NpGenerationSpeed]) * GameSpeed * System.Math.Pow(NPrewardCap / currencyLookup[Currencies.AtomicPower], 3);
        }
        else
        {
            // This is the hard cap. Nothing is added while the balance is at or above NPrewardCap,
            // and nothing is taken away either. A balance already above the cap is kept, and a
            // negative mult has no effect in this branch.
            lastAppliedNpRewardPerTick = 0;
        }
        // The comp boost multiplies whatever the branches above produced. It therefore scales the
        // softcapped rate too, while a hard-capped 0 stays 0. Example: a softcapped rate of 2.5
        // with EffectOfNpCompBoost 4 adds 10.
        if (globalUpgradeDict[globalUpgradeSet.compBoostDoublesNP] != 0)
        {
            lastAppliedNpRewardPerTick *= EffectOfNpCompBoost;
        }
        // The balance changes only here. lastAppliedNpRewardPerTick is exactly the amount added,
        // so reading it after this call shows the last tick's gain.
        currencyLookup[Currencies.AtomicPower] += lastAppliedNpRewardPerTick;
    }

    /// <summary>
    /// Turns the clone dust balance into the multiplier (log10(CD) + digits)^1.7 × 1.05 + 1.
    /// Example: CD 1000 with no extra digits gives a log of 3, then 3^1.7 ≈ 6.47, then × 1.05 ≈
    /// 6.80, then + 1 ≈ 7.80. It reads both static dictionaries, so it can only run after Awake has
    /// created them.
    /// </summary>
    public void RecalcCloneDustMult()
    {
        // The zero test keeps log10(0), which is negative infinity, out of the formula, so an
        // empty balance counts as 0 digits.
        if (currencyLookup[Currencies.CloneDust] == 0)
        {
            CloneDustGpCdMult = 0;
        }
        else
        {
            // log10 grows by 1 for each tenfold increase: a balance of 1 gives 0, 10 gives 1 and
            // 1000000 gives 6. The multiplier therefore follows the order of magnitude of clone
            // dust, not its raw size.
            CloneDustGpCdMult = math.log10(currencyLookup[Currencies.CloneDust]);
        }
        // Each additionalCDdigits level adds 1 to the log, which equals ten times more clone dust.
        // The level is used raw, not multiplied by its globalUpgradeEffectDict entry. With CD 1000
        // and one level the base becomes 4, giving 4^1.7 ≈ 10.56, then × 1.05 ≈ 11.08, then + 1 ≈
        // 12.08.
        CloneDustGpCdMult += globalUpgradeDict[globalUpgradeSet.additionalCDdigits];
        // The 1.7 power makes each added digit worth more than the last: bases of 1, 2 and 3 give
        // about 1, 3.25 and 6.47.
        CloneDustGpCdMult = math.pow(CloneDustGpCdMult, 1.7); //exponential freaks
        CloneDustGpCdMult *= 1.05; // global 5% gplayer boost for some reason
        // The +1 keeps the no-dust, no-digits case at a neutral multiplier of 1 instead of 0.
        CloneDustGpCdMult += 1;
    }

    /// <summary>
    /// Recomputes rpCap from the RPcap and MoreRpCap levels and vmanMult. Nothing in this class
    /// calls it automatically, so it must be rerun after either level or vmanScore changes.
    /// </summary>
    public void UpdateRpCap()
    {
        // The formula is (base + RPcap level × effect) × (MoreRpCap level × effect + 1). For
        // RPcap, both tables give 500; for MoreRpCap, the effect is 1. Example: RPcap level 2 and
        // MoreRpCap level 1 give (500 + 1000) × (1 + 1) = 3000 before the VMAN factor.
        rpCap = (globalUpgradeBaseEffectDict[globalUpgradeSet.RPcap] + (globalUpgradeDict[globalUpgradeSet.RPcap] * globalUpgradeEffectDict[globalUpgradeSet.RPcap])) * ((globalUpgradeDict[globalUpgradeSet.MoreRpCap] * globalUpgradeEffectDict[globalUpgradeSet.MoreRpCap]) + 1);
        // vmanMult is read here, not recomputed, so UpdateVmanScore has to run first for a new
        // score to count. With vmanScore 1, the 3000 above becomes 15000.
        rpCap *= vmanMult;
    }

    /// <summary>
    /// The default of 1 equals 5^0, which matches the starting vmanScore of 0 before any score is
    /// set.
    /// </summary>
    public double vmanMult = 1;

    /// <summary>
    /// Updates the score only for a strictly higher value, or for any value when force is true,
    /// which also lets the score go down. It does not recompute rpCap or NPrewardCap. Call
    /// UpdateRpCap and RecalcNpRewardPerTick afterwards to apply the new multiplier.
    /// </summary>
    public void UpdateVmanScore(double newScore, bool force = false)
    {
        // Without force, an equal score is ignored, so vmanMult is not recalculated.
        if (newScore > vmanScore || force) //only allow for new high scores
        {
            vmanScore = newScore;
            // Grows fivefold per whole point: score 2 gives 25, score 3 gives 125, and score 0.5
            // gives about 2.24. Once the caps are recomputed, both NPrewardCap and rpCap are
            // scaled by this value.
            vmanMult = math.pow(5, vmanScore);
        }
    }

    /// <summary>
    /// Rebuilds NPrewardPerTick and NPrewardCap from atom counts, upgrade levels and vmanMult.
    /// DoConstantCurrency only reads the stored results, so this must be rerun whenever any of
    /// those inputs change.
    /// </summary>
    public void RecalcNpRewardPerTick()
    {
        // A product of three factors: effectiveAtomCount; 1 + white atoms / 60; and 1 +
        // increasedNuclearPower level × 25 / 100 + tripleThreatIncrease level × 20 / 100. The
        // percent entries from globalUpgradeEffectDict are converted to fractions. Example: 4
        // effective atoms, 30 white atoms and levels 2 and 1 give 4 × 1.5 × (1 + 0.5 + 0.2) = 10.2
        // per tick. The two upgrade bonuses add to each other instead of multiplying.
        NPrewardPerTick = effectiveAtomCount * (1 + (AtomCountInTermsOfWhiteAtoms / 60)) * (1 + (globalUpgradeDict[globalUpgradeSet.increasedNuclearPower] * (globalUpgradeEffectDict[globalUpgradeSet.increasedNuclearPower] / 100)) + (globalUpgradeDict[globalUpgradeSet.tripleThreatIncrease] * (globalUpgradeEffectDict[globalUpgradeSet.tripleThreatIncrease] / 100)));
        // NpGenerationSpeed, GameSpeed and the comp boost only apply later in DoConstantCurrency,
        // so they never raise this value. Example: 10.2 per tick gives a cap of 61200 before the
        // VMAN factor.
        NPrewardCap = NPrewardPerTick * 50 * 120;
        // vmanMult scales only the cap, not NPrewardPerTick. A higher VMAN score therefore lets NP
        // grow further without making it grow faster.
        NPrewardCap *= vmanMult;
    }
    /// <summary>
    /// Each member is a key into the level, effect, base-effect, symbol and language tables. Awake
    /// gives every member a level entry automatically. The other tables are written by hand and
    /// list only some members, so indexing one with a missing member throws KeyNotFoundException.
    /// Members take implicit integer values in declaration order, so inserting one in the middle
    /// renumbers every member after it.
    /// </summary>
    public enum globalUpgradeSet
    {
        cashPerLoop,
        fastCloneChance,
        maxCloneFastness,
        bigCloneChance,
        maxCloneBigness,
        cloneMult,
        spawnNewAtom,
        atomLevelChance,
        greenCloneClance,
        treeGrowth,
        unlockPrestige,
        openGate,
        increasedWatts,
        increasedGreenPower,
        increasedNuclearPower,
        area2DoorOpen,
        zipMoversUnlocked,
        exemptCourseFromAtomPrestige,
        tripleThreatIncrease,
        unlockJiggleDrops,
        additionalCDdigits,
        compBoostUnlocked,
        compBoostTime,
        compBoostStrength,
        IncreasedCloneDust,
        moreRefreshOrbs,
        unlockTeleporters,
        makeCourseBuyMax,
        redCloneChance,
        blueCloneChance,
        NpCapIsSoftcap,
        compBoostDoublesNP,
        vmanTime,
        startVmanSpeedrun,
        moreWatts,
        moreGP,
        increasedRP,
        moreRP,
        RPcap,
        GPAtomsDontResetCourses,
        NpGenerationSpeed,
        VmanStartsWithOmniDash,
        wattPower,
        MoreRpCap,
    }

    /// <summary>
    /// Per-level effect size. Methods here read it as level × effect, dividing percent entries by
    /// 100 as RecalcNpRewardPerTick does, while multiplier entries such as MoreRpCap are used
    /// directly. DoConstantCurrency and RecalcCloneDustMult use the NpGenerationSpeed and
    /// additionalCDdigits levels raw, without these entries. A duplicate key in this initializer
    /// would throw when the type initialises.
    /// </summary>
    public static Dictionary<globalUpgradeSet, double> globalUpgradeEffectDict = new Dictionary<globalUpgradeSet, double>()
    {
        {globalUpgradeSet.cashPerLoop,40},//percent
        {globalUpgradeSet.fastCloneChance,8},//percent
        {globalUpgradeSet.bigCloneChance,8},//percent
        {globalUpgradeSet.cloneMult,0.2},
        {globalUpgradeSet.greenCloneClance,1},//percent
        {globalUpgradeSet.increasedWatts,50},//percent
        {globalUpgradeSet.increasedGreenPower,50},//percent
        {globalUpgradeSet.increasedNuclearPower,25},//percent
        {globalUpgradeSet.atomLevelChance,25},//percent
        {globalUpgradeSet.tripleThreatIncrease,20},//percent
        { globalUpgradeSet.additionalCDdigits, 1 },
        { globalUpgradeSet.compBoostStrength,0.5 },//multiplier
        { globalUpgradeSet.compBoostTime,10 },//s
        { globalUpgradeSet.IncreasedCloneDust,100 },//%
        { globalUpgradeSet.vmanTime,1 }, //s
        { globalUpgradeSet.moreWatts,100 }, //%
        { globalUpgradeSet.moreGP,50 }, //%
        { globalUpgradeSet.increasedRP, 50 }, //%
        { globalUpgradeSet.moreRP, 35 }, //%
        { globalUpgradeSet.redCloneChance, 1 }, //%
        { globalUpgradeSet.blueCloneChance, 1 }, //%
        { globalUpgradeSet.RPcap, 500 },
        { globalUpgradeSet.NpGenerationSpeed, 100 },
        { globalUpgradeSet.wattPower, 0.01 },
        { globalUpgradeSet.MoreRpCap, 1 }, //multiplier
    };
    /// <summary>
    /// The effect at level 0, for upgrades whose value starts above zero. UpdateRpCap adds RPcap's
    /// base of 500 to 500 per level, so level 0 already gives a cap of 500 before the other
    /// factors.
    /// </summary>
    public static Dictionary<globalUpgradeSet, double> globalUpgradeBaseEffectDict = new Dictionary<globalUpgradeSet, double>()
    {
        { globalUpgradeSet.compBoostStrength,2 },//multiplier
        { globalUpgradeSet.compBoostTime,30 },//s,
        { globalUpgradeSet.RPcap, 500 },
        { globalUpgradeSet.vmanTime,0 },
        { globalUpgradeSet.wattPower, 1 },
        { globalUpgradeSet.MoreRpCap, 1 },
    };
    /// <summary>
    /// A unit for a subset of upgrades: percent, times or seconds. On/off upgrades such as openGate
    /// have no entry, and neither does vmanTime, so an indexer lookup needs a key that is present.
    /// </summary>
    public static Dictionary<globalUpgradeSet, string> globalUpgradeSymbolDict = new Dictionary<globalUpgradeSet, string>()
    {
        {globalUpgradeSet.cashPerLoop,"%"},
        {globalUpgradeSet.fastCloneChance,"%"},
        {globalUpgradeSet.bigCloneChance,"%"},
        {globalUpgradeSet.atomLevelChance,"%"},
        {globalUpgradeSet.greenCloneClance,"%"},
        {globalUpgradeSet.increasedWatts,"%"},
        {globalUpgradeSet.increasedGreenPower,"%"},
        {globalUpgradeSet.increasedNuclearPower,"%"},
        {globalUpgradeSet.tripleThreatIncrease,"%"},
        { globalUpgradeSet.additionalCDdigits,"x" },
        { globalUpgradeSet.compBoostTime,"s" },
        { globalUpgradeSet.compBoostStrength,"x" },
        { globalUpgradeSet.IncreasedCloneDust,"%" },
        { globalUpgradeSet.moreWatts,"%" },
        { globalUpgradeSet.moreGP,"%" },
        { globalUpgradeSet.increasedRP, "%" },
        { globalUpgradeSet.moreRP, "%" },
        { globalUpgradeSet.NpGenerationSpeed, "%" },
        { globalUpgradeSet.MoreRpCap, "x" },
    };
    /// <summary>
    /// English description formats, registered under "en" in Awake. Entries are composite format
    /// strings: {0} takes the first argument, and compBoostUnlocked also uses {1}. Entries without
    /// a placeholder ignore any arguments. \r\n moves a bracketed scope tag onto a second line.
    /// Like the other static tables, it is built once when the type initialises, and a duplicated
    /// key would throw there.
    /// </summary>
    public static Dictionary<globalUpgradeSet, string> ENlocalisedUpgradeNames = new Dictionary<globalUpgradeSet, string>()
    {
        {globalUpgradeSet.cashPerLoop,"{0}% extra watts\r\n[Global]"},
        {globalUpgradeSet.fastCloneChance,"{0}% clone speed increase chance\r\n[Global]"},
        {globalUpgradeSet.maxCloneFastness,"+1 maximum clone speed tier\r\n[Global]"},
        {globalUpgradeSet.bigCloneChance,"{0}% clone size increase chance\r\n[Global]" },
        {globalUpgradeSet.maxCloneBigness,"+1 maximum clone size tier\r\n[Global]"},
        {globalUpgradeSet.openGate,"Open the gate"},
        {globalUpgradeSet.unlockPrestige,"Awaken the statue's power"},
        {globalUpgradeSet.cloneMult,"Gain +0.2 clone multiplier\r\n[Global]"},
        {globalUpgradeSet.spawnNewAtom,"Reset W and course upgrades to produce an atom"},
        {globalUpgradeSet.atomLevelChance,"Prestige the atom collider. {0}% chance for +1 atom level"},
        {globalUpgradeSet.greenCloneClance,"{0}% chance for green clones"},
        {globalUpgradeSet.treeGrowth,"Plant the upgrade tree"},
        {globalUpgradeSet.increasedWatts,"{0}% Increased watts (w)\r\n[GLOBAL]"},
        {globalUpgradeSet.increasedGreenPower,"{0}% Increased green power (gp)\r\n[GLOBAL]"},
        {globalUpgradeSet.increasedNuclearPower,"{0}% Increased nuclear power (np)\r\n[GLOBAL]"},
        {globalUpgradeSet.area2DoorOpen,"Open the door to the facility's lower section\r\n[BELOW YOU]"},
        {globalUpgradeSet.zipMoversUnlocked,"Activate zip movers"},
        {globalUpgradeSet.exemptCourseFromAtomPrestige,"Buying atoms no longer resets course {0}"},
        {globalUpgradeSet.tripleThreatIncrease,"{0}% Increased W, GP, and NP"},
        {globalUpgradeSet.unlockJiggleDrops,"Enable Jump and Dash refresh orbs"},
        { globalUpgradeSet.additionalCDdigits,"CD counts for {0}x more when multiplying CD & GP"},
        { globalUpgradeSet.compBoostUnlocked,"Completing a course boosts it by {0}x for {1}s"},
        { globalUpgradeSet.compBoostTime,"Completing a course boosts it for {0}s"},
        {globalUpgradeSet.compBoostStrength,"Completing a course boosts it by {0}x"},
        { globalUpgradeSet.IncreasedCloneDust,"{0}% increased clone dust"},
        { globalUpgradeSet.moreRefreshOrbs,"Activate more refresh orbs"},
        { globalUpgradeSet.unlockTeleporters,"Activate teleporters"},
        { globalUpgradeSet.makeCourseBuyMax,"Enable buy max on course {0}'s upgrades"},
        { globalUpgradeSet.redCloneChance, "{0}% chance for green clones to become red\r\n[excl. c6-10]" },
        { globalUpgradeSet.blueCloneChance, "{0}% chance for blue clones on courses 11+" },
        { globalUpgradeSet.NpCapIsSoftcap, "The NP cap is now a softcap" },
        { globalUpgradeSet.compBoostDoublesNP,"NP gain is doubled for each course with an active boost" },
        { globalUpgradeSet.vmanTime, "Adds {0}s to each VMAN speedrun" },
        { globalUpgradeSet.startVmanSpeedrun, "Start a VMAN speedrun, with {0}x duration" },
        { globalUpgradeSet.moreWatts, "{0}% More watts\r\n[GLOBAL]" },
        { globalUpgradeSet.moreGP, "{0}% More green power\r\n[GLOBAL]" },
        { globalUpgradeSet.increasedRP, "{0}% Increased red power (rp)\r\n[GLOBAL]" },
        { globalUpgradeSet.moreRP,"{0}% More red power\r\n[GLOBAL]" },
        { globalUpgradeSet.RPcap,"Red power's base cap is {0}rp"},
        { globalUpgradeSet.GPAtomsDontResetCourses,"Buying atoms with GP no longer resets anything"},
        { globalUpgradeSet.NpGenerationSpeed,"Generate NP {0}% faster"},
        { globalUpgradeSet.VmanStartsWithOmniDash,"Start VMAN speedruns with an omnidirectional dash"},
        { globalUpgradeSet.wattPower,"raise Watts generated to the power of {0}"},
        { globalUpgradeSet.MoreRpCap,"{0}x more rp cap"}

    };
    /// <summary>
    /// Alternate English texts registered under "en-pir". They are keyed by the same enum as the
    /// English table, so the language map can swap them in without any change to the key used.
    /// </summary>
    public static Dictionary<globalUpgradeSet, string> EN_PIRlocalisedUpgradeNames = new Dictionary<globalUpgradeSet, string>()
    {
        {globalUpgradeSet.cashPerLoop,"{0}% extra booty\r\n[Seawide]"},
        {globalUpgradeSet.fastCloneChance,"{0}% Crew limberness chance\r\n[Seawide]"},
        {globalUpgradeSet.maxCloneFastness,"+ 1 top crew limberness\r\n[Seawide]"},
        {globalUpgradeSet.bigCloneChance,"{0}% Crew weight chance\r\n[Seawide]" },
        {globalUpgradeSet.maxCloneBigness,"+1 top crew weight\r\n[Seawide]"},
        {globalUpgradeSet.openGate,"open davy jones' locker"},
        {globalUpgradeSet.unlockPrestige,"unleash the statue's might!"},
        {globalUpgradeSet.cloneMult,"plunder a +0.2 crew multiplier\r\n[Seawide]"},
        {globalUpgradeSet.spawnNewAtom,"Avast yer booty fer some atoms"},
        {globalUpgradeSet.atomLevelChance,"NA"},
        {globalUpgradeSet.greenCloneClance,"{0}% chance for Scurvy clones"},
        {globalUpgradeSet.treeGrowth,"Plant the booty tree"},
        {globalUpgradeSet.increasedWatts,"{0}% increased plunder"},
        {globalUpgradeSet.increasedGreenPower,"{0}% Increased gold pieces [GLOBAL]"},
        {globalUpgradeSet.increasedNuclearPower,"{0}% Increased nautical power [GLOBAL]"},
        {globalUpgradeSet.area2DoorOpen,"Open the door to the facility's lower section\r\n[BELOW YOU]"},
        {globalUpgradeSet.zipMoversUnlocked,"Activate zip movers"},
        {globalUpgradeSet.exemptCourseFromAtomPrestige,"Buying atoms no longer resets course {0}"},
        {globalUpgradeSet.tripleThreatIncrease,"{0}% Increased W, GP, and NP"},
        {globalUpgradeSet.unlockJiggleDrops,"Enable Jump and Dash refresh orbs"},
        { globalUpgradeSet.additionalCDdigits,"CD counts for {0}x more when multiplying CD & GP"},
        { globalUpgradeSet.compBoostUnlocked,"Completing a course boosts it by {0}x for {1}s"},
        { globalUpgradeSet.compBoostTime,"Completing a course boosts it for {0}s"},
        {globalUpgradeSet.compBoostStrength,"Completing a course boosts it by {0}x"},
        { globalUpgradeSet.IncreasedCloneDust,"{0}% increased clone dust"},
        { globalUpgradeSet.moreRefreshOrbs,"Activate more refresh orbs"},
        { globalUpgradeSet.unlockTeleporters,"Activate teleporters"},
        { globalUpgradeSet.makeCourseBuyMax,"Enable buy max on course {0}'s upgrades"},
        { globalUpgradeSet.redCloneChance, "{0}% chance for green clones to become red\r\n[excl. c6-10]" },
        { globalUpgradeSet.blueCloneChance, "{0}% chance for blue clones on courses 11+" },
        { globalUpgradeSet.NpCapIsSoftcap, "The NP cap is now a softcap" },
        { globalUpgradeSet.compBoostDoublesNP,"NP gain is doubled for each course with an active boost" },
        { globalUpgradeSet.vmanTime, "Adds {0}s to each VMAN speedrun" },
        { globalUpgradeSet.startVmanSpeedrun, "Start a VMAN speedrun, with {0}x duration" },
        { globalUpgradeSet.moreWatts, "{0}% More watts\r\n[GLOBAL]" },
        { globalUpgradeSet.moreGP, "{0}% Increased green power\r\n[GLOBAL]" },
        { globalUpgradeSet.increasedRP, "{0}% Increased red power\r\n[GLOBAL]" },
        { globalUpgradeSet.moreRP,"{0}% More red power\r\n[GLOBAL]" },
        { globalUpgradeSet.RPcap,"Red power is capped at {0}rp"},
        { globalUpgradeSet.GPAtomsDontResetCourses,"Buying atoms with GP no longer resets anything"},
        { globalUpgradeSet.NpGenerationSpeed,"Generate NP {0}% faster"},
        { globalUpgradeSet.VmanStartsWithOmniDash,"Start VMAN speedruns with an omnidirectional dash"},
        { globalUpgradeSet.wattPower,"raise Watts generated to the power of {0}"},
        { globalUpgradeSet.MoreRpCap,"{0}x more rp cap"}

    };

    /// <summary>
    /// Spanish texts under "es". Placeholders are positional, so a translation can move {0}
    /// anywhere in a sentence and still receive the same argument as in English.
    /// </summary>
    public static Dictionary<globalUpgradeSet, string> ESlocalisedUpgradeNames = new Dictionary<globalUpgradeSet, string>()
    {
        {globalUpgradeSet.cashPerLoop,"{0}% más Watts\r\n[General]"},
        {globalUpgradeSet.fastCloneChance,"{0}% de prob. de aumento de velocidad del clon\r\n[General]"},
        {globalUpgradeSet.maxCloneFastness,"{0}al nivel maximo de velocidad del clon\r\n[General]"},
        {globalUpgradeSet.bigCloneChance,"{0}% de prob. de aumento del tamaño del clon\r\n[General]" },
        {globalUpgradeSet.maxCloneBigness,"+1 nivel de tamaño máximo de clon\r\n[General]"},
        {globalUpgradeSet.openGate,"Abrir la puerta"},
        {globalUpgradeSet.unlockPrestige,"Despierta el poder de la estatua"},
        {globalUpgradeSet.cloneMult,"+0.2 al multiplicador del clon\r\n[General]"},
        {globalUpgradeSet.spawnNewAtom,"Se reinician los W y las mejoras del recorrido para producir un átomo"},
        {globalUpgradeSet.atomLevelChance,"Prestigio de el colisionador atómico. {0}% de probabilidad de +1 nivel atómico."},
        {globalUpgradeSet.greenCloneClance,"{0}% chance de clones verdes"},
        {globalUpgradeSet.treeGrowth,"crecimiento del árbol"},
        {globalUpgradeSet.increasedWatts,"{0}% watts(w) incrementados\r\n[GENERAL]"},
        {globalUpgradeSet.increasedGreenPower,"{0}% poder verde incrementado [GENERAL]"},
        {globalUpgradeSet.increasedNuclearPower,"{0}% Poder nuclear incrementado\r\n[GENERAL]"},
        {globalUpgradeSet.area2DoorOpen,"Abrir la puerta de la instalacion inferior\r\n[ABAJO TUYO]"},
        {globalUpgradeSet.zipMoversUnlocked,"Activar cinta deslizadora"},
        {globalUpgradeSet.exemptCourseFromAtomPrestige,"Comprar atomos no resetea mas el recorrido {0}"},
        {globalUpgradeSet.tripleThreatIncrease,"{0}% W, PV y PA aumentados"},
        {globalUpgradeSet.unlockJiggleDrops,"Activar orbes de recarga de salto y dash"},
        { globalUpgradeSet.additionalCDdigits,"PC cuenta {0}x mas cuando multiplica PC y PV"},
        { globalUpgradeSet.compBoostUnlocked,"Completar un recorrido lo potencia {0}x por {1}s"},
        { globalUpgradeSet.compBoostTime,"Completar un recorrido lo potencia {0}s"},
        {globalUpgradeSet.compBoostStrength,"Completar un recorrido lo potencia {0}x"},
        { globalUpgradeSet.IncreasedCloneDust,"{0}% polvo de clones incrementado"},
        { globalUpgradeSet.moreRefreshOrbs,"Activar más orbes de recarga"},
        { globalUpgradeSet.unlockTeleporters,"Actvar telentrasportadores"},
        { globalUpgradeSet.makeCourseBuyMax,"Habilitar la compra máxima de mejoras para el recorrido {0}"},
        { globalUpgradeSet.redCloneChance, "{0}% chance de que los clones verde se vuelvan rojos\r\n[excl. c6-10]" },
        { globalUpgradeSet.blueCloneChance, "{0}% chance de clones azul en recorrido 11+" },
        { globalUpgradeSet.NpCapIsSoftcap, "El PA ahora es un limite flexible" },
        { globalUpgradeSet.compBoostDoublesNP,"La ganancia de PA es duplicado por cada recorrido con un potenciador activado" },
        { globalUpgradeSet.vmanTime, "Añade {0}s a cada VMAN speedrun" },
        { globalUpgradeSet.startVmanSpeedrun, "Empieza un speedrun VMAN, con {0}x de duración" },
        { globalUpgradeSet.moreWatts, "{0}% Mas Watts\r\n[GENERAL]" },
        { globalUpgradeSet.moreGP, "{0}% aumento de poder verd\r\n[GENERAL]" },
        { globalUpgradeSet.increasedRP, "{0}% aumento de poder rojo\r\n[GENERAL]" },
        { globalUpgradeSet.moreRP,"{0}% Mas de poder rojo\r\n[GENERAL]" },
        { globalUpgradeSet.RPcap,"Poder rojo  esta limitado a {0}pr"},
        { globalUpgradeSet.GPAtomsDontResetCourses,"Comprar átomos con PV no reinicia nada"},
        { globalUpgradeSet.NpGenerationSpeed,"Genera PA {0}% más rapido"},
        { globalUpgradeSet.VmanStartsWithOmniDash,"Empezar speedrun VMAN con dash en cualquier dirección"},
        { globalUpgradeSet.wattPower,"Incrementa los Watts generados a la potencia de {0}"},
        { globalUpgradeSet.MoreRpCap,"{0}x más limite de pr"}
    };

/// <summary>
/// Portuguese texts under "pt". Here compBoostUnlocked keeps {0} before {1}, in the same order as
/// the English string.
/// </summary>
public static Dictionary<globalUpgradeSet, string> PTlocalisedUpgradeNames = new Dictionary<globalUpgradeSet, string>()
    {
        {globalUpgradeSet.cashPerLoop,"{0}% mais watts\r\n[Global]"},
        {globalUpgradeSet.fastCloneChance,"{0}% de chance de aumento de velocidade dos clone\r\n[Global]"},
        {globalUpgradeSet.maxCloneFastness,"+1 nível máximo de velocidade dos clone\r\n[Global]"},
        {globalUpgradeSet.bigCloneChance,"{0}% de chance de aumento de tamanho dos clone\r\n[Global]" },
        {globalUpgradeSet.maxCloneBigness,"+1 nível máximo de tamanho dos clone\r\n[Global]"},
        {globalUpgradeSet.openGate,"Abrir o portão"},
        {globalUpgradeSet.unlockPrestige,"Despertar o poder da estátua"},
        {globalUpgradeSet.cloneMult,"Ganhe +0.2 no multiplicador do clone\r\n[Global]"},
        {globalUpgradeSet.spawnNewAtom,"Reinicia os upgrades de w e de percurso para produzir um átomo"},
        {globalUpgradeSet.atomLevelChance,"Prestígio do colisor de átomos. {0}% de chance de +1 nível de átomo"},
        {globalUpgradeSet.greenCloneClance,"{0}% de chance de clones verdes"},
        {globalUpgradeSet.treeGrowth,"Plantar a árvore de upgrades"},
        {globalUpgradeSet.increasedWatts,"{0}% a mais de watts\r\n[GLOBAL]"},
        {globalUpgradeSet.increasedGreenPower,"{0}% a mais de energia verde\r\n[GLOBAL]"},
        {globalUpgradeSet.increasedNuclearPower,"{0}% a mais de energia nuclear\r\n[GLOBAL]"},
        {globalUpgradeSet.area2DoorOpen,"Abrir a porta da seção inferior da instalação\r\n[ABAIXO DE VOCÊ]"},
        {globalUpgradeSet.zipMoversUnlocked,"Ativar blocos transportadores"},
        {globalUpgradeSet.exemptCourseFromAtomPrestige,"Comprar átomos não reinicia mais o percurso {0}"},
        {globalUpgradeSet.tripleThreatIncrease,"{0}% a mais de w, ev e en"},
        {globalUpgradeSet.unlockJiggleDrops,"Ativar orbes de recarga de Pulo e Dash"},
        { globalUpgradeSet.additionalCDdigits,"pc conta como {0}x a mais ao multiplicar pc e ev"},
        { globalUpgradeSet.compBoostUnlocked,"Concluir um percurso dá um impulso de {0}x por {1}s"},
        { globalUpgradeSet.compBoostTime,"Concluir um percurso dá um impulso por {0}s"},
        {globalUpgradeSet.compBoostStrength,"Concluir um percurso impulsiona-o por {0}x"},
        { globalUpgradeSet.IncreasedCloneDust,"{0}% a mais de poeira de clone"},
        { globalUpgradeSet.moreRefreshOrbs,"Ativar mais orbes de recarga"},
        { globalUpgradeSet.unlockTeleporters,"Ativar teleportes"},
        { globalUpgradeSet.makeCourseBuyMax,"Ativar compra máxima nos upgrades do percurso {0}"},
        { globalUpgradeSet.redCloneChance, "{0}% de chance de clones verdes se tornarem vermelhos\r\n[excl. c6-10]" },
        { globalUpgradeSet.blueCloneChance, "{0}% de chance de clones azuis nos percursos 11+" },
        { globalUpgradeSet.NpCapIsSoftcap, "O limite de en agora é um limite suave" },
        { globalUpgradeSet.compBoostDoublesNP,"O ganho de en é dobrado para cada percurso com um impulso ativo" },
        { globalUpgradeSet.vmanTime, "Adiciona {0}s a cada speedrun VMAN" },
        { globalUpgradeSet.startVmanSpeedrun, "Iniciar uma speedrun VMAN com {0}x de duração" },
        { globalUpgradeSet.moreWatts, "{0}% mais watts\r\n[GLOBAL]" },
        { globalUpgradeSet.moreGP, "{0}% a mais de energia verde\r\n[GLOBAL]" },
        { globalUpgradeSet.increasedRP, "{0}% a mais de energia vermelha\r\n[GLOBAL]" },
        { globalUpgradeSet.moreRP,"{0}% mais energia vermelha\r\n[GLOBAL]" },
        { globalUpgradeSet.RPcap,"A energia vermelha é limitada em {0} evm"},
        { globalUpgradeSet.GPAtomsDontResetCourses,"Comprar átomos com ev não reinicia mais nada"},
        { globalUpgradeSet.NpGenerationSpeed,"Gerar en {0}% mais rápido"},
        { globalUpgradeSet.VmanStartsWithOmniDash,"Inicie speedruns VMAN com um dash omnidirecional"},
        { globalUpgradeSet.wattPower,"Watts gerados elevados à potência de {0}"},
        { globalUpgradeSet.MoreRpCap,"{0}x Capacidade de evm"}
    };

    /// <summary>
    /// Traditional Chinese texts, registered in Awake under "zh-Hant" with exactly that casing. The
    /// map's string keys compare case-sensitively, so "zh-hant" would not match.
    /// </summary>
    public static Dictionary<globalUpgradeSet, string> CNtlocalisedUpgradeNames = new Dictionary<globalUpgradeSet, string>()
    {
        {globalUpgradeSet.cashPerLoop,"{0}% 額外電力 (W)\r\n[全局]"},
        {globalUpgradeSet.fastCloneChance,"{0}% 複製體速度提升機率\r\n[全局]"},
        {globalUpgradeSet.maxCloneFastness,"+1 複製體速度等級上限\r\n[全局]"},
        {globalUpgradeSet.bigCloneChance,"{0}% 複製體尺寸提升機率\r\n[全局]" },
        {globalUpgradeSet.maxCloneBigness,"+1 複製體尺寸等級上限\r\n[全局]"},
        {globalUpgradeSet.openGate,"Open the gate"},
        {globalUpgradeSet.unlockPrestige,"喚醒雕像的力量"},
        {globalUpgradeSet.cloneMult,"獲得 +0.2 複製體倍率\r\n[全局]"},
        {globalUpgradeSet.spawnNewAtom,"重設電力與關卡升級以生成一個原子"},
        {globalUpgradeSet.atomLevelChance,"{0}% 機率使原子等級 +1"},
        {globalUpgradeSet.greenCloneClance,"{0}% 機率生成綠色複製體"},
        {globalUpgradeSet.treeGrowth,"種下升級樹"},
        {globalUpgradeSet.increasedWatts,"{0}% 電力提升\r\n[全局]"},
        {globalUpgradeSet.increasedGreenPower,"{0}% GP 提升\r\n[全局]"},
        {globalUpgradeSet.increasedNuclearPower,"{0}% NP 提升\r\n[全局]"},
        {globalUpgradeSet.area2DoorOpen,"打開設施下層區域的大門\r\n[位於下方]"},
        {globalUpgradeSet.zipMoversUnlocked,"啟用快速移動器"},
        {globalUpgradeSet.exemptCourseFromAtomPrestige,"購買原子時不再重設關卡 {0}"},
        {globalUpgradeSet.tripleThreatIncrease,"{0}% W、GP 和 NP 提升"},
        {globalUpgradeSet.unlockJiggleDrops,"啟用跳躍與衝刺刷新球"},
        {globalUpgradeSet.additionalCDdigits,"計算 CD 對 GP 的倍率時，CD 按 {0} 倍計入"},
        {globalUpgradeSet.compBoostUnlocked,"通關關卡後，該關卡獲得 {0}x 加成，持續 {1} 秒"},
        {globalUpgradeSet.compBoostTime,"通關關卡後，該關卡獲得加成，持續 {0} 秒"},
        {globalUpgradeSet.compBoostStrength,"通關關卡後，該關卡獲得 {0}x 加成"},
        {globalUpgradeSet.IncreasedCloneDust,"CD 提升 {0}%"},
        {globalUpgradeSet.moreRefreshOrbs,"啟用更多刷新球"},
        {globalUpgradeSet.unlockTeleporters,"啟用傳送器"},
        {globalUpgradeSet.makeCourseBuyMax,"啟用關卡 {0} 升級的“購買最大數量”功能"},
        {globalUpgradeSet.redCloneChance, "{0}% 機率使綠色複製體變為紅色\r\n[關卡6-10除外]" },
        {globalUpgradeSet.blueCloneChance, "關卡11及之後的關卡有 {0}% 機率生成藍色複製體" },
        {globalUpgradeSet.NpCapIsSoftcap, "NP 上限現改為軟上限" },
        {globalUpgradeSet.compBoostDoublesNP,"每有一個處於加成狀態的關卡，NP 獲取量翻倍" },
        {globalUpgradeSet.vmanTime, "每次 VMAN 速通增加 {0} 秒" },
        {globalUpgradeSet.startVmanSpeedrun, "開始一次 VMAN 速通，時長為 {0}x" },
        {globalUpgradeSet.moreWatts, "{0}% 電力提升\r\n[全局]" },
        {globalUpgradeSet.moreGP, "{0}% GP 提升\r\n[全局]" },
        {globalUpgradeSet.increasedRP, "{0}% RP 提升\r\n[全局]" },
        {globalUpgradeSet.moreRP,"{0}% RP提升\r\n[全局]" },
        {globalUpgradeSet.RPcap,"RP 上限為 {0} RP"},
        {globalUpgradeSet.GPAtomsDontResetCourses,"使用 GP 購買原子時不再重設任何內容"},
        {globalUpgradeSet.NpGenerationSpeed,"NP 生成速度提升 {0}%"},
        {globalUpgradeSet.VmanStartsWithOmniDash,"VMAN 速通開始時獲得全向衝刺"},
        {globalUpgradeSet.wattPower,"電力生成量提升至 {0} 次方"},
        {globalUpgradeSet.MoreRpCap,"{0}x RP 上限"}
    };

    /// <summary>
    /// Simplified Chinese texts, registered under the bare code "zh" in Awake.
    /// </summary>
    public static Dictionary<globalUpgradeSet, string> CNslocalisedUpgradeNames = new Dictionary<globalUpgradeSet, string>()
    {
        {globalUpgradeSet.cashPerLoop,"{0}% 额外电力 (w)\r\n[全局]"},
        {globalUpgradeSet.fastCloneChance,"{0}% 克隆体速度提升概率\r\n[全局]"},
        {globalUpgradeSet.maxCloneFastness,"+1 克隆体速度等级上限\r\n[全局]"},
        {globalUpgradeSet.bigCloneChance,"{0}% 克隆体尺寸提升概率\r\n[全局]" },
        {globalUpgradeSet.maxCloneBigness,"+1 克隆体尺寸等级上限\r\n[全局]"},
        {globalUpgradeSet.openGate,"Open the gate"},
        {globalUpgradeSet.unlockPrestige,"唤醒雕像的力量"},
        {globalUpgradeSet.cloneMult,"获得 +0.2 克隆体倍率\r\n[全局]"},
        {globalUpgradeSet.spawnNewAtom,"重置电力与关卡升级以生成一个原子"},
        {globalUpgradeSet.atomLevelChance,"{0}% 概率使原子等级 +1"},
        {globalUpgradeSet.greenCloneClance,"{0}% 概率生成绿色克隆体"},
        {globalUpgradeSet.treeGrowth,"种下升级树"},
        {globalUpgradeSet.increasedWatts,"{0}% 电力提升\r\n[全局]"},
        {globalUpgradeSet.increasedGreenPower,"{0}% GP 提升\r\n[全局]"},
        {globalUpgradeSet.increasedNuclearPower,"{0}% NP 提升\r\n[全局]"},
        {globalUpgradeSet.area2DoorOpen,"打开设施下层区域的大门\r\n[位于下方]"},
        {globalUpgradeSet.zipMoversUnlocked,"激活快速移动器"},
        {globalUpgradeSet.exemptCourseFromAtomPrestige,"购买原子时不再重置关卡 {0}"},
        {globalUpgradeSet.tripleThreatIncrease,"{0}% W、GP 和 NP 提升"},
        {globalUpgradeSet.unlockJiggleDrops,"启用跳跃与冲刺刷新球"},
        {globalUpgradeSet.additionalCDdigits,"计算 CD 对 GP 的倍率时，CD 按 {0} 倍计入"},
        {globalUpgradeSet.compBoostUnlocked,"通关关卡后，该关卡获得 {0}x 加成，持续 {1} 秒"},
        {globalUpgradeSet.compBoostTime,"通关关卡后，该关卡获得加成，持续 {0} 秒"},
        {globalUpgradeSet.compBoostStrength,"通关关卡后，该关卡获得 {0}x 加成"},
        {globalUpgradeSet.IncreasedCloneDust,"CD 提升 {0}%"},
        {globalUpgradeSet.moreRefreshOrbs,"激活更多刷新球"},
        {globalUpgradeSet.unlockTeleporters,"激活传送器"},
        {globalUpgradeSet.makeCourseBuyMax,"启用关卡 {0} 升级的“购买最大数量”功能"},
        {globalUpgradeSet.redCloneChance, "{0}% 概率使绿色克隆体变为红色\r\n[关卡6-10除外]" },
        {globalUpgradeSet.blueCloneChance, "关卡11及之后的关卡有 {0}% 概率生成蓝色克隆体" },
        {globalUpgradeSet.NpCapIsSoftcap, "NP 上限现改为软上限" },
        {globalUpgradeSet.compBoostDoublesNP,"每有一个处于加成状态的关卡，NP 获取量翻倍" },
        {globalUpgradeSet.vmanTime, "每次 VMAN 速通增加 {0} 秒" },
        {globalUpgradeSet.startVmanSpeedrun, "开始一次 VMAN 速通，时长为 {0}x" },
        {globalUpgradeSet.moreWatts, "{0}% 电力提升\r\n[全局]" },
        {globalUpgradeSet.moreGP, "{0}% GP 提升\r\n[全局]" },
        {globalUpgradeSet.increasedRP, "{0}% RP提升\r\n[全局]" },
        {globalUpgradeSet.moreRP,"{0}% RP 提升\r\n[全局]" },
        {globalUpgradeSet.RPcap,"RP 上限为 {0} RP"},
        {globalUpgradeSet.GPAtomsDontResetCourses,"使用 GP 购买原子时不再重置任何内容"},
        {globalUpgradeSet.NpGenerationSpeed,"NP 生成速度提升 {0}%"},
        {globalUpgradeSet.VmanStartsWithOmniDash,"VMAN 速通开始时获得全向冲刺"},
        {globalUpgradeSet.wattPower,"电力生成量提升至 {0} 次方"},
        {globalUpgradeSet.MoreRpCap,"{0}x RP 上限"}
    };

    /// <summary>
    /// Japanese texts under "ja". Most place the number after the label, as in +{0}%. This works
    /// because a placeholder's position in the string does not affect which argument fills it.
    /// </summary>
    public static Dictionary<globalUpgradeSet, string> JAlocalisedUpgradeNames = new Dictionary<globalUpgradeSet, string>()
    {
        {globalUpgradeSet.cashPerLoop,"ワット(w)獲得量 +{0}%\r\n[全体]"},
        {globalUpgradeSet.fastCloneChance,"クローンスピード増加確率 +{0}%\r\n[全体]"},
        {globalUpgradeSet.maxCloneFastness,"クローンスピード最大Tier +1\r\n[全体]"},
        {globalUpgradeSet.bigCloneChance,"クローンサイズ増加確率 +{0}%\r\n[全体]" },
        {globalUpgradeSet.maxCloneBigness,"クローンサイズ最大Tier +1\r\n[全体]"},
        {globalUpgradeSet.openGate,"Open the gate"},
        {globalUpgradeSet.unlockPrestige,"石像の力を覚醒"},
        {globalUpgradeSet.cloneMult,"クローン倍率 +0.2\r\n[全体]"},
        {globalUpgradeSet.spawnNewAtom,"ワット(w)とコース強化をリセットしてアトムを生成"},
        {globalUpgradeSet.atomLevelChance,"{0}% の確率でアトムレベル +1"},
        {globalUpgradeSet.greenCloneClance,"{0}% の確率でグリーンクローン出現"},
        {globalUpgradeSet.treeGrowth,"アップグレードツリーを植える"},
        {globalUpgradeSet.increasedWatts,"ワット(w)獲得量 +{0}%\r\n[全体]"},
        {globalUpgradeSet.increasedGreenPower,"グリーンパワー(gp)獲得量 +{0}%\r\n[全体]"},
        {globalUpgradeSet.increasedNuclearPower,"ニュークリアパワー(np)獲得量+{0}%\r\n[全体]"},
        {globalUpgradeSet.area2DoorOpen,"施設下層への扉を開放\r\n[下層]"},
        {globalUpgradeSet.zipMoversUnlocked,"ジップムーバーを起動"},
        {globalUpgradeSet.exemptCourseFromAtomPrestige,"アトム購入時にコース {0} をリセットしなくなる"},
        {globalUpgradeSet.tripleThreatIncrease,"W・GP・NP獲得量 +{0}%"},
        {globalUpgradeSet.unlockJiggleDrops,"ジャンプ＆ダッシュ回復オーブを有効化"},
        {globalUpgradeSet.additionalCDdigits,"CDとGPの倍率計算時、CDのカウントが {0} 倍"},
        {globalUpgradeSet.compBoostUnlocked,"コースクリアで {0} 倍のブーストが {1} 秒間発生"},
        {globalUpgradeSet.compBoostTime,"コースクリアで {0} 秒間ブーストが発生"},
        {globalUpgradeSet.compBoostStrength,"コースクリアで{0}倍のブーストが発生"},
        {globalUpgradeSet.IncreasedCloneDust,"クローンダスト(cd)獲得量 +{0}%"},
        {globalUpgradeSet.moreRefreshOrbs,"追加の回復オーブを有効化"},
        {globalUpgradeSet.unlockTeleporters,"テレポーターを起動"},
        {globalUpgradeSet.makeCourseBuyMax,"コース {0} の強化で最大購入を有効化"},
        {globalUpgradeSet.redCloneChance, "グリーンクローンがレッドクローンになる確率 +{0}%\r\n[C6～10を除く]" },
        {globalUpgradeSet.blueCloneChance, "コース11以降でブルークローンが出現する確率 +{0}%" },
        {globalUpgradeSet.NpCapIsSoftcap, "NP上限をソフトキャップ化" },
        {globalUpgradeSet.compBoostDoublesNP,"ブースト中のコース1つにつきNP獲得量が2倍" },
        {globalUpgradeSet.vmanTime, "各VMANスピードランに {0} 秒追加" },
        {globalUpgradeSet.startVmanSpeedrun, "VMANスピードランを {0} 倍の制限時間で開始"},
        {globalUpgradeSet.moreWatts, "ワット(w)獲得量 +{0}%\r\n[全体]"},
        {globalUpgradeSet.moreGP, "グリーンパワー(gp)獲得量 +{0}%\r\n[全体]"},
        {globalUpgradeSet.increasedRP, "レッドパワー(rp)獲得量 +{0}%\r\n[全体]"},
        {globalUpgradeSet.moreRP,"レッドパワー(rp)獲得量 +{0}%\r\n[全体]"},
        {globalUpgradeSet.RPcap,"レッドパワー(rp)の上限：{0}rp"},
        {globalUpgradeSet.GPAtomsDontResetCourses,"GPでアトムを購入してもリセットされなくなる"},
        {globalUpgradeSet.NpGenerationSpeed,"NP生成速度 +{0}%"},
        {globalUpgradeSet.VmanStartsWithOmniDash,"全方向ダッシュ付きでVMANスピードランを開始"},
        {globalUpgradeSet.wattPower,"ワット(w)生成量を{0}乗にする"},
        {globalUpgradeSet.MoreRpCap,"レッドパワー(rp)上限が {0} 倍増加"}
    };

    /// <summary>
    /// Korean texts under "ko". Its compBoostUnlocked string mentions {1} before {0}, but {0} is
    /// still filled by the first argument and {1} by the second. Callers therefore pass the
    /// arguments in the same order as for English.
    /// </summary>
    public static Dictionary<globalUpgradeSet, string> KOlocalisedUpgradeNames = new Dictionary<globalUpgradeSet, string>()
    {
        {globalUpgradeSet.cashPerLoop,"와트(w) {0}% 추가\r\n[전역]"},
        {globalUpgradeSet.fastCloneChance,"클론 속도 증가 확률 {0}%\r\n[전역]"},
        {globalUpgradeSet.maxCloneFastness,"클론 최대 속도 단계 +1\r\n[전역]"},
        {globalUpgradeSet.bigCloneChance,"클론 크기 증가 확률 {0}%\r\n[전역]" },
        {globalUpgradeSet.maxCloneBigness,"클론 최대 크기 단계 +1\r\n[전역]"},
        {globalUpgradeSet.openGate,"게이트 열기"},
        {globalUpgradeSet.unlockPrestige,"석상의 힘 각성"},
        {globalUpgradeSet.cloneMult,"클론 배율 +0.2\r\n[전역]"},
        {globalUpgradeSet.spawnNewAtom,"와트(w)와 코스 업그레이드를 초기화하여 원자 생성"},
        {globalUpgradeSet.atomLevelChance,"원자 충돌기를 프레스티지하여 원자 레벨 +1 확률 {0}% 획득"},
        {globalUpgradeSet.greenCloneClance,"녹색 클론 생성 확률 {0}%"},
        {globalUpgradeSet.treeGrowth,"업그레이드 트리 활성화"},
        {globalUpgradeSet.increasedWatts,"와트(w) {0}% 증가\r\n[전역]"},
        {globalUpgradeSet.increasedGreenPower,"그린 파워(gp) {0}% 증가\r\n[전역]"},
        {globalUpgradeSet.increasedNuclearPower,"핵력(np) {0}% 증가\r\n[전역]]"},
        {globalUpgradeSet.area2DoorOpen,"시설 하층 구역의 문 개방\r\n[아래쪽]"},
        {globalUpgradeSet.zipMoversUnlocked,"집 무버 활성화"},
        {globalUpgradeSet.exemptCourseFromAtomPrestige,"원자 구매 시 더 이상 코스 {0}이(가) 초기화되지 않음"},
        {globalUpgradeSet.tripleThreatIncrease,"W, GP, NP 획득량 +{0}%"},
        {globalUpgradeSet.unlockJiggleDrops,"점프 및 대시 회복 오브 활성화"},
        {globalUpgradeSet.additionalCDdigits,"클론 더스트(cd)와 그린 파워(gp)를 곱할 때 클론 더스트(cd)가 {0}배 더 크게 적용됨"},
        {globalUpgradeSet.compBoostUnlocked,"코스 클리어 시 {1}초 동안 해당 코스 {0}배 부스트"},
        {globalUpgradeSet.compBoostTime,"코스 클리어 시 {0}초 동안 부스트"},
        {globalUpgradeSet.compBoostStrength,"코스 클리어 시 해당 코스 {0}배 부스트"},
        {globalUpgradeSet.IncreasedCloneDust,"클론 더스트(cd) {0}% 증가"},
        {globalUpgradeSet.moreRefreshOrbs,"추가 회복 오브 활성화"},
        {globalUpgradeSet.unlockTeleporters,"텔레포터 활성화"},
        {globalUpgradeSet.makeCourseBuyMax,"코스 {0} 업그레이드 최대치 구매 활성화"},
        {globalUpgradeSet.redCloneChance, "녹색 클론이 빨간색으로 변할 확률 {0}%\r\n[코스 6~10 제외]" },
        {globalUpgradeSet.blueCloneChance, "코스 11 이상에서 파란색 클론 생성 확률 {0}%" },
        {globalUpgradeSet.NpCapIsSoftcap, "핵력(np) 한도가 이제 소프트캡으로 적용됨" },
        {globalUpgradeSet.compBoostDoublesNP,"부스트가 활성화된 코스마다 핵력(np) 획득량 2배" },
        {globalUpgradeSet.vmanTime, "각 VMAN 스피드런에 {0}초 추가" },
        {globalUpgradeSet.startVmanSpeedrun, "VMAN 스피드런을 {0}배의 시간으로 시작"},
        {globalUpgradeSet.moreWatts, "와트(w) {0}% 추가\r\n[전역]"},
        {globalUpgradeSet.moreGP, "그린 파워(gp) {0}% 추가\r\n[전역]"},
        {globalUpgradeSet.increasedRP, "레드 파워(rp) {0}% 증가\r\n[전역]"},
        {globalUpgradeSet.moreRP,"레드 파워(rp) {0}% 추가\r\n[전역]"},
        {globalUpgradeSet.RPcap,"레드 파워가(rp) {0}rp로 제한됨"},
        {globalUpgradeSet.GPAtomsDontResetCourses,"그린 파워(gp)로 원자를 구매해도 더 이상 아무것도 초기화되지 않음"},
        {globalUpgradeSet.NpGenerationSpeed,"핵력(np) 생성 속도 {0}% 증가"},
        {globalUpgradeSet.VmanStartsWithOmniDash,"전방향 대시를 보유한 상태로 VMAN 스피드런 시작"},
        {globalUpgradeSet.wattPower,"생성되는 와트(w)를 {0}제곱으로 증가"},
        {globalUpgradeSet.MoreRpCap,"레드 파워(rp) 한도 {0}배 증가"}
    };

/// <summary>
/// German texts under "de". Here compBoostUnlocked also puts {1}, the second argument, ahead of
/// {0}.
/// </summary>
public static Dictionary<globalUpgradeSet, string> DElocalisedUpgradeNames = new Dictionary<globalUpgradeSet, string>()
    {
        {globalUpgradeSet.cashPerLoop,"Erhalte {0}% zusätzliche w\r\n[Global]"},
        {globalUpgradeSet.fastCloneChance,"{0}% Chance auf höhere Klon-Geschwindigkeit\r\n[Global]"},
        {globalUpgradeSet.maxCloneFastness,"+1 maximale Klon-Geschwindigkeitsstufe\r\n[Global]"},
        {globalUpgradeSet.bigCloneChance,"{0}% Chance auf größere Klone\r\n[Global]" },
        {globalUpgradeSet.maxCloneBigness,"+1 maximale Klon-Größenstufe\r\n[Global]"},
        {globalUpgradeSet.openGate,"Öffne das Tor"},
        {globalUpgradeSet.unlockPrestige,"Erwecke die Statue"},
        {globalUpgradeSet.cloneMult,"Erhalte +0.2 Klon-Multiplikator\r\n[Global]"},
        {globalUpgradeSet.spawnNewAtom,"Setze w und Kurs-Upgrades zurück, um ein Atom zu erzeugen"},
        {globalUpgradeSet.atomLevelChance,"{0}% Chance, dass Atome 1 Stufe höher sind"},
        {globalUpgradeSet.greenCloneClance,"{0}% Chance auf grüne Klone"},
        {globalUpgradeSet.treeGrowth,"Pflanze den Upgrade-Baum"},
        {globalUpgradeSet.increasedWatts,"{0}% mehr w\r\n[GLOBAL]"},
        {globalUpgradeSet.increasedGreenPower,"{0}% mehr ge\r\n[GLOBAL]"},
        {globalUpgradeSet.increasedNuclearPower,"{0}% mehr ne\r\n[GLOBAL]"},
        {globalUpgradeSet.area2DoorOpen,"Öffne die Tür zum unteren Anlagenbereich\r\n[UNTER DIR]"},
        {globalUpgradeSet.zipMoversUnlocked,"Activate zip movers"},
        {globalUpgradeSet.exemptCourseFromAtomPrestige,"Atom-Käufe setzen Kurs {0} nicht mehr zurück"},
        {globalUpgradeSet.tripleThreatIncrease,"{0}% mehr w, ge und ne"},
        {globalUpgradeSet.unlockJiggleDrops,"Aktiviere Auffrischungs-Orbs für Sprung und Dash"},
        {globalUpgradeSet.additionalCDdigits,"CD zählt {0}x stärker beim Multiplizieren von CD & ge"},
        {globalUpgradeSet.compBoostUnlocked,"Kursabschluss verstärkt ihn {1}s lang um {0}x"},
        {globalUpgradeSet.compBoostTime,"Kursabschluss verstärkt ihn für {0}s"},
        {globalUpgradeSet.compBoostStrength,"Kursabschluss verstärkt ihn um {0}x"},
        {globalUpgradeSet.IncreasedCloneDust,"{0}% mehr ks"},
        {globalUpgradeSet.moreRefreshOrbs,"Aktiviere weitere Auffrischungs-Orbs"},
        {globalUpgradeSet.unlockTeleporters,"Aktiviere Teleporter"},
        {globalUpgradeSet.makeCourseBuyMax,"Aktiviere „Max. kaufen“ für Upgrades von Kurs {0}"},
        {globalUpgradeSet.redCloneChance, "{0}% Chance, dass grüne Klone rot werden\r\n[außer K6-10]" },
        {globalUpgradeSet.blueCloneChance, "{0}% Chance auf blaue Klone ab Kurs 11" },
        {globalUpgradeSet.NpCapIsSoftcap, "Das ne-Limit ist jetzt ein Softcap" },
        {globalUpgradeSet.compBoostDoublesNP,"ne-Ertrag verdoppelt sich pro Kurs mit aktivem Boost" },
        {globalUpgradeSet.vmanTime, "+{0}s für jeden VMAN-Speedrun" },
        {globalUpgradeSet.startVmanSpeedrun, "Starte einen VMAN-Speedrun mit {0}x Dauer"},
        {globalUpgradeSet.moreWatts,"{0}% mehr w\r\n[GLOBAL]"},
        {globalUpgradeSet.moreGP,"{0}% mehr ge\r\n[GLOBAL]"},
        {globalUpgradeSet.increasedRP, "{0}% mehr re\r\n[GLOBAL]" },
        {globalUpgradeSet.moreRP,"{0}% mehr re\r\n[GLOBAL]"},
        {globalUpgradeSet.RPcap,"re ist auf {0} begrenzt"},
        {globalUpgradeSet.GPAtomsDontResetCourses,"Atom-Käufe mit ge setzen nichts mehr zurück"},
        {globalUpgradeSet.NpGenerationSpeed,"Erzeuge ne {0}% schneller"},
        {globalUpgradeSet.VmanStartsWithOmniDash,"Starte VMAN-Speedruns mit Dash in alle Richtungen"},
        {globalUpgradeSet.wattPower,"Erzeugte w werden mit {0} potenziert"},
        {globalUpgradeSet.MoreRpCap,"{0}x höhere RE-Maximum"}
    };

    /// <summary>
    /// Polish texts under "pl", keyed by the same enum as the English table. The extra leading
    /// spaces on these lines are only layout and are not part of any key or value.
    /// </summary>
    public static Dictionary<globalUpgradeSet, string> PLlocalisedUpgradeNames = new Dictionary<globalUpgradeSet, string>()
    {
         {globalUpgradeSet.cashPerLoop, "{0}% dodatkowych watów\r\n[Globalne]"},
         {globalUpgradeSet.fastCloneChance, "{0}% Szansy na zwiększenie szybkości klona\r\n[Globalne]"},
         {globalUpgradeSet.maxCloneFastness, "+1 maksymalny poziom szybkości klona\r\n[Globalne]"},
         {globalUpgradeSet.bigCloneChance, "{0}% Szansy na zwiększenie wielkości klona\r\n[Globalne]" },
         {globalUpgradeSet.maxCloneBigness, "+1 maksymalny poziom wielkości klona\r\n[Globalne]"},
         {globalUpgradeSet.openGate, "Obudź moc posągu"},
         {globalUpgradeSet.unlockPrestige, "Obudź moc posągu"},
         {globalUpgradeSet.cloneMult, "+0.2x mnożnika nagrody klonów"},
         {globalUpgradeSet.spawnNewAtom,"Resetuj W i ulepeszenia torów by stworzyć atom"},
         {globalUpgradeSet.atomLevelChance, "{0}% Szansy na to że atomy będą o jeden poziom wyższy"},
         {globalUpgradeSet.greenCloneClance, "{0}% Szansy na zielone klony"},
         {globalUpgradeSet.treeGrowth, "Zasadź drzewo ulepszeń"},
         {globalUpgradeSet.increasedWatts, "Zwiększ waty o {0}%\r\n[GLOBALNE]"},
         {globalUpgradeSet.increasedGreenPower, "Zwiększ zieloną energię o {0}%\r\n[GLOBALNE]"},
         {globalUpgradeSet.increasedNuclearPower, "Zwiększ atomową energię o {0}%\r\n[GLOBALNE]"},
         {globalUpgradeSet.area2DoorOpen, "Otwórz drzwi do dolnej części budynku\r\n[POD TOBĄ]"},
         {globalUpgradeSet.zipMoversUnlocked, "Aktywuj ruchome platformy"},
         {globalUpgradeSet.exemptCourseFromAtomPrestige, "Kupowanie atomów nie resetuje torów"},
         {globalUpgradeSet.tripleThreatIncrease, "Zwiększ w, ze, i ae o {0}%"},
         {globalUpgradeSet.unlockJiggleDrops, "Aktywuj kule odświeżenia Skoku i Dash'a"},
         {globalUpgradeSet.additionalCDdigits, "pk liczy się jako {0}x więcej przy mnożeniu pk i ze."},
         {globalUpgradeSet.compBoostUnlocked,"Ukończenie toru wzmacnia je o {0}x przez {1}s"},
         {globalUpgradeSet.compBoostTime,"Ukończenie toru wzmacnia je na {0}s"},
         {globalUpgradeSet.compBoostStrength,"Ukończenie toru wzmacnia je o {0}x"},
         {globalUpgradeSet.IncreasedCloneDust, "{0}% increased clone dust"},
         {globalUpgradeSet.moreRefreshOrbs, "Aktywuj więcej kul odświeżających"},
         {globalUpgradeSet.unlockTeleporters, "Aktywuj teleportery"},
         {globalUpgradeSet.makeCourseBuyMax, "Zezwól na maksymalne kupowanie ulepezeń na torze numer {0}"},
         {globalUpgradeSet.redCloneChance, "{0}% szansy na przemianę zielonych klonów w czerwone\r\n[wył. c6-10]" },
         {globalUpgradeSet.blueCloneChance, "{0}% szansy na niebieskie klony na torach 11+" },
         {globalUpgradeSet.NpCapIsSoftcap, "Limt ae to teraz miękki limit" },
         {globalUpgradeSet.compBoostDoublesNP,"Generacje ae jest podwojona z każdym aktywnym wzmocnieniem torów" },
         {globalUpgradeSet.vmanTime, "Dodaje {0}s do każdego speedruna VMAN" },
         {globalUpgradeSet.startVmanSpeedrun, "Rozpocznij VMAN speedruna z trwaniem pomnożonym przez {0}" },
         {globalUpgradeSet.moreWatts, "{0}% Więcej watów\r\n[GLOBALNE]" },
         {globalUpgradeSet.moreGP, "{0}% Więcej zielonej energii\r\n[GLOBALNE]" },
         {globalUpgradeSet.increasedRP, "Czerwona energia zwiększona o {0}% \r\n[GLOBALNE]" },
         {globalUpgradeSet.moreRP,"{0}% Więcej czerwonej energii\r\n[GLOBALNE]" },
         {globalUpgradeSet.RPcap,"Maksymalna ilość czerwonej energii to {0}ce"},
         {globalUpgradeSet.GPAtomsDontResetCourses,"Kupywanie atomów za ze już niczego nie resetuje"},
         {globalUpgradeSet.NpGenerationSpeed,"Generuj ae {0}% szybciej"},
         {globalUpgradeSet.VmanStartsWithOmniDash,"Zacznij speerduna VMAN z wielokierunkowym dashem"},
         {globalUpgradeSet.wattPower,"podnieś generowane waty do potęgi {0}"},
         {globalUpgradeSet.MoreRpCap,"{0}x limitu ce"}
    };

    /// <summary>
    /// Russian texts under "ru". They keep the English layout of a \r\n line break followed by a
    /// bracketed scope tag.
    /// </summary>
    public static Dictionary<globalUpgradeSet, string> RUlocalisedUpgradeNames = new Dictionary<globalUpgradeSet, string>()
    {
        {globalUpgradeSet.cashPerLoop,"{0}% дополнительных ватт\r\n[Глобально]"},
        {globalUpgradeSet.fastCloneChance,"{0}% к шансу к доп. скорости клонов\r\n[Глобально]"},
        {globalUpgradeSet.maxCloneFastness,"+1 максимальный уровень скорости клонов\r\n[Глобально]"},
        {globalUpgradeSet.bigCloneChance,"{0}% к шансу к доп. размеру клонов\r\n[Глобально]" },
        {globalUpgradeSet.maxCloneBigness,"+1 максимальный уровень размера клонов\r\n[Глобально]"},
        {globalUpgradeSet.openGate,"Открыть ворота"},
        {globalUpgradeSet.unlockPrestige,"Пробудить силу статуи"},
        {globalUpgradeSet.cloneMult,"Получить +0.2 к множителю клонов\r\n[Глобально]"},
        {globalUpgradeSet.spawnNewAtom,"Сбросить Вт и улучшения курса, чтобы получить атом"},
        {globalUpgradeSet.atomLevelChance,"{0}% к шансу получения атома на 1 уровень выше"},
        {globalUpgradeSet.greenCloneClance,"{0}% к шансу появления зеленых клонов"},
        {globalUpgradeSet.treeGrowth,"Вырастить дерево улучшений"},
        {globalUpgradeSet.increasedWatts,"{0}% к количеству ватт\r\n[Глобально]"},
        {globalUpgradeSet.increasedGreenPower,"{0}% к количеству зеленой энергии\r\n[Глобально]"},
        {globalUpgradeSet.increasedNuclearPower,"{0}% к количеству ядерной энергии\r\n[Глобально]"},
        {globalUpgradeSet.area2DoorOpen,"Открыть дверь в нижнюю часть локации\r\n[Ниже тебя]"},
        {globalUpgradeSet.zipMoversUnlocked,"Активировать движущиеся блоки"},
        {globalUpgradeSet.exemptCourseFromAtomPrestige,"Получение атомов больше не сбрасывает курсы {0}"},
        {globalUpgradeSet.tripleThreatIncrease,"{0}% к количеству Вт, ЗЭ и ЯЭ"},
        {globalUpgradeSet.unlockJiggleDrops,"Включить сферы, возращающие прыжок и рывок"},
        {globalUpgradeSet.additionalCDdigits,"Количество ПК увеличивает ПК и ЗЭ в {0} раз"},
        {globalUpgradeSet.compBoostUnlocked,"Прохождение курса улучшает его в {0}x на {1}с"},
        {globalUpgradeSet.compBoostTime,"Прохождение курса улучшает его на {0}с"},
        {globalUpgradeSet.compBoostStrength,"Прохождение курса улучшает его в {0}x"},
        {globalUpgradeSet.IncreasedCloneDust,"{0}% увеличения пыли клонов"},
        {globalUpgradeSet.moreRefreshOrbs,"Активировать больше сфер обновления способностей"},
        {globalUpgradeSet.unlockTeleporters,"Активировать телепорты"},
        {globalUpgradeSet.makeCourseBuyMax,"Разблокировать покупку максимальных улучшений на {0} курсе"},
        {globalUpgradeSet.redCloneChance,"{0}% того, что зеленые клоны станут красными\r\n[кроме курсов 6-10]" },
        {globalUpgradeSet.blueCloneChance,"{0}% шанса появления синих клонов на курсах 11+" },
        {globalUpgradeSet.NpCapIsSoftcap,"ЯЭ теперь может выходить за пределы" },
        {globalUpgradeSet.compBoostDoublesNP,"Получение ЯЭ удваивается для каждого улучшенного курса" },
        {globalUpgradeSet.vmanTime,"Добавить {0}с к каждому VMAN забегу" },
        {globalUpgradeSet.startVmanSpeedrun, "Начните VMAN забег с {0}x длительностью"},
        {globalUpgradeSet.moreWatts,"На {0}% больше ватт\r\n[ГЛОБАЛЬНО]"},
        {globalUpgradeSet.moreGP,"На {0}% больше зеленой энергии\r\n[ГЛОБАЛЬНО]"},
        {globalUpgradeSet.increasedRP, "{0}% увелечения красной энергии\r\n[ГЛОБАЛЬНО]" },
        {globalUpgradeSet.moreRP,"На {0}% больше красной энергии\r\n[ГЛОБАЛЬНО]"},
        {globalUpgradeSet.RPcap,"Лимит красной энергии на {0}КЭ"},
        {globalUpgradeSet.GPAtomsDontResetCourses,"Покупка атомов за ЗЭ больше ничего не сбрасывает"},
        {globalUpgradeSet.NpGenerationSpeed,"Генерировать ЯЭ на {0}% быстрее"},
        {globalUpgradeSet.VmanStartsWithOmniDash,"Начинать VMAN забег со всенаправленным рывком"},
        {globalUpgradeSet.wattPower,"Повысить генерацию ватт в {0} степень"},
        {globalUpgradeSet.MoreRpCap,"Повысить лимит КЭ в {0}x"}
    };

    /// <summary>
    /// French texts under "fr". Some entries have a space after the opening brace; this is only
    /// whitespace in the initializer and is not part of the key or value.
    /// </summary>
    public static Dictionary<globalUpgradeSet, string> FRlocalisedUpgradeNames = new Dictionary<globalUpgradeSet, string>()
    {
        {globalUpgradeSet.cashPerLoop,"{0}% de watts extra\r\n[Global]"},
        {globalUpgradeSet.fastCloneChance,"{0}% de chance d'un clone plus rapide\r\n[Global]"},
        {globalUpgradeSet.maxCloneFastness, "+1 Palier de vitesse maximal des clones\r\n[Global]"},
        {globalUpgradeSet.bigCloneChance,"{0}% de chance d'un clone plus grand\r\n[Global]" },
        {globalUpgradeSet.maxCloneBigness,"+1 Palier de taille maximal des clones\r\n[Global]"},
        {globalUpgradeSet.openGate,"Ouvrir la barrière"},
        {globalUpgradeSet.unlockPrestige,"Éveiller les pouvoirs de la statue"},
        {globalUpgradeSet.cloneMult,"Gagne +0.2 au mult. des clones\r\n[Global]"},
        {globalUpgradeSet.spawnNewAtom,"Réinitialiser les améliorations du parcours et vos watts pour un atome"},
        {globalUpgradeSet.atomLevelChance,"Prestige du collisionneur d'atomes. {0}% de chance de +1 niveau d'atome"},
        {globalUpgradeSet.greenCloneClance,"{0}% de chance d'avoir un clone vert"},
        {globalUpgradeSet.treeGrowth,"Planter l'arbre d'amélioration"},
        {globalUpgradeSet.increasedWatts, "Les watts sont augmentés de {0}% (w)\r\n[GLOBAL]"},
        { globalUpgradeSet.increasedGreenPower, "L'énergie verte (ÉV) est augmentée de {0}%\r\n[GLOBAL]"},
        { globalUpgradeSet.increasedNuclearPower, "L'énergie rouge (ÉR) est augmentée de {0}%\r\n[GLOBAL]"},
        { globalUpgradeSet.area2DoorOpen,"Ouvrir la porte vers la partie inférieure de l'installation\r\n[EN DESSOUS]"},
        { globalUpgradeSet.zipMoversUnlocked,"Activer les plateformes éclairs"},
        { globalUpgradeSet.exemptCourseFromAtomPrestige,"Acheter des atomes ne réinitialise plus le parcours {0}"},
        { globalUpgradeSet.tripleThreatIncrease,"Les W, ÉV et ÉN sont augmentés de {0}%"},
        { globalUpgradeSet.unlockJiggleDrops,"Activer des orbes de double saut et de dash"},
        { globalUpgradeSet.additionalCDdigits,"La PC compte pour {0}x plus quand la PC et l'ÉV sont multipliés"},
        { globalUpgradeSet.compBoostUnlocked,"Compléter un parcours lui donne un boost de {0}x pour {1}s"},
        { globalUpgradeSet.compBoostTime,"Compléter un parcours lui donne un boost pour {0}s"},
        {globalUpgradeSet.compBoostStrength,"Compléter un parcours lui donne un boost de {0}x"},
        { globalUpgradeSet.IncreasedCloneDust,"La PC est augmentée de {0}%"},
        { globalUpgradeSet.moreRefreshOrbs,"Activer plus d'orbes de reset"},
        { globalUpgradeSet.unlockTeleporters,"Activer les téléporteurs"},
        { globalUpgradeSet.makeCourseBuyMax,"Activer l'achat maximal pour les améliorations du parcours {0}"},
        { globalUpgradeSet.redCloneChance, "{0}% de chance qu'un clone vert devienne rouge\r\n[excl. p6-10]" },
        { globalUpgradeSet.blueCloneChance, "{0}% de chance d'avoir des clones bleus sur les parcours 11+" },
        { globalUpgradeSet.NpCapIsSoftcap, "La limite de l'ÉN est maintenant un affaiblissement" },
        { globalUpgradeSet.compBoostDoublesNP, "L'ÉN est doublée pour chaque parcours avec un boost actif" },
        { globalUpgradeSet.vmanTime, "Ajoute {0}s à chaque speedrun VMAN" },
        { globalUpgradeSet.startVmanSpeedrun,"Commence un speedrun VMAN avec {0}x la durée"},
        { globalUpgradeSet.moreWatts, "{0}% Plus de Watts\r\n[GLOBAL]"},
        { globalUpgradeSet.moreGP, "{0}% Plus d'ÉV\r\n[GLOBAL]"},
        { globalUpgradeSet.increasedRP, "L'énergie rouge (ÉR) est augmentée de {0}%\r\n[GLOBAL]"},
        { globalUpgradeSet.moreRP, "{0}% Plus d'énergie rouge\r\n[GLOBAL]"},
        { globalUpgradeSet.RPcap, "L'énergie rouge est limitée à {0}ÉR"},
        { globalUpgradeSet.GPAtomsDontResetCourses, "Acheter des atomes avec de l'ÉV ne réinitialise plus rien"},
        { globalUpgradeSet.NpGenerationSpeed, "Génère de l'ÉN {0}% plus vite"},
        { globalUpgradeSet.VmanStartsWithOmniDash, "Commence les speedruns VMAN avec un dash omni-directionnel"},
        { globalUpgradeSet.wattPower, "Élève les watts générés à la puissance de {0}"},
        { globalUpgradeSet.MoreRpCap,"La limite de l'ÉR est {0}x plus grand" }
    };

    /// <summary>
    /// Italian texts under "it", with the same {0} and {1} placeholders as the English entries.
    /// </summary>
    public static Dictionary<globalUpgradeSet, string> ITlocalisedUpgradeNames = new Dictionary<globalUpgradeSet, string>()
    {
        {globalUpgradeSet.cashPerLoop,"{0}% watts extra\r\n[Globali]"},
        {globalUpgradeSet.fastCloneChance,"{0}% probabilità aumento velocità del clone\r\n[Globale]"},
        {globalUpgradeSet.maxCloneFastness,"+1 livello massimo velocità del clone\r\n[Globale]"},
        {globalUpgradeSet.bigCloneChance,"{0}% probabilità aumento dimensioni del clone\r\n[Globale]" },
        {globalUpgradeSet.maxCloneBigness,"+1 livello massimo dimensione del clone\r\n[Globale]"},
        {globalUpgradeSet.openGate,"Apri il portone"},
        {globalUpgradeSet.unlockPrestige,"Risveglia il potere della statua"},
        {globalUpgradeSet.cloneMult,"Ottieni +0.2 moltiplicatore cloni\r\n[Globale]"},
        {globalUpgradeSet.spawnNewAtom,"Resetta W e i potenziamenti dei percorsi per produrre un atomo"},
        {globalUpgradeSet.atomLevelChance,"Prestigia il collisore di atomi. {0}% possibilità di +1 livello atomi"},
        {globalUpgradeSet.greenCloneClance,"{0}% probabilità cloni verdi"},
        {globalUpgradeSet.treeGrowth,"Pianta l'albero delle abilità"},
        {globalUpgradeSet.increasedWatts,"{0}% incremento watt (W)\r\n[GLOBALI]"},
        {globalUpgradeSet.increasedGreenPower,"{0}% incremento energia verde (eV)\r\n[GLOBALE]"},
        {globalUpgradeSet.increasedNuclearPower,"{0}% incremento energia atomica (eA)\r\n[GLOBALE]"},
        {globalUpgradeSet.area2DoorOpen,"Apri la sezione inferiore dello stabilimento\r\n[SOTTO DI TE]"},
        {globalUpgradeSet.zipMoversUnlocked,"Attiva i blocchi zipper"},
        {globalUpgradeSet.exemptCourseFromAtomPrestige,"Comprare atomi non resetta più il percorso {0}"},
        {globalUpgradeSet.tripleThreatIncrease,"{0}% incremento W, eV, ed eA"},
        {globalUpgradeSet.unlockJiggleDrops,"Sblocca le sfere refresh di salto e scatto"},
        {globalUpgradeSet.additionalCDdigits,"La PC vale {0}x in più quando si moltiplicano PC e eV"},
        {globalUpgradeSet.compBoostUnlocked,"Completare un percorso lo potenzia di {0}x per {1}s"},
        {globalUpgradeSet.compBoostTime,"Completare un percorso lo potenzia per {0}s"},
        {globalUpgradeSet.compBoostStrength,"Completare un percorso lo potenzia di {0}x"},
        {globalUpgradeSet.IncreasedCloneDust,"{0}% incremento Polvere di Clone"},
        {globalUpgradeSet.moreRefreshOrbs,"Sblocca sfere refresh aggiuntive"},
        {globalUpgradeSet.unlockTeleporters,"Sblocca i teletrasporti"},
        {globalUpgradeSet.makeCourseBuyMax,"Abilita acquisto max dei potenziamenti nel percorso {0}"},
        {globalUpgradeSet.redCloneChance,"{0}% probabilità che i cloni verdi diventino rossi\r\n[escl. 6-10]" },
        {globalUpgradeSet.blueCloneChance,"{0}% probabilità di cloni blu sui percorsi 11+" },
        {globalUpgradeSet.NpCapIsSoftcap,"Il limite di eA è ora flessibile" },
        {globalUpgradeSet.compBoostDoublesNP,"Guadagno di eA raddoppiato per ogni percorso con potenziamenti attivi" },
        {globalUpgradeSet.vmanTime,"Aggiungi {0}s ad ogni speedrun VMAN" },
        {globalUpgradeSet.startVmanSpeedrun,"Inizia una speedrun VMAN, con {0}x di durata"},
        {globalUpgradeSet.moreWatts,"{0}% watt in più\r\n[GLOBALI]"},
        {globalUpgradeSet.moreGP,"{0}% energia verde in più\r\n[GLOBALE]"},
        {globalUpgradeSet.increasedRP, "{0}% incremento energia rossa (eR)\r\n[GLOBALE]"},
        {globalUpgradeSet.moreRP,"{0}% energia rossa in più\r\n[GLOBALE]"},
        {globalUpgradeSet.RPcap,"L'energia rossa è limitata a {0}eR"},
        {globalUpgradeSet.GPAtomsDontResetCourses,"Comprare atomi con eV non resetta più nulla"},
        {globalUpgradeSet.NpGenerationSpeed,"Genera eA {0}% più velocemente"},
        {globalUpgradeSet.VmanStartsWithOmniDash,"Inizia una speedrun VMAN con uno scatto omnidirezionale"},
        {globalUpgradeSet.wattPower,"Accresci watt generati alla potenza di {0}"},
        {globalUpgradeSet.MoreRpCap,"Limite di eR aumentato di {0}x"}
    };

    /// <summary>
    /// Ukrainian texts, registered under "uk" in Awake rather than under the UA used in the field
    /// name.
    /// </summary>
    public static Dictionary<globalUpgradeSet, string> UAlocalisedUpgradeNames = new Dictionary<globalUpgradeSet, string>()
    {
        {globalUpgradeSet.cashPerLoop,"{0}% бонусних ват\r\n[Глобально]"},
        {globalUpgradeSet.fastCloneChance,"{0}% шанс підвищити швидкість клона\r\n[Глобально]"},
        {globalUpgradeSet.maxCloneFastness,"+1 максимальний рівень швидкості клона\r\n[Глобально]"},
        {globalUpgradeSet.bigCloneChance,"{0}% шанс підвищити розмір клона\r\n[Глобально]" },
        {globalUpgradeSet.maxCloneBigness,"+1 максимальний рівень розміру клона\r\n[Глобально]"},
        {globalUpgradeSet.openGate,"Відкрити ворота"},
        {globalUpgradeSet.unlockPrestige,"Пробудити силу статуї"},
        {globalUpgradeSet.cloneMult,"Отримати +0.2 до множника клонів\r\n[Глобально]"},
        {globalUpgradeSet.spawnNewAtom,"Скинути Вт та апгрейди маршрутів, щоб створити атом"},
        {globalUpgradeSet.atomLevelChance,"Зробити престиж атомного колайдеру. {0}% шанс на +1 атомний рівень"},
        {globalUpgradeSet.greenCloneClance,"{0}% шанс зеленого клона"},
        {globalUpgradeSet.treeGrowth,"Посадити дерево апгрейдів"},
        {globalUpgradeSet.increasedWatts,"{0}% Підвищення Вт\r\n[ГЛОБАЛЬНО]"},
        {globalUpgradeSet.increasedGreenPower,"{0}% Підвищення Зе\r\n[ГЛОБАЛЬНО]"},
        {globalUpgradeSet.increasedNuclearPower,"{0}% Підвищення Яе\r\n[ГЛОБАЛЬНО]"},
        {globalUpgradeSet.area2DoorOpen,"Відкрити двері до нижнього рівня\r\n[ПІД ТОБОЮ]"},
        {globalUpgradeSet.zipMoversUnlocked,"Активувати Зіп Мувери"},
        {globalUpgradeSet.exemptCourseFromAtomPrestige,"Купля атомів більше не скидує маршрути {0}"},
        {globalUpgradeSet.tripleThreatIncrease,"{0}% Підвищення Вт, Зе, та Яе"},
        {globalUpgradeSet.unlockJiggleDrops,"Увімкнути кулі відновлення Стрибків і Ривків"},
        {globalUpgradeSet.additionalCDdigits,"Пк вважається у {0}x більше при помножені Пк та Зе"},
        {globalUpgradeSet.compBoostUnlocked,"Завершення маршруту помножує винагороди у {0}x на {1}с"},
        {globalUpgradeSet.compBoostTime,"Завершення маршруту помножує винагороди на {0}с"},
        {globalUpgradeSet.compBoostStrength,"Завершення маршруту помножує винагороди у {0}x"},
        {globalUpgradeSet.IncreasedCloneDust,"{0}% Підвищення Пилу Клонів"},
        {globalUpgradeSet.moreRefreshOrbs,"Активувати більше кулей відновлення"},
        {globalUpgradeSet.unlockTeleporters,"Активувати телепорти"},
        {globalUpgradeSet.makeCourseBuyMax,"Включити 'Купити максимум' для апгрейдів {0}го маршруту"},
        {globalUpgradeSet.redCloneChance,"{0}% шанс для зелених клонів стати червоними\r\n[за вин. м6-10]" },
        {globalUpgradeSet.blueCloneChance,"{0}% шанс на блакитних клонів на маршрутах 11+" },
        {globalUpgradeSet.NpCapIsSoftcap,"Обмеження Яе стає м'яким обмеженням" },
        {globalUpgradeSet.compBoostDoublesNP,"Отримання Яе подвоєно для кожного курсу з активним помноженням винагороди" },
        {globalUpgradeSet.vmanTime,"Додає {0}с до кожного спідрану VMAN" },
        {globalUpgradeSet.startVmanSpeedrun,"Почати спідран VMAN з тривалістю у {0}x більше"},
        {globalUpgradeSet.moreWatts,"{0}% більше Вт\r\n[ГЛОБАЛЬНО]"},
        {globalUpgradeSet.moreGP,"{0}% більше Зе\r\n[ГЛОБАЛЬНО]"},
        {globalUpgradeSet.increasedRP, "{0}% підвищення Че (rp)\r\n[ГЛОБАЛЬНО]" },
        {globalUpgradeSet.moreRP,"{0}% більше Че\r\n[ГЛОБАЛЬНО]"},
        {globalUpgradeSet.RPcap,"Ліміт червоної енергії: {0}Че" },
        {globalUpgradeSet.GPAtomsDontResetCourses,"Купля атомів за Зе більше ничого не скидує" },
        {globalUpgradeSet.NpGenerationSpeed, "Генерувати Яе на {0}% швидше" },
        {globalUpgradeSet.VmanStartsWithOmniDash, "Починати спідрани VMAN з усестороннім ривком" },
        {globalUpgradeSet.wattPower, "піднести генерацію Вт до {0} степеня" },
        {globalUpgradeSet.MoreRpCap, "{0}x більше ліміт Че"}
    };
     
    /// <summary>
    /// Turkish texts under "tr", where the percent sign comes before the number as %{0}. The sign
    /// is literal text, and only {0} is replaced.
    /// </summary>
    public static Dictionary<globalUpgradeSet, string> TRlocalisedUpgradeNames = new Dictionary<globalUpgradeSet, string>()
    {
        {globalUpgradeSet.cashPerLoop,"%{0} ekstra watt\r\n[Genel]"},
        {globalUpgradeSet.fastCloneChance,"%{0} klon hız artış şansı\r\n[Genel]"},
        {globalUpgradeSet.maxCloneFastness,"+1 maksimum klon hız kademesi\r\n[Genel]"},
        {globalUpgradeSet.bigCloneChance,"%{0} klon boyut artış şansı\r\n[Genel]" },
        {globalUpgradeSet.maxCloneBigness,"+1 maksimum klon boyut kademesi\r\n[Genel]"},
        {globalUpgradeSet.openGate,"Geçidi aç"},
        {globalUpgradeSet.unlockPrestige,"Heykelin gücünü uyandır"},
        {globalUpgradeSet.cloneMult,"+0.2 klon çarpanı kazan\r\n[Genel]"},
        {globalUpgradeSet.spawnNewAtom,"Atom üretmek için W ve parkur yükseltmelerini sıfırla"},
        {globalUpgradeSet.atomLevelChance,"Atom çarpıştırıcısına prestij yap. %{0} şansla +1 atom seviyesi"},
        {globalUpgradeSet.greenCloneClance,"%{0} yeşil klon şansı"},
        {globalUpgradeSet.treeGrowth,"Yükseltme ağacını dik"},
        {globalUpgradeSet.increasedWatts,"%{0} Arttırılımış watt (w)\r\n[GENEL]"},
        {globalUpgradeSet.increasedGreenPower,"%{0} Arttırılmış yeşil güç (yg)\r\n[GENEL]"},
        {globalUpgradeSet.increasedNuclearPower,"%{0} Arttırılmış nükleer güç (ng)\r\n[GENEL]"},
        {globalUpgradeSet.area2DoorOpen,"Alt tesise giden kapıyı aç\r\n[ALTINIZDA]"},
        {globalUpgradeSet.zipMoversUnlocked,"Hızlı taşıyıcıları etkinleştir"},
        {globalUpgradeSet.exemptCourseFromAtomPrestige,"Atom satın almak artık parkuru {0} sıfırlamaz"},
        {globalUpgradeSet.tripleThreatIncrease,"%{0} Arttırılmış W, YG, ve NG"},
        {globalUpgradeSet.unlockJiggleDrops,"Zıplama ve Atılma yenileme kürelerini etkinleştir"},
        {globalUpgradeSet.additionalCDdigits,"KT ve YG hesaplanırken KT değeri {0}x daha fazla sayılır"},
        {globalUpgradeSet.compBoostUnlocked,"Parkur tamamlamak, onu {1}sn boyunca {0}x güçlendirir"},
        {globalUpgradeSet.compBoostTime,"Parkur tamamlamak, onu {0}sn boyunca güçlendirir"},
        {globalUpgradeSet.compBoostStrength,"Parkur tamamlamak, onu {0}x güçlendirir "},
        {globalUpgradeSet.IncreasedCloneDust,"%{0} Arttırılmış klon tozu"},
        {globalUpgradeSet.moreRefreshOrbs,"Daha fazla yenileme küresi etkinleştir"},
        {globalUpgradeSet.unlockTeleporters,"Işınlayıcıları aktif et"},
        {globalUpgradeSet.makeCourseBuyMax,"Parkur {0} yükseltmelerinde maksimum satın almayı etkinleştir"},
        {globalUpgradeSet.redCloneChance,"%{0} yeşil klonların kırmızıya dönüşme şansı\r\n[p6-10 hariç]" },
        {globalUpgradeSet.blueCloneChance, "%{0} mavi klon şansı, 11+ parkurlarda geçerli"},
        {globalUpgradeSet.NpCapIsSoftcap, "NG sınırı artık esnek sınır"},
        {globalUpgradeSet.compBoostDoublesNP, "Aktif güçlendirmesi olan her parkur için, NG kazanımı ikiye katlanır"},
        {globalUpgradeSet.vmanTime, "Her bir VMAN speedrun'ına {0}sn ekler"},
        {globalUpgradeSet.startVmanSpeedrun, "VMAN speedrun'ına {0}x süre ile başlar"},
        {globalUpgradeSet.moreWatts, "%{0} Daha fazla watt\r\n[GENEL]"},
        {globalUpgradeSet.moreGP, "%{0} Daha fazla yeşil güç\r\n[GENEL]"},
        {globalUpgradeSet.increasedRP, "%{0} Arttırılmış kırmızı güç (kg)\r\n[GENEL]"},
        {globalUpgradeSet.moreRP, "%{0} Daha fazla kırmızı güç\r\n[GENEL]"},
        {globalUpgradeSet.RPcap,"Kırmızı güç sınırı {0}kg"},
        {globalUpgradeSet.GPAtomsDontResetCourses, "YP ile atom satın almak artık bir şeyi sıfırlamaz"},
        {globalUpgradeSet.NpGenerationSpeed, "%{0} daha hızlı NG üret"},
        {globalUpgradeSet.VmanStartsWithOmniDash, "VMAN speedrun'ına çok yönlü atılma ile başlar"},
        {globalUpgradeSet.wattPower, "Üretilen Watt değerini {0} kuvvetine yükselt"},
        {globalUpgradeSet.MoreRpCap, "{0}x daha fazla kg sınırı"}
    };

    /// <summary>
    /// Finnish texts under "fi", keyed by the same enum as the other tables.
    /// </summary>
    public static Dictionary<globalUpgradeSet, string> FIlocalisedUpgradeNames = new Dictionary<globalUpgradeSet, string>()
    {
        {globalUpgradeSet.cashPerLoop,"{0}% ylinmääräiset watit\r\n[Globaali]"},
        {globalUpgradeSet.fastCloneChance,"{0}% kloonin nopeuden kasvun mahdollisuus\r\n[Globaali]"},
        {globalUpgradeSet.maxCloneFastness,"+1 maksimi kloonin nopus taso\r\n[Globaali]"},
        {globalUpgradeSet.bigCloneChance,"{0}% kloonin koon kasvun mahdollisuus\r\n[Globaali]" },
        {globalUpgradeSet.maxCloneBigness,"+1 maksimi kloonin koon taso\r\n[Globaali]"},
        {globalUpgradeSet.openGate,"Avaa portti"},
        {globalUpgradeSet.unlockPrestige,"Herätä patsaan voimat"},
        {globalUpgradeSet.cloneMult,"Saa +0.2 kloonin kerroin\r\n[Globaali]"},
        {globalUpgradeSet.spawnNewAtom,"Nollaa W ja tason päivitykset tuottaaksesi atomin"},
        {globalUpgradeSet.atomLevelChance,"Suorita atomikiihdyttimen arvonnousu. {0} %:n mahdollisuus saada +1 atomitaso."},
        {globalUpgradeSet.greenCloneClance,"{0}% mahdollisuus vihreälle kloonille"},
        {globalUpgradeSet.treeGrowth,"Istuta päivitys puu"},
        {globalUpgradeSet.increasedWatts,"{0}% Lisääntyneet watit (w)\r\n[Globaali]"},
        {globalUpgradeSet.increasedGreenPower,"{0}% Lisääntynyt vihreä voima (vv)\r\n[Globaali]"},
        {globalUpgradeSet.increasedNuclearPower,"{0}% Lisääntynyt atominen voima (av)\r\n[Globaali]"},
        {globalUpgradeSet.area2DoorOpen,"Avaa ovi laitoksen alaosaan.\r\n[SINUN ALLASI]"},
        {globalUpgradeSet.zipMoversUnlocked,"Aktivoi zipperit"},
        {globalUpgradeSet.exemptCourseFromAtomPrestige,"Atomien ostaminen ei enää nollaa rataa {0}"},
        {globalUpgradeSet.tripleThreatIncrease,"{0}% Lisääntynyt W, VV, ja AV"},
        {globalUpgradeSet.unlockJiggleDrops,"Ota käyttöön Hypyn ja Syöksyn palautumis pallot"},
        {globalUpgradeSet.additionalCDdigits,"Latautumis aika lasketaan {0} kertaa suurempana, kun kerrotaan jäähtymisaika ja GP keskenään."},
        {globalUpgradeSet.compBoostUnlocked,"Radan läpäiseminen tehostaa sitä {0}x {1}s"},
        {globalUpgradeSet.compBoostTime,"Radan läpäiseminen tehostaa sitä {0}s"},
        {globalUpgradeSet.compBoostStrength,"Radan läpäiseminen tehostaa sitä{0}x"},
        {globalUpgradeSet.IncreasedCloneDust,"{0}% lisääntynyt klooni pöly"},
        {globalUpgradeSet.moreRefreshOrbs,"Aktivoi lisää palautumis palloja"},
        {globalUpgradeSet.unlockTeleporters,"Aktivoi teleportaaleja"},
        {globalUpgradeSet.makeCourseBuyMax,"Ota käyttöön maksin osto radoilla {0}'s päivitykset"},
        { globalUpgradeSet.redCloneChance,"{0}% vihreden kloonien mahdollisuus muuttua punaisiksi\r\n[excl. c6-10]"},
        { globalUpgradeSet.blueCloneChance,"{0}% sinisten kloonien mahdollisuus radoilla 11+"},
        { globalUpgradeSet.NpCapIsSoftcap,"AV-raja on nyt pehmeä raja."},
        {globalUpgradeSet.compBoostDoublesNP,"AV:n saanti on tuplattu jokaisella radalla jossa on aktiivinen tehostus" },
        {globalUpgradeSet.vmanTime,"Lisää {0}s jokaiseen VMAN-speedruniin" },
        {globalUpgradeSet.startVmanSpeedrun,"Aloita VMAN-speedrun, {0}x kestolla"},
        {globalUpgradeSet.moreWatts,"{0}% Lisää watteja\r\n[Globaali]"},
        {globalUpgradeSet.moreGP,"{0}% Lisää vihreää voimaa\r\n[Globaali]"},
        {globalUpgradeSet.increasedRP, "{0}% Lisääntynyt punainen voima (pv)\r\n[Globaali]" },
        {globalUpgradeSet.moreRP,"{0}% Lisää punaista voimaa\r\n[Globaali]"},
        {globalUpgradeSet.RPcap,"Punaisen voima on rajoitettu {0}pv:n"},
        {globalUpgradeSet.GPAtomsDontResetCourses,"Atomien ostaminen VV:llä ei enää nollaa mitään"},
        {globalUpgradeSet.NpGenerationSpeed,"Generoi AV:ta {0}% nopeammin"},
        {globalUpgradeSet.VmanStartsWithOmniDash,"Aloita VMAN-speedrunit suuntaamattomalla syöksyllä"},
        {globalUpgradeSet.wattPower,"nostaa tuotetut watit potenssiin {0}"},
        {globalUpgradeSet.MoreRpCap,"{0}x lisää pv rajaan"}
    };

    /// <summary>
    /// Czech texts, registered under "cs" in Awake rather than under the CZ used in the field name.
    /// </summary>
    public static Dictionary<globalUpgradeSet, string> CZlocalisedUpgradeNames = new Dictionary<globalUpgradeSet, string>()
    {
        {globalUpgradeSet.cashPerLoop,"{0}% extra wattů\r\n[Globální]"},
        {globalUpgradeSet.fastCloneChance,"{0}% šance na ryclé kolny\r\n[Globální]"},
        {globalUpgradeSet.maxCloneFastness,"+1 maximální rychlost klonů\r\n[Globální]"},
        {globalUpgradeSet.bigCloneChance,"{0}% šance na zvětšení klonů\r\n[Globální]" },
        {globalUpgradeSet.maxCloneBigness,"+1 maximální velikost klonů\r\n[Globální]"},
        {globalUpgradeSet.openGate,"Otevřít bránu"},
        {globalUpgradeSet.unlockPrestige,"Vzbudit sílu sochy"},
        {globalUpgradeSet.cloneMult,"Získej +0.2 násobič klonů\r\n[Globální]"},
        {globalUpgradeSet.spawnNewAtom,"Reset W a dráhových vylepšení na vyrobení atomu"},
        {globalUpgradeSet.atomLevelChance,"Obětuj urychlovač atomů. {0}% chance for +1 atom level"},
        {globalUpgradeSet.greenCloneClance,"{0}% šance na zelené klony"},
        {globalUpgradeSet.treeGrowth,"Zasaď vylepšovací strom"},
        {globalUpgradeSet.increasedWatts,"{0}% navýšení wattů (w)\r\n[GLOBÁLNÍ]"},
        {globalUpgradeSet.increasedGreenPower,"{0}% navýšení zelené energie (gp)\r\n[GLOBÁLNÍ]"},
        {globalUpgradeSet.increasedNuclearPower,"{0}% navýšení atomové energie (np)\r\n[GLOBÁLNÍ]"},
        {globalUpgradeSet.area2DoorOpen,"Otevřít dveře nižšího zařízení\r\n[POD TEBOU]"},
        {globalUpgradeSet.zipMoversUnlocked,"Aktivace zip-liny"},
        {globalUpgradeSet.exemptCourseFromAtomPrestige,"Nakupování atomů nadále neresetuje tratě {0}"},
        {globalUpgradeSet.tripleThreatIncrease,"{0}% Navýšní W, ZE, and AE"},
        {globalUpgradeSet.unlockJiggleDrops,"Zapnutí orbů doplňujících Skoky a Dash"},
        {globalUpgradeSet.additionalCDdigits,"KP se počítá {0}krát více, když násobí KP a ZE"},
        {globalUpgradeSet.compBoostUnlocked,"Dokončení trasy ji znásobí {0}krát na {1}s"},
        {globalUpgradeSet.compBoostTime,"Dokončení trasy ji posílí na {0}s"},
        {globalUpgradeSet.compBoostStrength,"Dokončení trasy ji znásobí {0}krát"},
        {globalUpgradeSet.IncreasedCloneDust,"{0}% zvýšní Klonového Prášku"},
        {globalUpgradeSet.moreRefreshOrbs,"Aktivuje více doplňujících orbů"},
        {globalUpgradeSet.unlockTeleporters,"Aktivuje teleportéry"},
        {globalUpgradeSet.makeCourseBuyMax,"Dovolí kupomat max vylepšení na trase {0}"},
        {globalUpgradeSet.redCloneChance, "{0}% šance na přeměnu zelených klonů na červené\r\n[excl. c6-10]" },
        {globalUpgradeSet.blueCloneChance, "{0}% šance na modré klony na trasách 11+" },
        {globalUpgradeSet.NpCapIsSoftcap, "AE kapacita má měkký strop" },
        {globalUpgradeSet.compBoostDoublesNP, "Získávání AE je zdvojnásobeno za každou trasu s aktivním posílením" },
        {globalUpgradeSet.vmanTime, "Přidá {0}s každému VMAN speedrunu" },
        {globalUpgradeSet.startVmanSpeedrun, "Start a VMAN speedrun, with {0}x duration" },
        {globalUpgradeSet.moreWatts, "{0}% Více wattů\r\n[GLOBÁLNÍ]" },
        {globalUpgradeSet.moreGP, "{0}% Více Zelené Energie\r\n[GLOBÁLNÍ]" },
        {globalUpgradeSet.increasedRP, "{0}% Zvýšení Červené Energie (rp)\r\n[GLOBÁLNÍ]" },
        {globalUpgradeSet.moreRP,"{0}% Více Červené Energie\r\n[GLOBÁLNÍ]" },
        {globalUpgradeSet.RPcap,"Červená energie má capacitu {0}ČE" },
        {globalUpgradeSet.GPAtomsDontResetCourses,"Kupování atomů se Zelenou Energií nic neresetuje" },
        {globalUpgradeSet.NpGenerationSpeed,"Generuj AE {0}% rychleji"},
        {globalUpgradeSet.VmanStartsWithOmniDash,"Začni VMAN speedruny s omnidirecionalním Dashem"},
        {globalUpgradeSet.wattPower,"Umocni generaci Wattů na {0}tou"},
        {globalUpgradeSet.MoreRpCap,"{0}krát kapaci ČE"}
    };
    /// <summary>
    /// Romanian texts under "ro", keyed by the same enum as the other tables.
    /// </summary>
    public static Dictionary<globalUpgradeSet, string> ROlocalisedUpgradeNames = new Dictionary<globalUpgradeSet, string>()
    {
        {globalUpgradeSet.cashPerLoop,"{0}% wați extra\r\n[Global]"},
        {globalUpgradeSet.fastCloneChance,"{0}% șansă de accelerare a clonei\r\n[Global]"},
        {globalUpgradeSet.maxCloneFastness,"+1 rang maxim de viteză al clonelor\r\n[Global]"},
        {globalUpgradeSet.bigCloneChance,"{0}% șansă de mărire a clonei\r\n[Global]" },
        {globalUpgradeSet.maxCloneBigness,"+1 maximum clone size tier\r\n[Global]"},
        {globalUpgradeSet.openGate,"Deschide poarta"},
        {globalUpgradeSet.unlockPrestige,"Trezește puterea statuii"},
        {globalUpgradeSet.cloneMult,"Primește '+0.2 multiplicator de clone\r\n[Global]"},
        {globalUpgradeSet.spawnNewAtom,"Resetează W și actualizările de curse ca să produci un atom"},
        {globalUpgradeSet.atomLevelChance,"Dă prestige la acceleratorul de particule. {0}% șansă pentru +1 nivel de atomi"},
        {globalUpgradeSet.greenCloneClance,"{0}% șansă pentru clone verz"},
        {globalUpgradeSet.treeGrowth,"Plantează copacul de actualizări"},
        {globalUpgradeSet.increasedWatts,"{0}% Mai mulți wați (w)\r\n[GLOBAL]"},
        {globalUpgradeSet.increasedGreenPower,"{0}% Mai multă putere verde  (gp)\r\n[GLOBAL]"},
        {globalUpgradeSet.increasedNuclearPower,"{0}% Mai multă putere nucleară (np)\r\n[GLOBAL]"},
        {globalUpgradeSet.area2DoorOpen,"Deschide ușa către sectiunea joasă a facilitați\r\n[BELOW YOU]"},
        {globalUpgradeSet.zipMoversUnlocked,"Activează mutătoarele-zip"},
        {globalUpgradeSet.exemptCourseFromAtomPrestige,"Cumpărând atomi nu mai resetează curse{0}"},
        {globalUpgradeSet.tripleThreatIncrease,"{0}% Increased W, PUV, and PUN"},
        {globalUpgradeSet.unlockJiggleDrops,"Pornește Globurile de reîmprospătare a săriturilor și dash-urilor"},
        {globalUpgradeSet.additionalCDdigits,"PRC se aplică de {0}x mai mult când multiplică PRC și PUV"},
        {globalUpgradeSet.compBoostUnlocked,"Completând o cursă îi intensifică recompensa de {0}x ori pentru {1}s"},
        {globalUpgradeSet.compBoostTime,"Completând o cursă îi intensifică recompensa pentru {0}s"},
        {globalUpgradeSet.compBoostStrength,"Completând o cursă îi intensifică recompensa de {0}x ori"},
        {globalUpgradeSet.IncreasedCloneDust,"{0}% mai mult praf de clone"},
        {globalUpgradeSet.moreRefreshOrbs,"Activează mai multe globuri de reîmprospătare"},
        {globalUpgradeSet.unlockTeleporters,"Activează  teleportatoarele"},
        {globalUpgradeSet.makeCourseBuyMax,"Pornește cumpărarea maximă pe actualizările cursei {0}'"},
        {globalUpgradeSet.redCloneChance,"{0}% șansă ca clonele verzi să devină clone roșii\r\n[excl. c6-10]" },
        {globalUpgradeSet.blueCloneChance, "{0}% șansă pentru clone albastre in cursele 11+" },
        {globalUpgradeSet.NpCapIsSoftcap, "Maximul de PUN este acum o limită-moale" },
        {globalUpgradeSet.compBoostDoublesNP,"NP gain is doubled for each course with an active boost" },
        {globalUpgradeSet.vmanTime, "Adaugă {0}s la fiecare speedrun VMAN" },
        {globalUpgradeSet.startVmanSpeedrun, "Începe un speedrun VMAN, cu de {0}x ori mai multă durație" },
        {globalUpgradeSet.moreWatts, "{0}% Mai mulți wați\r\n[GLOBAL]" },
        {globalUpgradeSet.moreGP, "{0}% Mai multă putere verde\r\n[GLOBAL]" },
        {globalUpgradeSet.increasedRP, "{0}% Mai multă putere roșie (pur)\r\n[GLOBAL]" },
        {globalUpgradeSet.moreRP,"{0}% Și mai multă putere roșie\r\n[GLOBAL]" },
        {globalUpgradeSet.RPcap,"Puterea roșie este limitată la {0}pur"},
        {globalUpgradeSet.GPAtomsDontResetCourses,"Cumpărând atomi cu PUV nu mai resetează nimic"},
        {globalUpgradeSet.NpGenerationSpeed,"Generează PUN {0}% mai repede "},
        {globalUpgradeSet.VmanStartsWithOmniDash,"Începe un speedrun VMAN cu un dash omni-directional"},
        {globalUpgradeSet.wattPower,"ridică Wații generați la puterea lui {0}"},
        {globalUpgradeSet.MoreRpCap,"De {0}x ori mai mult maxim de PUR "}
    };
     
    /// <summary>
    /// Swedish texts under "sv". The "+0,2" in cloneMult is literal text, so its comma does not
    /// depend on any culture used when formatting arguments.
    /// </summary>
    public static Dictionary<globalUpgradeSet, string> SVlocalisedUpgradeNames = new Dictionary<globalUpgradeSet, string>()
    {
        {globalUpgradeSet.cashPerLoop,"{0}% extra watt\r\n[Global]"},
        {globalUpgradeSet.fastCloneChance,"{0}% Chans till ökad klonhastighet\r\n[Global]"},
        {globalUpgradeSet.maxCloneFastness,"+1 Högsta klonhastighetsnivå\r\n[Global]"},
        {globalUpgradeSet.bigCloneChance,"{0}% Chans till ökad klonstorlek\r\n[Global]" },
        {globalUpgradeSet.maxCloneBigness,"+1 Högsta klonstorleksnivå\r\n[Global]"},
        {globalUpgradeSet.openGate,"Öppna porten"},
        {globalUpgradeSet.unlockPrestige,"Väck statyns kraft"},
        {globalUpgradeSet.cloneMult,"Få +0,2 till klonmultiplikatorn\r\n[Global]"},
        {globalUpgradeSet.spawnNewAtom,"Återställ W- och banuppgraderingarna för att producera en atom"},
        {globalUpgradeSet.atomLevelChance,"Prestigera atomkollideraren. {0}% chans till +1 atomnivå"},
        {globalUpgradeSet.greenCloneClance,"{0}% chans för gröna kloner"},
        {globalUpgradeSet.treeGrowth,"Plantera uppgraderingsträdet"},
        {globalUpgradeSet.increasedWatts,"{0}% mer watt (w)\r\n[GLOBAL]"},
        {globalUpgradeSet.increasedGreenPower,"{0}% mer grön kraft (gp)\r\n[GLOBAL]"},
        {globalUpgradeSet.increasedNuclearPower,"{0}% mer kärnkraft (np)\r\n[GLOBAL]"},
        {globalUpgradeSet.area2DoorOpen,"Öppna dörren till anläggningens nedre del\r\n[UNDER DIG]"},
        {globalUpgradeSet.zipMoversUnlocked,"Aktivera zip-anordningarna"},
        {globalUpgradeSet.exemptCourseFromAtomPrestige,"Att köpa atomer återställer inte längre bana {0}"},
        {globalUpgradeSet.tripleThreatIncrease,"{0}% Ökat W, GK och NK"},
        {globalUpgradeSet.unlockJiggleDrops,"Aktivera återställningsklot för hopp och rusning"},
        {globalUpgradeSet.additionalCDdigits,"KD räknas {0}x gånger mer vid multiplicering av KD och GK"},
        {globalUpgradeSet.compBoostUnlocked,"När du klarar en bana förstärks den {0} gånger i {1} sekunder"},
        {globalUpgradeSet.compBoostTime,"När du klarar en bana förstärks den i {0} sekunder"},
        {globalUpgradeSet.compBoostStrength,"När du klarar en bana förstärks den {0} gånger"},
        {globalUpgradeSet.IncreasedCloneDust,"{0}% mer klondamm"},
        {globalUpgradeSet.moreRefreshOrbs,"Aktivera fler återställningsklot"},
        {globalUpgradeSet.unlockTeleporters,"Aktivera teleportörer"},
        {globalUpgradeSet.makeCourseBuyMax,"Aktivera ”Köp max” för uppgraderingarna på bana {0}"},
        {globalUpgradeSet.redCloneChance,"{0}% chans att gröna kloner blir röda\r\n[excl. c6-10]" },
        { globalUpgradeSet.blueCloneChance, "{0} % chans för blå kloner på bana 11+" },
        { globalUpgradeSet.NpCapIsSoftcap, "NK:s maxgräns är nu en mjuk gräns" },
        { globalUpgradeSet.compBoostDoublesNP,"NK-ökningen fördubblas för varje bana med en aktiv förstärkning" },
        { globalUpgradeSet.vmanTime, "Lägger till {0} sekunder till varje VMAN-speedrun" },
        { globalUpgradeSet.startVmanSpeedrun, "Starta en VMAN-speedrun med {0} gånger så lång varaktighet" },
        { globalUpgradeSet.moreWatts, "{0}% mer watt\r\n[GLOBAL]" },
        { globalUpgradeSet.moreGP, "{0}% mer grön kraft\r\n[GLOBAL]" },
        { globalUpgradeSet.increasedRP, "{0}% mer röd kraft (rk)\r\n[GLOBAL]" },
        { globalUpgradeSet.moreRP,"{0}% Mer röd kraft\r\n[GLOBAL]" },
        { globalUpgradeSet.RPcap,"Röd kraft har en maxgräns på {0} rk" },
        { globalUpgradeSet.GPAtomsDontResetCourses,"Att köpa atomer med GK återställer inte längre något" },
        {globalUpgradeSet.NpGenerationSpeed,"Generera NK {0}% snabbare"},
        { globalUpgradeSet.VmanStartsWithOmniDash,"Starta VMAN-speedruns med en rundriktningsrusning"},
        {globalUpgradeSet.wattPower,"Upphöj genererade watt till potensen {0}"},
        {globalUpgradeSet.MoreRpCap,"{0} gånger högre rk-maxgräns"}
    };

    /// <summary>
    /// Maps a language code to one of the static tables above. It is an instance field, so it is
    /// null until this instance's Awake has run. Keys use the default string comparer, which is
    /// ordinal and case-sensitive, and an unknown code throws KeyNotFoundException when looked up
    /// with the indexer.
    /// </summary>
    public Dictionary<string, Dictionary<globalUpgradeSet, string>> upgradeLocalisations;

    /// <summary>
    /// Sets up the shared state in a fixed order: language map, Steam stat, secrets counter, zeroed
    /// upgrade levels, zeroed balances, clone dust multiplier, then the base Awake.
    /// RecalcCloneDustMult has to come after both dictionaries exist, because it reads CloneDust
    /// and additionalCDdigits.
    /// </summary>
    void Awake()
    {
        // The map holds references to the static tables, not copies. A change made through the map
        // is therefore seen by every reader of the static field as well.
        upgradeLocalisations = new Dictionary<string, Dictionary<globalUpgradeSet, string>>() 
        { 
            {"en",ENlocalisedUpgradeNames},
            {"en-pir",EN_PIRlocalisedUpgradeNames},
            {"es",ESlocalisedUpgradeNames},
            {"pt",PTlocalisedUpgradeNames},
            {"zh",CNslocalisedUpgradeNames},
            {"zh-Hant",CNtlocalisedUpgradeNames},
            {"ja",JAlocalisedUpgradeNames},
            {"ko",KOlocalisedUpgradeNames},
            {"de",DElocalisedUpgradeNames},
            {"pl",PLlocalisedUpgradeNames},
            {"ru",RUlocalisedUpgradeNames},
            {"fr",FRlocalisedUpgradeNames},
            {"fi",FIlocalisedUpgradeNames},
            {"it",ITlocalisedUpgradeNames},
            {"uk",UAlocalisedUpgradeNames},
            {"tr",TRlocalisedUpgradeNames},
            {"ro",ROlocalisedUpgradeNames},
            {"cs",CZlocalisedUpgradeNames},
            {"sv",SVlocalisedUpgradeNames}
        };
        // Steamworks is only called once SteamManager reports that it is initialised, so the rest
        // of Awake still runs without Steam.
        if (SteamManager.Initialized) { 
            // SetStat changes the stat in Steam's local copy. Uploading it needs
            // SteamUserStats.StoreStats, which Awake does not call.
            SteamUserStats.SetStat("Secrets", 0);
        }

        secretsFound = 0;
        // A new dictionary replaces any earlier one, so levels set before this Awake are dropped.
        // Because the field is static, this affects every reader at once.
        globalUpgradeDict = new System.Collections.Generic.Dictionary<globalUpgradeSet, double>();
        // Enum.GetValues yields each member once, so Add never meets a duplicate key here and
        // every member gets a level of 0.
        foreach(globalUpgradeSet globalUp in System.Enum.GetValues(typeof(globalUpgradeSet)))
        {
            globalUpgradeDict.Add(globalUp,0);
        }

        // Same pattern for balances: every Currencies member starts at 0. DoConstantCurrency and
        // RecalcCloneDustMult rely on this to index without a KeyNotFoundException.
        currencyLookup = new System.Collections.Generic.Dictionary<Currencies, double>();
        foreach (Currencies currency in System.Enum.GetValues(typeof(Currencies)))
        {
            currencyLookup.Add(currency, 0);
        }

        // With every balance and level at 0, this sets CloneDustGpCdMult to exactly 1.
        RecalcCloneDustMult();

        // Called last, so the base type's Awake runs only after the static dictionaries and the
        // language map are in place.
        base.Awake();
    }
}
