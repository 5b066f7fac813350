/*
 * Plays the game through typed command lines and asserts on the state that results. Each command
 * is a frame count, optionally with inputs. Stand teleports the player, Hop buys from the box
 * overhead, and the tests then check courses, clones, boxes, currencies and area states. Many
 * tests write straight into the static currency and upgrade dictionaries or into singleton fields,
 * so they can start from a chosen amount instead of earning it. Persistence goes through
 * SaveAndRestart in the same process, or through NewRun, which starts a separate process on the
 * same data folder.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.Rendering.Universal;
using Xunit;
using Cur = globalStats.Currencies;
using GU = globalStats.globalUpgradeSet;
using LU = localUpgrades.localUpgradeSet;

/// <summary>Courses and clones, upgrade boxes, course prestige, the atom collider, the currency HUD,
/// upgrade trees, the trip breaker and the area-1 states; then the rules they rest on.</summary>
public class CourseAndUpgradeTests : GameTest
{
    /// <summary>
    /// Reads and writes the shared static currency table, so assigning it replaces whatever was
    /// earned; tests usually set it to exactly one purchase's worth before a hop.
    /// </summary>
    static double Cash { get => globalStats.currencyLookup[Cur.Cash]; set => globalStats.currencyLookup[Cur.Cash] = value; }
    static globalStats Stats => Singleton<globalStats>.Instance;
    /// <summary>
    /// Passing true includes inactive children, so the clones component is found even when its
    /// object is switched off.
    /// </summary>
    static clonesScript Clones(courseScript c) => c.GetComponentInChildren<clonesScript>(true);
    static upgradeBox Box(string name) => Scenes.Boxes[name];
    /// <summary>
    /// Looks up a named child and reads its TextMeshPro text; a missing child fails with a null
    /// reference rather than an assertion.
    /// </summary>
    static string Text(Component c, string child) => c.transform.Find(child).GetComponent<TMP_Text>().text;
    static string Hud => Scenes.Named["CashText"].GetComponent<TMP_Text>().text;
    /// <summary>
    /// Indexes the course's local upgrade dictionary directly, so an absent key throws instead of
    /// reading as zero.
    /// </summary>
    static double Level(courseScript c, LU up) => c.localUpgradesScript.localUpgradeDict[up];
    /// <summary>
    /// Transform.Find also finds inactive children, which lets tests check activeSelf on objects
    /// that are switched off.
    /// </summary>
    static GameObject Zone1(string path) => Scenes.Zone1.transform.Find(path).gameObject;

    /// <summary>Puts the player at x on the ground (or at y), where walking there would cost many frames.</summary>
    static void Stand(float x, float y = 38) { Scenes.Player.transform.position = new Vector3(x, y, 0); Run("5"); }

    /// <summary>A short hop into the box above the player (it buys on the way up and again after its 0.2 s cooldown).</summary>
    static void Hop() { Run("1 Jump"); Run("45"); }

    /// <summary>Back to the menu through the pause menu (which saves), then continue the save.</summary>
    void SaveAndRestart() { Program.Click("PauseMenu", "changeScene"); Restart(); }

    // ---------------------------------------------------------------- the features, played as the player plays them

    [Fact]
    public void RunningCourse1_ClonesReplayTheRunAndPayCash()
    {
        NewGame();
        // The first 100 frames with Move input start course 1, so the display controller tracks it
        // and the HUD mirrors its timer.
        Run("100 Move=1,0");
        courseScript c = Scenes.Course1;
        Assert.Same(c, Singleton<CurrencyDisplayController>.Instance.currentCourse);
        Assert.Equal(c.currentTimeDisplay.text, Hud);
        // Another 100 frames cross the finish; the controller lets go of the course and the clones
        // store the recorded path.
        Run("100 Move=1,0");
        clonesScript clones = Clones(c);
        Assert.Null(Singleton<CurrencyDisplayController>.Instance.currentCourse);
        Assert.InRange(clones.clonePath.Length, 80, 100);
        Assert.InRange(clones.clonePath[0].x, 0, 60);
        Assert.InRange(clones.clonePath[^1].x, 920, 1000);
        // The timer text is the best path time to two decimals plus "s", e.g. 2.3456 shows as
        // "2.35s".
        Assert.Equal(clones.pathLength.ToString("0.00") + "s", c.currentTimeDisplay.text);
        Run("150");
        // Only multiples of 5 can appear, because every clone pass pays the same rounded-up
        // amount.
        Assert.True(Cash >= 5 && Cash % 5 == 0, "each clone pays ceil(50 x 0.1) = 5, got " + Cash);
        // Without the completion-boost upgrades, finishing a run starts no boost.
        Assert.Equal(0, c.compBoostTimeLeft);
        Assert.EndsWith("<size=85%>w</size>/s", c.rewardDisplay.text);
    }

    [Fact]
    public void HittingABox_TakesCashRaisesLevelPriceAndTexts()
    {
        NewGame();
        // Ten cash covers the first cashPerLoop price of 8, leaving 2.
        Cash = 10;
        Stand(1680);
        Hop();
        upgradeBox box = Box("C1 cashPerLoop");
        Assert.Equal(2, Cash);
        Assert.Equal(1, Level(Scenes.Course1, LU.cashPerLoop));
        // The price steps from 8 to 13, and the box's Cost text is reformatted with the cash
        // suffix.
        Assert.Equal(13, box.upgradeCost);
        Assert.Equal("13<size=85%>w</size>", Text(box, "Cost"));
        Assert.Equal("2x base reward", Text(box, "Name"));
        // One level doubles course 1's base reward from 50 to 100.
        Assert.Equal(100, Scenes.Course1.reward);
    }

    [Fact]
    public void Course2Prestige_RaisesCourse1RewardTierAndCaps()
    {
        NewGame("Course2Button");
        // Exactly the prestige price, so the hop empties cash and deactivates the box.
        Cash = 20000;
        Run("245 Move=1,0");
        Run("10");
        Hop();
        Assert.Equal(0, Cash);
        Assert.False(Box("C2 prestige").isActive);
        Assert.Equal(1.5, Scenes.Course1.rewardTier);
        // Reward is 50 × 10^rewardTier, so a tier of 1.5 gives about 1581.14.
        Assert.Equal(50 * Math.Pow(10, 1.5), Scenes.Course1.reward, 6);
        Assert.Equal(15, Box("C1 cloneCount").Cap);
        Assert.True(Box("C1 cloneCount").buyMax);
        Assert.Equal(10, Box("C1 global cloneMult").Cap);
        // After prestige, course 1 shows no prestige box, even among inactive children.
        Assert.DoesNotContain(Scenes.Course1.GetComponentsInChildren<upgradeBox>(true), b => b.upgrade == LU.prestige);
    }

    [Fact]
    public void BoughtAtomsFuseAndMakeNuclearPowerEachStep()
    {
        NewGame();
        Stand(9150);
        for (int i = 0; i < 3; i++)
        {
            // Each pass funds exactly one atom at its current price, which may have risen after
            // the previous buy.
            Cash = Box("Atom box").upgradeCost;
            Hop();
        }
        Run("30");
        Assert.Equal(3, Stats.AtomCountInTermsOfWhiteAtoms);
        // Three fused white atoms leave one atom by gross count, worth 0.11 effective.
        Assert.Equal(0.11, Stats.effectiveAtomCount, 6);
        Assert.Equal(1, Stats.grossAtomCount);
        // The tick is effective × (1 + whiteAtoms/60) = 0.11 × 1.05 = 0.1155, and the cap is 6000
        // ticks, or 693.
        Assert.Equal(0.11 * (1 + 3 / 60.0), Stats.NPrewardPerTick, 6);
        Assert.Equal(Stats.NPrewardPerTick * 6000, Stats.NPrewardCap, 6);
        double np = globalStats.currencyLookup[Cur.AtomicPower];
        // Includes the one NP paid per bought atom plus at least 1000 ticks paid on the first
        // fusion.
        Assert.True(np > 3 + Stats.NPrewardPerTick * 1000, "one NP per atom and 1000 ticks for the first fusion, got " + np);
        Run("30");
        Assert.Equal(Stats.NPrewardPerTick, Stats.lastAppliedNpRewardPerTick);
        // Thirty more frames must add between 24 and 26 ticks' worth of NP.
        Assert.InRange(globalStats.currencyLookup[Cur.AtomicPower] - np, 24 * Stats.NPrewardPerTick, 26 * Stats.NPrewardPerTick);
        Assert.StartsWith("9<size=85%></size>", Zone1("NPDisplay/NextTier").GetComponent<TMP_Text>().text);
    }

    [Fact]
    public void HudShowsCashWithSuffixAndColour_AndSwapsPanels()
    {
        NewGame();
        Cash = 1234;
        Run("60");
        // 1234 is divided by 1000 and shown to two decimals with the K magnitude letter in front
        // of the cash marker.
        Assert.Equal("1.23<size=85%>Kw</size>", Hud);
        Assert.Equal(CashDisplay.currencyColours[Cur.Cash], Scenes.Named["CashText"].GetComponent<TMP_Text>().color);
        Transform mini = Scenes.Named["MiniDisplay"].transform, full = Scenes.Named["FullDisplay"].transform;
        Assert.Equal(0, mini.localPosition.y, 1);
        // With only cash owned, one swap slides the mini panel up to y 400.
        Run("1 SwapCurrencyDisplay");
        Run("30");
        Assert.Equal(400, mini.localPosition.y, 1);
        globalStats.currencyLookup[Cur.GreenPower] = 5;
        // Owning green power changes what the second swap does: the full panel moves to y 0 while
        // the mini panel stays at 400.
        Run("1 SwapCurrencyDisplay");
        Run("30");
        Assert.Equal(0, full.localPosition.y, 1);
        Assert.Equal(400, mini.localPosition.y, 1);
    }

    [Fact]
    public void PlantedTreeGrows_AndComesBackFromASaveAsSaved()
    {
        NewGame();
        SaveAndRestart();   // the tree box is saved before its segment ever woke
        // Enough for the plant box and the tree box purchases that follow; 1300 should remain.
        Cash = 5000;
        Stand(8250);
        Hop();
        Run("250");
        // About 250 frames after planting, the first segment's ground collider is on and can be
        // stood upon.
        Assert.True(Zone1("Tree/Segment0/Land").GetComponent<Collider2D>().enabled);
        Stand(8400, 403);
        Run("25");
        // Standing on the grown segment for 25 frames grows a second one.
        Assert.Equal(new[] { 0, 1 }, Scenes.Tree.GrownSegments);
        Assert.Equal(3, Box("Tree box").TimesUsed);
        SaveAndRestart();
        Assert.Equal(new[] { 0, 1 }, Scenes.Tree.GrownSegments);
        Assert.True(Zone1("Tree/Segment0").activeSelf && Zone1("Tree/Segment1").activeSelf);
        Assert.Equal(1, Box("Plant tree box").TimesUsed);
        Assert.False(Box("Plant tree box").isActive);
        upgradeBox box = Box("Tree box");
        Assert.Equal(3, box.TimesUsed);
        // After three uses the tree box costs 4000 and is capped at 10.
        Assert.Equal(4000, box.upgradeCost);
        Assert.Equal(10, box.Cap);
        Assert.Equal(1300, Cash);
    }

    [Fact]
    public void TripBreaker_LightsGoOut_AreasRelightAsFixed_AndStateSaves()
    {
        NewGame("Course2Button");
        // Exactly the breaker's price, so buying it empties cash.
        Cash = 50000;
        Stand(6540);
        Hop();
        Assert.Equal(globalStats.area1states.tripBreaker, Stats.currentA1State);
        Assert.False(Scenes.Named["GlobalLight"].activeSelf);
        Assert.Equal(0, Cash);
        Assert.Equal("CIRCUIT BROKEN", Scenes.Course1.currentTimeDisplay.text);
        // The breaker also sets course 2's tier and reward tier to 2.0 and 2.5.
        Assert.Equal((2.0, 2.5), (Scenes.Course2.tier, Scenes.Course2.rewardTier));
        upgradeBox lights = Box("C2 movement dash");
        Assert.Equal(LU.activateNextBreakerLights, lights.upgrade);
        Assert.Equal(15000, lights.upgradeCost);   // five times the dash box's reset price
        Cash = lights.upgradeCost;
        Stand(6000);
        Hop();
        // Buying the lights box marks fixedAreas[1] and turns on Area2Lights.
        Assert.True(Scenes.Breaker.fixedAreas[1]);
        Assert.True(Zone1("AreaLights/Area2Lights").activeSelf);
        SaveAndRestart();
        Assert.Equal(globalStats.area1states.tripBreaker, Stats.currentA1State);
        Assert.False(Scenes.Named["GlobalLight"].activeSelf);
        Assert.True(Zone1("AreaLights/Area0Lights").activeSelf && Zone1("AreaLights/Area2Lights").activeSelf);
        // After reload, area 1's light comes back at intensity 0.9 while the breaker state
        // persists.
        Assert.Equal(0.9f, Zone1("AreaLights/Area1Lights/Light").GetComponent<Light2D>().intensity, 3);
        // On reload, course 1's wall-jump box also sells the next breaker lights.
        Assert.Equal(LU.activateNextBreakerLights, Box("C1 movement wallJump").upgrade);
    }
    [Fact]
    public void TripBreaker_ContinuedInANewRun_KeepsTheLightsBoxPriceAndTheBoxesItShowed()
    {
        NewGame("Course2Button");
        Cash = 50000;
        Stand(6540);
        Hop();
        // Course 1's lights box costs 3000 once the breaker has tripped.
        Assert.Equal(3000, Box("C1 movement wallJump").upgradeCost);
        Assert.True(Box("Emergency lights box").gameObject.activeSelf);
        // 3140 pays 3000 for the lights box, 40 for the double jump and 50 for the emergency
        // lights, which leaves 140 after the first buy and 50 at the end.
        Cash = 3140;
        Scenes.Player.respawnPoint = new Vector2(2400, 50);   // the new run starts under course 1's lights box
        Program.Click("PauseMenu", "changeScene");
        // Buy the lights box, the double jump box (x 2900), then jump over the spikes and air-jump into the emergency lights box (x 8700).
        string[] run = NewRun("20", "click MenuCanvas changeScene", "100", "1 Jump", "45", "60 Move=1,0", "1 Jump", "45",
            "458 Move=1,0", "8 Move=1,0 Jump", "231 Move=1,0", "20 Jump", "5", "20 Jump", "45");
        // Only lines starting with "[" are kept, so the indexes count status lines, not input
        // lines.
        Assert.EndsWith("| Cash=140", run[5]);
        Assert.EndsWith("| Cash=50", run[^1]);
    }

    // ---------------------------------------------------------------- courses and clones

    [Fact]
    public void ClonesKeepTheBestRun_ARespawnAbandonsARun()
    {
        NewGame();
        courseScript c = Scenes.Course1;
        clonesScript clones = Clones(c);
        Run("100 Move=1,0");
        // A quick reset mid-run abandons it: no tracked course, an empty timer and no path are
        // stored.
        Run("1 QuickReset");
        Run("5");
        Assert.Null(Singleton<CurrencyDisplayController>.Instance.currentCourse);
        Assert.Equal("", c.currentTimeDisplay.text);
        Assert.StartsWith("0<size=85%>w", Hud);
        Assert.Equal(0, clones.pathLength);
        Run("50 Move=1,0"); Run("20"); Run("90 Move=1,0");
        float slow = clones.pathLength;
        // The 20-frame stop makes this run longer than 2.1 s; it is still kept because it is the
        // only finished run.
        Assert.True(slow > 2.1f, "a run with a stop finishes first and is kept: " + slow);
        // Stand puts the player back before the start line so a new run can begin.
        Stand(250);
        Run("130 Move=1,0");
        float fast = clones.pathLength;
        // A straight 130-frame run must beat the kept run by more than 0.2 s to replace it.
        Assert.True(fast < slow - 0.2f, "a faster run replaces it: " + fast);
        Stand(250);
        Run("50 Move=1,0"); Run("20"); Run("90 Move=1,0");
        Assert.Null(Singleton<CurrencyDisplayController>.Instance.currentCourse);
        // Repeating the slow run leaves the stored time unchanged, so only faster runs replace the
        // kept one.
        Assert.Equal(fast, clones.pathLength);
    }

    [Fact]
    public void ARunFinishedFacingLeft_SendsEachCloneKillBurstLeft()
    {
        NewGame();
        // Over the finish line with a jump, then back into it walking left.
        foreach (string line in new[] { "125 Move=1,0", "30 Move=1,0 Jump", "30 Move=1,0", "40 Move=-1,0" }) Run(line);
        Transform burst = Clones(Scenes.Course1).transform.Find("CloneKillPS");
        for (int kills = 1; kills <= 2; kills++)
        {
            // Waits up to 400 frames for each kill's payout of 5 and checks that the burst is
            // mirrored along x every time.
            for (int i = 0; i < 400 && Cash < 5 * kills; i++) Run("1");
            Assert.Equal(new Vector3(-1, 1, 1), burst.localScale);
        }
    }

    [Fact]
    public void CompletionBoost_MultipliesClonePay_AndDoublesNpWhileItRuns()
    {
        NewGame();
        // Level 1 of each boost upgrade is enough to give a bonus of 2.5 and a window of about 30
        // s.
        globalStats.globalUpgradeDict[GU.compBoostUnlocked] = 1;
        globalStats.globalUpgradeDict[GU.compBoostStrength] = 1;
        globalStats.globalUpgradeDict[GU.compBoostDoublesNP] = 1;
        // A fixed tick of 1 and a huge cap make the applied NP rate show the boost factor
        // directly.
        Stats.NPrewardPerTick = 1;
        Stats.NPrewardCap = 1e9;
        Run("200 Move=1,0");
        courseScript c = Scenes.Course1;
        Assert.Equal(2.5, c.compBoostBonus);
        Assert.InRange(c.compBoostTimeLeft, 29, 30);
        Assert.Equal(2, Stats.EffectOfNpCompBoost);
        Assert.Equal(2, Stats.lastAppliedNpRewardPerTick);
        Run("120");
        // A boosted clone pays ceil(5 × 2.5) = ceil(12.5) = 13.
        Assert.Equal(13, Cash);
        // Shortening the remaining time lets the boost expire within 5 frames, which returns both
        // NP values to 1.
        c.compBoostTimeLeft = 0.05;
        Run("5");
        Assert.Equal(0, c.compBoostTimeLeft);
        Assert.Equal(1, Stats.EffectOfNpCompBoost);
        Assert.Equal(1, Stats.lastAppliedNpRewardPerTick);
    }

    [Fact]
    public void ClonesOffScreen_PayAtOnceThenPerSecondAtTheSameRate()
    {
        NewGame();
        Run("200 Move=1,0");
        Stand(2600);
        // Standing 2600 away takes course 1's clones off screen.
        Assert.False(Clones(Scenes.Course1).onScreen);
        Run("70");
        Assert.Equal(5, Cash);
        Run("125");
        // Off screen, the first payout of 5 is immediate; then each second pays ceil(5 /
        // pathLength), e.g. a 2.0 s path gives ceil(2.5) = 3, so 5 + 2×3 = 11.
        Assert.Equal(5 + 2 * Math.Ceiling(5 / Clones(Scenes.Course1).pathLength), Cash);
    }

    [Fact]
    public void CourseProgress_SurvivesASaveAndANewStart()
    {
        NewGame();
        Run("200 Move=1,0");
        Cash = 10;
        Stand(1680);
        Hop();
        clonesScript clones = Clones(Scenes.Course1);
        (int points, float time) = (clones.clonePath.Length, clones.pathLength);
        SaveAndRestart();
        courseScript c = Scenes.Course1;
        clones = Clones(c);
        // A continued save does not run the course's first-time setup, and the tutorial text stays
        // gone.
        Assert.False(c.init);
        Assert.Null(GameObject.Find("TutorialText"));
        Assert.Equal(1, Level(c, LU.cashPerLoop));
        Assert.Equal((1, 13.0), (Box("C1 cashPerLoop").TimesUsed, Box("C1 cashPerLoop").upgradeCost));
        Assert.Equal((points, time), (clones.clonePath.Length, clones.pathLength));
        Assert.Equal(time.ToString("0.00") + "s", c.currentTimeDisplay.text);
        Assert.Equal(100, c.reward);
        Run("130");
        // The leftover 2 plus one clone payout of ceil(100 × 0.1) = 10.
        Assert.Equal(2 + 10, Cash);
    }

    [Fact]
    public void AtomPrestige_ResetsCoursesButKeepsTheirRuns_ExemptCourseUntouched()
    {
        NewGame();
        Run("200 Move=1,0");
        Cash = 10;
        Stand(1680);
        Hop();
        float time = Clones(Scenes.Course1).pathLength;
        // The flag and the level are set by hand so that the prestige has an exempt course to
        // leave alone.
        Scenes.Course2.exemptFromAtomPrestige = true;
        Scenes.Course2.localUpgradesScript.localUpgradeDict[LU.cashPerLoop] = 2;
        Stand(9150);
        Cash = 1000;
        // 1000 is the atom box's price here; buying it performs the atom prestige.
        Hop();
        Assert.Equal(0, Cash);
        Assert.Equal(0, Level(Scenes.Course1, LU.cashPerLoop));
        // The reset returns the box to zero uses and its base price of 8, while the best run's
        // time is kept.
        Assert.Equal((0, 8.0), (Box("C1 cashPerLoop").TimesUsed, Box("C1 cashPerLoop").upgradeCost));
        Assert.Equal(0, Clones(Scenes.Course1).cloneCount);
        Assert.Equal(time, Clones(Scenes.Course1).pathLength);
        Assert.Equal(50, Scenes.Course1.reward);
        Assert.Equal(2, Level(Scenes.Course2, LU.cashPerLoop));
    }

    // ---------------------------------------------------------------- upgrade boxes

    [Fact]
    public void MovementBox_UnlocksOnce_ThenItsCapStopsPurchases()
    {
        NewGame();
        Cash = 100;
        int airJumps = Scenes.Player.maxAirJumps;
        Stand(2900);
        // The double jump costs 40 (100 leaves 60) and adds one air jump.
        Hop();
        upgradeBox box = Box("Double jump box");
        Assert.True(Scenes.Player.doubleJumpUnlocked);
        Assert.Equal(airJumps + 1, Scenes.Player.maxAirJumps);
        Assert.Equal(60, Cash);
        Assert.False(box.isActive);
        Assert.Equal("MAX", Text(box, "Cost"));
        // A second hop buys nothing because the box is at its cap, so uses, cash and air jumps are
        // unchanged.
        Hop();
        Assert.Equal((1, 60.0, airJumps + 1), (box.TimesUsed, Cash, Scenes.Player.maxAirJumps));
    }

    [Fact]
    public void BuyMax_ShowsWhatIsAffordable_AndOneHitBuysItAll()
    {
        NewGame();
        // Enables buy-max by hand, before anything normally unlocks it.
        Scenes.Course1.EnableBuyMax();
        Stand(1500);
        Run("30");
        upgradeBox box = Box("C1 cloneCount");
        Assert.Equal("5<size=85%>w</size>", Text(box, "Cost"));
        // The BuyMax label stays hidden while nothing is affordable.
        Assert.False(box.transform.Find("BuyMax").gameObject.activeSelf);
        Cash = 40;
        Run("30");
        Assert.Equal("Buy 3", Text(box, "BuyMax"));
        Assert.Equal("24<size=85%>w</size>", Text(box, "Cost"));
        Hop();
        Assert.Equal(3, box.TimesUsed);
        // One hit buys three levels priced 5, 8 and 12, leaving 15; the next price is 18.
        Assert.Equal(40 - 5 - 8 - 12, Cash);
        Assert.Equal(18, box.upgradeCost);
        // Three bought clones on top of the starting one give 4.
        Assert.Equal(4, Clones(Scenes.Course1).cloneCount);
    }

    [Fact]
    public void Overgrowth_SetsArea1CourseTiersAndCaps_AndSurvivesANewStart()
    {
        NewGame();
        // Green power is set to cover the overgrowth box at x 9800.
        globalStats.currencyLookup[Cur.GreenPower] = 1000;
        Stand(9800);
        Hop();
        Assert.Equal(globalStats.area1states.Overgrown, Stats.currentA1State);
        Assert.True(Stats.Zone2toZone1PathOpen);
        Assert.True(Box("RP atom box").gameObject.activeSelf);
        Assert.False(Box("C1 movement wallJump").gameObject.activeSelf);
        Assert.Equal((20, true), (Box("C1 cloneCount").Cap, Box("C1 cloneCount").buyMax));
        Assert.Equal(24, Box("C2 cloneCount").Cap);
        SaveAndRestart();
        Assert.Equal(globalStats.area1states.Overgrown, Stats.currentA1State);
        Assert.True(Scenes.Named["Overgrowth"].activeSelf);
        Assert.False(Scenes.Named["NormalDecor"].activeSelf);
        Assert.Equal((9.45, 6.6), (Scenes.Course1.tier, Scenes.Course1.rewardTier));
        // Course 2's tier is rounded to 9 places before the comparison because its stored value is
        // not exactly 13.05.
        Assert.Equal((13.05, 7.6), (Math.Round(Scenes.Course2.tier, 9), Scenes.Course2.rewardTier));
        Assert.Equal((20, 1.01), (Box("C1 cloneCount").Cap, Box("C1 cloneCount").upgradePowerScaleFactor));
        // The price is 5 × 10^tier, so 5 × 10^9.45 ≈ 1.41e10.
        Assert.Equal(5 * Math.Pow(10, 9.45), Box("C1 cloneCount").upgradeCost, 1);
        Assert.Equal(24, Box("C2 cloneCount").Cap);
    }

    // ---------------------------------------------------------------- atom collider and nuclear power

    [Fact]
    public void AtomTierChance_CarriesOver_AndNpIncomeFollowsCapSoftCapSpeedAndBoost()
    {
        NewGame();
        // With this chance level, one of the two bought atoms arrives a tier up, so they count as
        // 1 + 3 white atoms.
        globalStats.globalUpgradeDict[GU.atomLevelChance] = 2;
        Scenes.AtomCollider.BuyNewAtom();
        Scenes.AtomCollider.BuyNewAtom();
        Run("40");
        Assert.Equal(1 + 3, Stats.AtomCountInTermsOfWhiteAtoms);
        Assert.Equal(0, Scenes.AtomCollider.atomTierUpCounter);
        double tick = Stats.NPrewardPerTick, cap = Stats.NPrewardCap;
        // 0.111 × (1 + 4/60) ≈ 0.1184 NP per tick.
        Assert.Equal(0.111 * (1 + 4 / 60.0), tick, 6);
        // Sets NP, runs one constant-currency step and checks the rate that step applied.
        void Step(double np, double expected)
        {
            globalStats.currencyLookup[Cur.AtomicPower] = np;
            Stats.DoConstantCurrency();
            Assert.Equal(expected, Stats.lastAppliedNpRewardPerTick, 9);
        }
        Step(cap / 2, tick);
        // At the cap the hard cap stops income completely.
        Step(cap, 0);
        globalStats.globalUpgradeDict[GU.NpGenerationSpeed] = 1;
        // The speed upgrade doubles the tick below the cap.
        Step(cap / 2, 2 * tick);
        globalStats.globalUpgradeDict[GU.NpCapIsSoftcap] = 1;
        // With the soft cap at twice the cap, the doubled tick is divided by 8, e.g. 0.2368 / 8 ≈
        // 0.0296.
        Step(2 * cap, 2 * tick / 8);
        Stats.EffectOfNpCompBoost = 2;
        // The boost effect alone changes nothing until compBoostDoublesNP is owned; then it
        // doubles the rate again.
        Step(2 * cap, 2 * tick / 8);
        globalStats.globalUpgradeDict[GU.compBoostDoublesNP] = 1;
        Step(2 * cap, 2 * 2 * tick / 8);
    }

    // ---------------------------------------------------------------- currency formatting

    [Fact]
    public void CurrencyAmounts_GetMagnitudeLetters_LocaleMarkersAndColours()
    {
        NewGame();
        void Check(double amount, Cur currency, string expected)
        {
            var (text, colour) = CashDisplay.updateCashDisplay(amount, currency);
            Assert.Equal(expected, text);
            // regularNumber is the one currency expected in plain black.
            Assert.Equal(currency == Cur.regularNumber ? Color.black : CashDisplay.currencyColours[currency], colour);
        }
        Check(2.5e6, Cur.GreenPower, "2.50<size=85%>Mgp</size>");
        Check(3e9, Cur.Cash, "3.00<size=85%>Gw</size>");
        Check(4e12, Cur.RedPower, "4.00<size=85%>Trp</size>");
        Check(1e15, Cur.Cash, "1.00<size=85%>Pw</size>");
        // From 1e18 upward, an exponent replaces the magnitude letter.
        Check(1.5e18, Cur.Cash, "1.50e18<size=85%>w</size>");
        Check(0.5, Cur.AtomicPower, "0.50<size=85%>np</size>");
        // Clone dust is shown as a whole number: 2.6 rounds to 3.
        Check(2.6, Cur.CloneDust, "3<size=85%>cd</size>");
        Check(12, Cur.regularNumber, "12<size=85%></size>");
        Cash = -5;
        Check(0, Cur.Cash, "0<size=85%>w</size>");
        // Displaying cash after it went negative also writes it back as 0.
        Assert.Equal(0, Cash);
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.GetLocale("cs");
        // The Czech locale replaces the cash marker, and the HUD picks up the change within 60
        // frames.
        Check(7, Cur.Cash, "7<size=85%>p</size>");
        Cash = 1234;
        Run("60");
        Assert.Equal("1.23<size=85%>Kp</size>", Hud);
    }
}
