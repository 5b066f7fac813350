/*
 * Runs one in-world purchase box. When a player collider touches it, it spends a currency to raise
 * a local course upgrade, a global upgrade or a movement ability, and the price then grows by an
 * add, power and multiply step. Start sets the cap and price from TimesUsed and the course tier.
 * OnEnable starts timed refreshes of the multibuy count and of the affordable sprite.
 * OnTriggerStay2D drives buyUpgrade, which calls DoBuyUpgrade once or, in buy-max mode, over
 * several frames. DoBuyUpgrade writes the effect into the shared globalStats or localUpgrades
 * dictionaries, and prestige paths reset boxes through onPrestige, BoostOldCourses and
 * doNewAtomPrestige.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Steamworks;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using static Unity.Mathematics.math;
using UnityEngine.UI;

using TMPro;
using UnityEngine.EventSystems;

public class upgradeBox : MonoBehaviour
{
	/// <summary>
	/// Chooses the effect family. GLOBAL routes to globalUpgrade, Movement routes to
	/// movementUpgrade, and any other value is a key into the parent localUpgrades dictionaries.
	/// </summary>
	public localUpgrades.localUpgradeSet upgrade;
	public globalStats.globalUpgradeSet globalUpgrade;
	public bool visible;
	/// <summary>
	/// Becomes false once TimesUsed reaches Cap or after a one-shot effect. Inactive boxes refuse
	/// purchases and keep the grey look that deactivate sets.
	/// </summary>
	public bool isActive = true;
	/// <summary>
	/// Key into globalStats.currencyLookup, used for both the affordability checks and the
	/// deduction.
	/// </summary>
	[SerializeField] private globalStats.Currencies upgradeCurrency;
	/// <summary>
	/// When set and neverBuyMax is not, one hit buys as many levels as GetNumPlayerCouldBuy allows,
	/// and the price label shows their summed cost.
	/// </summary>
	[SerializeField] public bool buyMax = false;
	[SerializeField] public bool neverBuyMax = false;
	/// <summary>
	/// Cached first item of GetNumPlayerCouldBuy, refreshed by updateMultibuyText and at the start
	/// of a buy-max run. setBoxText shows it only when it is above 1.
	/// </summary>
	private int estimatedNumCanBuyRn = 0;
	/// <summary>
	/// Read by onPrestige. Instead of resetting, an exempt box adds TimesUsed times effectMult to
	/// its local upgrade level and keeps its count and price.
	/// </summary>
	public bool ExemptFromPrestige = false;
	/// <summary>
	/// Exponent applied to the price after upgradeAddFactor is added. With 1 the step is purely
	/// additive and multiplicative.
	/// </summary>
	public double upgradePowerScaleFactor = 1;
	
	/// <summary>
	/// Each value selects one label in setBoxText and one effect in DoBuyUpgrade, usually applied
	/// to the Movement component of the touching collider.
	/// </summary>
	public enum movementUpgrades
	{
		dash,
		wallJump,
		doubleJump,
		swapBlocksOnce,
		unlockBlockSwap,
		endDemo,
		OmniDash,
		freeVmanOmnidash,
	}

	[SerializeField] public movementUpgrades movementUpgrade;

	[Header("Upgrade cost and scaling")]
	public double baseUpgradeCost;
	/// <summary>
	/// Current price. It starts as baseUpgradeCost times 10 to the power of course tier plus
	/// TierMod, then grows after each purchase.
	/// </summary>
	public double upgradeCost;
	/// <summary>
	/// The next price is the ceiling of pow(price + upgradeAddFactor, upgradePowerScaleFactor) *
	/// upgradeScaleFactor. Global boxes round to nearest instead of up.
	/// </summary>
	public double upgradeScaleFactor;
	public double upgradeAddFactor;
	/// <summary>
	/// Inspector Cap captured in Start. Cap is then derived as round(baseCap * baseCapMult), for
	/// example 30 * 1.5 = 45.
	/// </summary>
	public int baseCap;
	[Header("Cap")]
	public int Cap = 30;
	public double baseCapMult = 1f;
	/// <summary>
	/// Amount added to the upgrade level per purchase and the multiplier in the per-level text. For
	/// startVmanSpeedrun it is passed to the speedrun setup, and 0 or less shows an infinity label.
	/// </summary>
	[SerializeField] private double effectMult = 1f;
	/// <summary>
	/// Added to the course tier in the price exponent, so a value of 1 makes the box ten times
	/// dearer.
	/// </summary>
	[SerializeField] double TierMod;
	
	[Header("Hookup things")]
	[SerializeField] private TMP_Text upgradeCostDisplay;
	[SerializeField] private TMP_Text upgradeNameDisplay;
	[SerializeField] private TMP_Text tierEffectDisplay;
	[SerializeField] private TMP_Text buyMaxNumDisplay;
	[SerializeField] SpriteRenderer buttonSprite;
	[SerializeField] SpriteRenderer boxSprite;
	[SerializeField] courseScript course;
	[SerializeField] clonesScript clones;
	[SerializeField] Animator buttonAnim;
	/// <summary>
	/// Index 0 is the face for unaffordable or inactive boxes and index 1 the affordable face, as
	/// customBoxUpdate chooses.
	/// </summary>
	[SerializeField] Sprite[] Sprites;
	[SerializeField] ParticleSystem onUsePS;
	[SerializeField] ParticleSystem onUseDebrisPS;

	[Header("Upgrade tree stuff")]
	[SerializeField] TreeController upgradeTree;
	/// <summary>
	/// Segment ids handed to upgradeTree.growSegments on each purchase, and again in Start when the
	/// box has already been used.
	/// </summary>
	[SerializeField] int[] SegmentsToTrigger;
	/// <summary>
	/// Seconds left before another contact counts. FixedUpdate counts it down and each counted
	/// contact resets it to 0.2.
	/// </summary>
	[SerializeField] private float boxCooldown = 0.2f;

	//special reference for unlocking pathways
	[SerializeField] Animator gateAnim;
	[SerializeField] tripBreakerScript tripBreakerScript;
	[SerializeField] AtomColliderSystem atomColliderScript;
	[SerializeField] GameObject statuePrestigeText;
	[SerializeField] bool isDemoBuild;
	[SerializeField] GameObject ObjectReference;



	/// <summary>
	/// Purchase count. It drives the price replay in CalcBoxCost, the cap check and the labels, and
	/// for OmniDash its parity means off or on.
	/// </summary>
	public int TimesUsed;

	[Header("Prestige box stuff")]
	[SerializeField] courseScript[] oldCourses;
	/// <summary>
	/// Boxes made visible and active when a swapBlocksOnce box is used.
	/// </summary>
	[SerializeField] upgradeBox[] boxesToActivate;
	[SerializeField] upgradeBox[] boxesToDeactivate;
	/// <summary>
	/// When set, BoostOldCourses also resets coursesToReset and calls
	/// tripBreakerScript.TripBreaker.
	/// </summary>
	[SerializeField] bool tripBreaker;
	[SerializeField] courseScript[] coursesToReset;

	private bool isOnscreen = false;
	/// <summary>
	/// True makes Start treat the inspector upgradeCost as the base price. False rebuilds the price
	/// from baseUpgradeCost and TimesUsed.
	/// </summary>
	public bool init = true;
	private bool canAfford = true;
	public localUpgrades.localUpgradeSet modifiedLocalUpgrade = localUpgrades.localUpgradeSet.DUMMY_cloneCountPlural;
	[SerializeField] localUpgrades localUpgradeScript;
	[SerializeField] PlatformMover doorToOpen;

	[Header("Atom prestige exemption")]
	[SerializeField] string NumberOfCourseToAffect;
	[SerializeField] courseScript courseToExemptReference;

	[Header("LocalizedStrings")]
	[SerializeField] private LocalizedString[] boxStrings;
	[SerializeField] LocalizedString durationString;
	[SerializeField] bool triggerAchievement;
	/// <summary>
	/// Steam achievement id. For secret boxes it is also the PlayerPrefs key that marks the secret
	/// as already counted.
	/// </summary>
	[SerializeField] string achievement = "";
	[SerializeField] bool isSecret;
	[SerializeField] LocalizedString onString;
	[SerializeField] LocalizedString offString;
	
	private void Start()
	{
		// A secret box that is already used or already flagged in PlayerPrefs sets the first
		// secret achievement, raises the session secret counter and stores it as the Secrets stat.
		// A second achievement is set when the counter equals 17. None of this runs while Vman is
		// active.
		if (SteamManager.Initialized && isSecret && !VmanScript.isCurrentlyVman)
		{
			if (PlayerPrefs.HasKey(achievement) || TimesUsed > 0)
			{
				SteamUserStats.SetAchievement("ACH_SECRET_1");
				Singleton<globalStats>.Instance.secretsFound++;
				SteamUserStats.SetStat("Secrets",Singleton<globalStats>.Instance.secretsFound);
				Debug.Log("Secrets found "+Singleton<globalStats>.Instance.secretsFound.ToString());
				if (Singleton<globalStats>.Instance.secretsFound == 17)
				{
					SteamUserStats.SetAchievement("ACH_SECRET_2");
					Debug.Log("Definitely not lost");
				}
				SteamUserStats.StoreStats();

				PlayerPrefs.SetInt(achievement, 1);
			}
		}

		if (upgrade == localUpgrades.localUpgradeSet.Movement)
		{
			if (movementUpgrade == movementUpgrades.OmniDash)
			{
				// OmniDash is a toggle: an even use count shows the off text and an odd count
				// shows the on text, matching DoBuyUpgrade.
				if (TimesUsed%2 == 0)
				{
					statuePrestigeText.GetComponent<TMP_Text>().text = offString.GetLocalizedString();
				}
				else
				{
					statuePrestigeText.GetComponent<TMP_Text>().text = onString.GetLocalizedString();
				}
			}
		}
		// Regrows the tree segments for a box bought in an earlier session, so the tree matches
		// TimesUsed.
		if (upgradeTree != null)
		{
			if(TimesUsed > 0)
				upgradeTree.growSegments(SegmentsToTrigger);
		}
		

		// The parent localUpgrades is looked up before the cost and text calls below, which read
		// its dictionaries.
		localUpgradeScript = GetComponentInParent<localUpgrades>();
		// Sets the button animation to its end state.
		buttonAnim.ForceStateNormalizedTime(1);
		// baseCap is captured before the multiplier is applied. With baseCapMult 1 the cap is
		// unchanged, and with 1.5 a cap of 20 becomes 30.
		baseCap = Cap;
		Cap = (int)Unity.Mathematics.math.round(baseCap*baseCapMult);
		// With init, the inspector price becomes the base and only the tier scaling is applied.
		// Otherwise the price is replayed through every past purchase.
		if (init)
		{
			baseUpgradeCost = upgradeCost;

			if (course != null)
			{
				upgradeCost = upgradeCost * pow(10, course.tier + TierMod);
			}
		}
		else
		{
			CalcBoxCost();
		}

		updateCostTextDisplay();
		setBoxText();
		// A box already at or past its cap starts greyed out.
		if (Cap <= TimesUsed)
		{
			deactivate();
		}
		// Hidden boxes disable their GameObject. OnEnable then runs again when something such as
		// swapBlocksOnce or a blue or red clone chance purchase shows them.
		if (!visible)
		{
			gameObject.SetActive(false);
		}

		// An already used unlockPrestige box shows its statue text, and an already used
		// area2DoorOpen box jumps its door straight to the next state.
		if (globalUpgrade == globalStats.globalUpgradeSet.unlockPrestige)
		{
			if (!isActive)
			{
				statuePrestigeText.SetActive(true);
			}
		}

		if (globalUpgrade == globalStats.globalUpgradeSet.area2DoorOpen)
		{
			if (!isActive)
			{
				doorToOpen.JumpToNextState();
			}
		}

		// The atom box opens its door if it has been used or if buyUpgrade saved the OpenA2Door
		// flag.
		if (globalUpgrade == globalStats.globalUpgradeSet.spawnNewAtom)
		{
			if (doorToOpen != null)
			{
				if (TimesUsed!=0||PlayerPrefs.HasKey("OpenA2Door"))
				{
					doorToOpen.JumpToNextState();
				}
			} 
		}

		// The free Vman OmniDash box exists only during Vman and only when the
		// VmanStartsWithOmniDash global level is above zero. Otherwise it hides itself.
		if(upgrade == localUpgrades.localUpgradeSet.Movement && movementUpgrade == movementUpgrades.freeVmanOmnidash)
		{
			if (VmanScript.isCurrentlyVman && globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.VmanStartsWithOmniDash] > 0)
			{
				visible = true;
				gameObject.SetActive(true);
			}
			else
			{
				visible = false;
				gameObject.SetActive(false);
			}
		}

		SetBoxPromptActiveState();

		// Re-sets the achievement on load for a box already used, so it is applied even if the
		// earlier set did not reach Steam.
		if(TimesUsed!=0 && SteamManager.Initialized && triggerAchievement)
		{
			SteamUserStats.SetAchievement(achievement);
			Debug.Log("Triggered achievement!");
		}
	}

	/// <summary>
	/// Shows ObjectReference only for Movement boxes and only when that object carries a
	/// KeypromptSetter. For any other box type the object is hidden.
	/// </summary>
	public void SetBoxPromptActiveState()
	{
		if (ObjectReference != null)
		{
			if (ObjectReference.GetComponent<KeypromptSetter>() != null)
			{
				if (upgrade == localUpgrades.localUpgradeSet.Movement)
				{
					ObjectReference.SetActive(true);
				}
				else
				{
					ObjectReference.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the price from scratch by replaying one scaling step per past purchase.
	/// </summary>
	public void CalcBoxCost()
	{
		// Example: base 10, course tier 2 and TierMod 0 give 1000. Two past uses with add 0, power
		// 1 and scale 2 then give 2000 and 4000.
		upgradeCost = baseUpgradeCost;
		if (course != null)
		{
			upgradeCost = upgradeCost * pow(10, course.tier + TierMod);
		}

		for (int i = 0; i < TimesUsed; i++)
		{
			ScaleBoxCost();
		}
	}

	/// <summary>
	/// The multibuy refresh uses a random 0.2 to 0.4 s period and the colour refresh a random
	/// offset. Many boxes then spread their work over different frames. The cancel stops a second
	/// multibuy repeat from stacking when the box is re-enabled.
	/// </summary>
	private void OnEnable()
	{
		float wait = Random.Range(0.2f, 0.4f);
		CancelInvoke("updateMultibuyText");
		InvokeRepeating("updateMultibuyText",0f,wait);
		// Runs the colour refresh once right away, so the sprite is correct before the first
		// repeat fires.
		customBoxUpdate();
		InvokeRepeating("customBoxUpdate", Random.Range(0f,0.49f),0.5f);
	}

	private void updateMultibuyText()
	{
		// Guard for the repeating invoke, which keeps firing on an inactive object and skips its
		// work there.
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		if (buyMax&&!neverBuyMax)
		{
			estimatedNumCanBuyRn = GetNumPlayerCouldBuy().Item1;
			setBoxText();
			updateCostTextDisplay();
		}
	}

	/// <summary>
	/// Unity calls this every physics step while a collider overlaps. The cooldown limits attempts
	/// to one per 0.2 s, and it resets on failed attempts too.
	/// </summary>
	private void OnTriggerStay2D(Collider2D collision)
	{
		if (boxCooldown <= 0)
		{
			boxCooldown = 0.2f; 
			// A purchase needs enough of this box's currency and an active box. Otherwise four
			// debris particles burst at the collider's x position as feedback.
			if (globalStats.currencyLookup[upgradeCurrency] >= upgradeCost && isActive)
			{
				buyUpgrade(collision);
				Singleton<Audio>.Instance.PlayAudio(Audio.AUDIO_ID.BoxHit, 1f, 0.08f);
			}
			else
			{
				onUseDebrisPS.transform.position = new Vector2(collision.transform.position.x, onUseDebrisPS.transform.position.y);
				onUseDebrisPS.Emit(4);
			}
		}
	}

	/// <summary>
	/// Swaps between the affordable and the plain face, but only while a camera sees the box, as
	/// tracked by OnBecameVisible and OnBecameInvisible.
	/// </summary>
	public void customBoxUpdate()
	{
		if (isOnscreen)
		{
			if (isActive && upgradeCost <= globalStats.currencyLookup[upgradeCurrency])
			{
				boxSprite.sprite = Sprites[1];
			}
			else
			{
				boxSprite.sprite = Sprites[0];
			}
		}
	}

	private void FixedUpdate()
	{
		// Time.deltaTime inside FixedUpdate returns the fixed step, so the cooldown counts physics
		// time.
		if (boxCooldown >= 0)
		{
			boxCooldown -= Time.deltaTime;
		}
	}

	/// <summary>
	/// Greys the box to half brightness, replaces the price with boxStrings[7] and blocks further
	/// purchases. TimesUsed and the price value are kept.
	/// </summary>
	private void deactivate()
	{
		boxSprite.sprite = Sprites[0];
		GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
		upgradeNameDisplay.color = new Color(0.5f, 0.5f, 0.5f);
		buttonSprite.color = new Color(0.5f, 0.5f, 0.5f);
		tierEffectDisplay.color = new Color(0.5f, 0.5f, 0.5f);
		upgradeCostDisplay.text = boxStrings[7].GetLocalizedString();
		isActive = false;
	}

	/// <summary>
	/// Restores full colour and zeroes the count. The price, the sprite and the labels are left as
	/// they were.
	/// </summary>
	public void reactivateAndReset()
	{
		GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
		upgradeNameDisplay.color = new Color(1, 1, 1);
		buttonSprite.color = new Color(1, 1, 1);
		tierEffectDisplay.color = new Color(1, 1, 1);
		isActive = true;
		TimesUsed = 0;

	}


	public void BoostOldCourses()
	{
		// Each old course has its reward tier raised to this course's tier plus its own
		// RewardPrestigeMod. Its eligible boxes then gain half a cap multiplier step: a box with
		// baseCap 30 goes from a multiplier of 1 (cap 30) to 1.5 (cap 45).
		foreach (var oldCourse in oldCourses)
		{ //iterate through the old courses
			oldCourse.rewardTier = course.tier + oldCourse.RewardPrestigeMod;
			oldCourse.fullUpdate();
			foreach (upgradeBox box in oldCourse.localUpgradesScript.transform.GetComponentsInChildren<upgradeBox>())
			{ //iterate through each of their boxes
				if (box.upgrade != localUpgrades.localUpgradeSet.GLOBAL
				    && box.upgrade != localUpgrades.localUpgradeSet.Movement
				    && box.upgrade != localUpgrades.localUpgradeSet.prestige)
				{
					// Global, movement and prestige boxes are skipped, so their caps never
					// grow here.
					box.baseCapMult += 0.5f;
					box.Cap = (int)Unity.Mathematics.math.round(box.baseCap*box.baseCapMult);
					Debug.Log(Cap+" "+baseCap+" "+baseCapMult);
					// Boosted boxes switch to buy-max, and greyed boxes reopen because their cap
					// has grown.
					box.buyMax = true;
					if (!box.isActive)
					{
						box.GetComponent<SpriteRenderer>().sprite = Sprites[1];
						box.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
						box.upgradeNameDisplay.color = new Color(1, 1, 1);
						box.tierEffectDisplay.color = new Color(1, 1, 1);
						box.buttonSprite.color = new Color(1, 1, 1);
						box.isActive = true;
						box.setBoxText();
					}
				}
			}

			// This box is greyed once per old course. With an empty oldCourses array it stays
			// active here.
			deactivate();
		}

		if (tripBreaker)
		{
			foreach (var courseToReset in coursesToReset)
			{
				// Course 4 gets the first OnPrestige flag true and the fourth false, and course 5
				// gets a fixed call with this course's tier and reward tier. Other courses get the
				// opposite flags, with tiers summed from both courses.
				bool isGreen = courseToReset.courseNumber == 4;
				if (courseToReset.courseNumber == 5)
				{
					courseToReset.GetComponentInChildren<localUpgrades>().OnPrestige(true, course.tier,
						course.rewardTier,
						false, false, true);
				}
				else
				{
					courseToReset.GetComponentInChildren<localUpgrades>().OnPrestige(isGreen, course.tier + courseToReset.tier, course.tier + courseToReset.tier,
						!isGreen, false, true);
				}

				// Disables the upgradeBox script found on ObjectReference each time a course is
				// reset.
				ObjectReference.GetComponent<upgradeBox>().enabled = false;
				

				courseToReset.personalBonusDisplay.color = Color.red;
				courseToReset.rewardDisplay.color = Color.red;
				courseToReset.currentTimeDisplay.text = "CIRCUIT BROKEN";
			}

			tripBreakerScript.TripBreaker();
		}
	}

	/// <summary>
	/// Builds the name and effect labels from the tables for the selected locale. Any exception
	/// inside, such as a missing key or array index, drops to the catch and shows a fixed fallback
	/// line.
	/// </summary>
	private void setBoxText()
	{
		try
		{
			// Cleared first, so branches that set no effect text leave it blank.
			tierEffectDisplay.text = "";
			// The buy-max count appears only when more than one level is affordable.
			if (buyMax && estimatedNumCanBuyRn > 1&&!neverBuyMax)
			{
				buyMaxNumDisplay.gameObject.SetActive(true);
				buyMaxNumDisplay.text = boxStrings[8].GetLocalizedString() + " " + estimatedNumCanBuyRn;
			}
			else
			{
				buyMaxNumDisplay.gameObject.SetActive(false);
			}

			if (upgrade == localUpgrades.localUpgradeSet.GLOBAL)
			{
				upgradeNameDisplay.text = "";
				// The compBoost label takes two values, strength and time, each computed as base
				// plus level times effect.
				if (globalUpgrade == globalStats.globalUpgradeSet.compBoostUnlocked)
				{
					upgradeNameDisplay.text=string.Format(Singleton<globalStats>.Instance.upgradeLocalisations[LocalizationSettings.SelectedLocale.Identifier.Code][globalStats.globalUpgradeSet.compBoostUnlocked],
						globalStats.globalUpgradeBaseEffectDict[globalStats.globalUpgradeSet.compBoostStrength]+globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.compBoostStrength]*globalStats.globalUpgradeEffectDict[globalStats.globalUpgradeSet.compBoostStrength],
						globalStats.globalUpgradeBaseEffectDict[globalStats.globalUpgradeSet.compBoostTime]+globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.compBoostTime]*globalStats.globalUpgradeEffectDict[globalStats.globalUpgradeSet.compBoostTime]);
				}else if(globalUpgrade == globalStats.globalUpgradeSet.RPcap){
					// The RP cap is base plus level times effect, passed through CashDisplay
					// formatting.
					upgradeNameDisplay.text=
						string.Format(Singleton<globalStats>.Instance.upgradeLocalisations[LocalizationSettings.SelectedLocale.Identifier.Code][globalStats.globalUpgradeSet.RPcap],
							CashDisplay.FormatTextNoMarker(globalStats.globalUpgradeBaseEffectDict[globalStats.globalUpgradeSet.RPcap]+globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.RPcap]*globalStats.globalUpgradeEffectDict[globalStats.globalUpgradeSet.RPcap], "0", "0.0"));
				}
				else if (globalUpgrade == globalStats.globalUpgradeSet.vmanTime)
				{
					// Vman time shows TimesUsed times effectMult, not a level from
					// globalUpgradeDict.
					upgradeNameDisplay.text =
						string.Format(Singleton<globalStats>.Instance.upgradeLocalisations[LocalizationSettings.SelectedLocale.Identifier.Code][globalUpgrade], TimesUsed* effectMult);
					tierEffectDisplay.text = string.Format(boxStrings[0].GetLocalizedString(),
						"+" + (globalStats.globalUpgradeEffectDict[globalUpgrade]*effectMult));
				}
				else if (globalUpgrade == globalStats.globalUpgradeSet.startVmanSpeedrun)
				{
					// The speedrun duration shown on the statue is the vmanTime level times
					// effectMult.
					if (effectMult>0)
					{
						upgradeNameDisplay.text =string.Format(Singleton<globalStats>.Instance.upgradeLocalisations[LocalizationSettings.SelectedLocale.Identifier.Code][globalUpgrade],effectMult);
						statuePrestigeText.GetComponent<TMP_Text>().text = string.Format(durationString.GetLocalizedString(),
							(globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.vmanTime]*effectMult).ToString());
					}
					else
					{
						upgradeNameDisplay.text =string.Format(Singleton<globalStats>.Instance.upgradeLocalisations[LocalizationSettings.SelectedLocale.Identifier.Code][globalUpgrade],"∞");
					}
				}
				else if (globalUpgrade == globalStats.globalUpgradeSet.additionalCDdigits)
				{
					// Shows 10 to the power of the digit level, so level 3 displays 1000, and each
					// purchase is labelled 10x.
					upgradeNameDisplay.text =string.Format(Singleton<globalStats>.Instance.upgradeLocalisations[LocalizationSettings.SelectedLocale.Identifier.Code][globalUpgrade], CashDisplay.FormatTextNoMarker(pow(10, globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.additionalCDdigits]),"0", "0"));
					tierEffectDisplay.text = string.Format(boxStrings[0].GetLocalizedString(), "10x");
				}
				else if (globalStats.globalUpgradeBaseEffectDict.ContainsKey(globalUpgrade))
				{
					// Generic global label: base plus level times effect. For example base 1,
					// level 3 and effect 0.5 show 2.5. A symbol, when listed, follows the
					// per-level number.
					upgradeNameDisplay.text = string.Format(Singleton<globalStats>.Instance.upgradeLocalisations[LocalizationSettings.SelectedLocale.Identifier.Code][globalUpgrade],
						(globalStats.globalUpgradeBaseEffectDict[globalUpgrade] + (globalStats.globalUpgradeDict[globalUpgrade]) * globalStats.globalUpgradeEffectDict[globalUpgrade]));
					tierEffectDisplay.text = string.Format(boxStrings[0].GetLocalizedString(), "+" + (globalStats.globalUpgradeEffectDict[globalUpgrade]*effectMult));
					if (globalStats.globalUpgradeSymbolDict.ContainsKey(globalUpgrade))
					{
						tierEffectDisplay.text = string.Format(boxStrings[0].GetLocalizedString(), "+" + (globalStats.globalUpgradeEffectDict[globalUpgrade]*effectMult+ globalStats.globalUpgradeSymbolDict[globalUpgrade]));

					}
					else
					{
						tierEffectDisplay.text = string.Format(boxStrings[0].GetLocalizedString(), "+" + (globalStats.globalUpgradeEffectDict[globalUpgrade]*effectMult));
					}
				}
				else if(globalStats.globalUpgradeEffectDict.ContainsKey(globalUpgrade))
				{
					// Without a base entry the label is simply level times effect.
					upgradeNameDisplay.text = string.Format(Singleton<globalStats>.Instance.upgradeLocalisations[LocalizationSettings.SelectedLocale.Identifier.Code][globalUpgrade],
						(globalStats.globalUpgradeDict[globalUpgrade] * globalStats.globalUpgradeEffectDict[globalUpgrade]));
					if (globalStats.globalUpgradeSymbolDict.ContainsKey(globalUpgrade))
					{
						tierEffectDisplay.text = string.Format(boxStrings[0].GetLocalizedString(), "+" + (globalStats.globalUpgradeEffectDict[globalUpgrade]*effectMult+ globalStats.globalUpgradeSymbolDict[globalUpgrade]));

					}
					else
					{
						tierEffectDisplay.text = string.Format(boxStrings[0].GetLocalizedString(), "+" + (globalStats.globalUpgradeEffectDict[globalUpgrade]*effectMult));
					}
				}
				else if (Singleton<globalStats>.Instance.upgradeLocalisations[LocalizationSettings.SelectedLocale.Identifier.Code].ContainsKey(globalUpgrade)){
					// Plain-text globals append their string, which relies on the name label being
					// cleared above.
					upgradeNameDisplay.text += Singleton<globalStats>.Instance.upgradeLocalisations[LocalizationSettings.SelectedLocale.Identifier.Code][globalUpgrade];

				}else 
				{
					upgradeNameDisplay.text += "MISSING LOCALISATION STRING";

				}

				if (globalUpgrade == globalStats.globalUpgradeSet.exemptCourseFromAtomPrestige || globalUpgrade == globalStats.globalUpgradeSet.makeCourseBuyMax)
				{
					// Course-targeted boxes overwrite whatever the branches above wrote, inserting
					// the course number text.
					upgradeNameDisplay.text=string.Format(Singleton<globalStats>.Instance.upgradeLocalisations[LocalizationSettings.SelectedLocale.Identifier.Code][globalUpgrade],NumberOfCourseToAffect);
				}
			}
			else if (upgrade == localUpgrades.localUpgradeSet.Movement)
			{
				// Movement labels come straight from boxStrings, with one index per ability.
				if (movementUpgrade == movementUpgrades.dash)
				{
					upgradeNameDisplay.text = boxStrings[1].GetLocalizedString();
				}
				else if (movementUpgrade == movementUpgrades.wallJump)
				{
					upgradeNameDisplay.text = boxStrings[2].GetLocalizedString();
				}
				else if (movementUpgrade == movementUpgrades.doubleJump)
				{
					upgradeNameDisplay.text = boxStrings[3].GetLocalizedString();
				}
				else if (movementUpgrade == movementUpgrades.endDemo)
				{
					upgradeNameDisplay.text = boxStrings[4].GetLocalizedString();
				}
				else if (movementUpgrade == movementUpgrades.swapBlocksOnce)
				{
					upgradeNameDisplay.text = boxStrings[5].GetLocalizedString();
				}
				else if (movementUpgrade == movementUpgrades.unlockBlockSwap)
				{
					upgradeNameDisplay.text = boxStrings[6].GetLocalizedString();
				}
				else if (movementUpgrade == movementUpgrades.OmniDash)
				{
					upgradeNameDisplay.text = boxStrings[9].GetLocalizedString();
				}
				else if (movementUpgrade == movementUpgrades.freeVmanOmnidash)
				{
					upgradeNameDisplay.text = boxStrings[10].GetLocalizedString();
				}
			}
			else
			{
				upgradeNameDisplay.text = "";
				if (upgrade == localUpgrades.localUpgradeSet.cloneCount)
				{
					tierEffectDisplay.text = string.Format(boxStrings[0].GetLocalizedString(),
						"+" + (localUpgradeScript.localUpgradeEffectDict[upgrade]*effectMult));
					// The singular string is used only when TimesUsed is exactly 1. Zero and more
					// than one use the plural key.
					if (TimesUsed == 1)
					{
						upgradeNameDisplay.text=string.Format(GetComponentInParent<localUpgrades>().upgradeLocalisations[LocalizationSettings.SelectedLocale.Identifier.Code][upgrade],TimesUsed* effectMult);
					}
					else
					{
						upgradeNameDisplay.text=string.Format(GetComponentInParent<localUpgrades>().upgradeLocalisations[LocalizationSettings.SelectedLocale.Identifier.Code][localUpgrades.localUpgradeSet.DUMMY_cloneCountPlural],TimesUsed* effectMult);
					}
				}
				else if (upgrade == localUpgrades.localUpgradeSet.moreWatts)
				{
					tierEffectDisplay.text = string.Format(boxStrings[0].GetLocalizedString(),
						"+" + (localUpgradeScript.localUpgradeEffectDict[upgrade]*effectMult +
						       localUpgradeScript.localUpgradeSymbolDict[upgrade]));
					// moreWatts shows its level times effect.
					upgradeNameDisplay.text=string.Format(GetComponentInParent<localUpgrades>().upgradeLocalisations[LocalizationSettings.SelectedLocale.Identifier.Code][upgrade],(localUpgradeScript.localUpgradeDict[upgrade]*localUpgradeScript.localUpgradeEffectDict[upgrade]));
				}
				else if (upgrade == localUpgrades.localUpgradeSet.cashPerLoop ||
				         upgrade == localUpgrades.localUpgradeSet.GreenCloneRewardBase)
				{
					tierEffectDisplay.text = string.Format(boxStrings[0].GetLocalizedString(),
						"+" + (localUpgradeScript.localUpgradeEffectDict[upgrade]*effectMult +
						       localUpgradeScript.localUpgradeSymbolDict[upgrade]));
					// cashPerLoop and GreenCloneRewardBase show effect times (1 + TimesUsed *
					// effectMult). For example effect 2, three uses and multiplier 1 show 8.
					upgradeNameDisplay.text = string.Format(GetComponentInParent<localUpgrades>().upgradeLocalisations[LocalizationSettings.SelectedLocale.Identifier.Code][upgrade],
						(localUpgradeScript.localUpgradeEffectDict[upgrade]*(1+TimesUsed* effectMult)));
				}
				else if (localUpgradeScript.localUpgradeEffectDict.ContainsKey(upgrade))
				{
					tierEffectDisplay.text = string.Format(boxStrings[0].GetLocalizedString(),
						"+" + (localUpgradeScript.localUpgradeEffectDict[upgrade]*effectMult +
						       localUpgradeScript.localUpgradeSymbolDict[upgrade]));
					// Other local upgrades show (level + 1) times effect, so an unbought upgrade
					// already shows one step.
					upgradeNameDisplay.text = string.Format(GetComponentInParent<localUpgrades>().upgradeLocalisations[LocalizationSettings.SelectedLocale.Identifier.Code][upgrade],
						((localUpgradeScript.localUpgradeDict[upgrade] + 1f) * localUpgradeScript.localUpgradeEffectDict[upgrade]));
				}
				else if (localUpgradeScript.upgradeLocalisations[LocalizationSettings.SelectedLocale.Identifier.Code].ContainsKey(upgrade))
				{
					upgradeNameDisplay.text += localUpgradeScript.upgradeLocalisations[LocalizationSettings.SelectedLocale.Identifier.Code][upgrade];

				}
				else
				{
					upgradeNameDisplay.text += "MISSING LOCALISATION STRING";

				}
			}
		}
		catch
		{
			// Reached when any lookup above throws.
			upgradeNameDisplay.text = "Localisation issue! will fix soon, sorry";
		}
	}

	private void buyUpgrade(Collider2D collision)
	{
		// The achievement is set on the first purchase only. Start re-sets it on later loads.
		if (TimesUsed == 0 && SteamManager.Initialized && triggerAchievement)
		{
			SteamUserStats.SetAchievement(achievement);
			SteamUserStats.StoreStats();
			Debug.Log("Triggered achievement!");
		}

		// Reads the Secrets stat from Steam and adds one. The PlayerPrefs flag keeps one box from
		// counting twice, and the second achievement is set when the new total equals 17.
		if (SteamManager.Initialized && isSecret && !VmanScript.isCurrentlyVman)
		{
			if (!PlayerPrefs.HasKey(achievement))
			{
				SteamUserStats.SetAchievement("ACH_SECRET_1");
				int Secrets;
				SteamUserStats.GetStat("Secrets", out Secrets);
				SteamUserStats.SetStat("Secrets", Secrets+1);
				if (Secrets + 1 == 17)
				{
					SteamUserStats.SetAchievement("ACH_SECRET_2");
				}
				SteamUserStats.StoreStats();
			}
			
			PlayerPrefs.SetInt(achievement, 1);
			
		}

		if (upgrade == localUpgrades.localUpgradeSet.GLOBAL)
		{
			// The atom box switches the currency display and opens its door only on first use
			// without the saved flag. The flag is then saved.
			if (globalUpgrade == globalStats.globalUpgradeSet.spawnNewAtom)
			{
				Singleton<CurrencyDisplayController>.Instance.swapToFullDisplay();
				if (TimesUsed==0 && !PlayerPrefs.HasKey("OpenA2Door"))
				{
					if (doorToOpen != null)
					{
						doorToOpen.ForceNextPhase();
					}
				}

				PlayerPrefs.SetInt("OpenA2Door",1);
				PlayerPrefs.Save();
				// Courses reset on every atom purchase, except when it is paid in GreenPower and
				// the GPAtomsDontResetCourses level is non-zero.
				if (upgradeCurrency != globalStats.Currencies.GreenPower ||
				    globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.GPAtomsDontResetCourses] == 0)
				{
					doNewAtomPrestige();
				}
			}
		}

		// StartCoroutine runs the routine up to its first yield, so the first level is bought
		// before the box refresh below. The remaining levels follow one per frame.
		if (buyMax&&!neverBuyMax)
		{
			StartCoroutine(buyMaxRoutine());
		}
		else
		{
			DoBuyUpgrade(collision, upgrade, movementUpgrade, globalUpgrade);
			onUsePS.Emit(Random.Range(4, 7));
		}

		// Refreshes sibling boxes, whose affordability depends on the currency just spent.
		if (localUpgradeScript != null)
		{
			localUpgradeScript.updateAllBoxes();
		}

		if (upgradeTree != null)
		{
			upgradeTree.growSegments(SegmentsToTrigger);
		}

		IEnumerator buyMaxRoutine()
		{
			// The count is fixed when the routine starts. Each step rechecks the currency, so a
			// shortfall ends the run early.
			int numToBuy = estimatedNumCanBuyRn = GetNumPlayerCouldBuy().Item1;
			onUsePS.Emit(4 + numToBuy);//do this now, since they have the correct amount of cash when this routine starts
			for (int i = 0; i < numToBuy; i++)
			{
				if (globalStats.currencyLookup[upgradeCurrency] >= upgradeCost)
				{
					DoBuyUpgrade(collision, upgrade, movementUpgrade, globalUpgrade);
					yield return new WaitForEndOfFrame();
				}
				else
				{
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Resets every course in coursesToReset through OnPrestige, then zeroes Cash. buyUpgrade runs
	/// it before DoBuyUpgrade.
	/// </summary>
	private void doNewAtomPrestige()
	{
		foreach (var courseX in coursesToReset)
		{
			courseX.localUpgradesScript.OnPrestige(false, courseX.tier, courseX.rewardTier,false,true,false);
		}
		globalStats.currencyLookup[globalStats.Currencies.Cash] = 0;
	}
	/// <summary>
	/// Applies one purchase. TimesUsed rises by one (the endDemo box takes it back). Currency is
	/// taken only outside Vman; inside Vman purchases are free.
	/// </summary>
	public void DoBuyUpgrade(Collider2D collision, localUpgrades.localUpgradeSet localUpgrade, upgradeBox.movementUpgrades boxMovementUpgrade, globalStats.globalUpgradeSet boxGlobalUpgrade)
	{
		TimesUsed++;
		// Restarts the press animation from the beginning.
		buttonAnim.Play(0);
		if (!VmanScript.isCurrentlyVman)
		{globalStats.currencyLookup[upgradeCurrency] -= upgradeCost;
		}
		if (localUpgrade == localUpgrades.localUpgradeSet.GLOBAL)
		{
			if(boxGlobalUpgrade == globalStats.globalUpgradeSet.startVmanSpeedrun)
			{
				Singleton<VmanScript>.Instance.SetupVmanSpeedrun(effectMult);
			}
			else if (boxGlobalUpgrade == globalStats.globalUpgradeSet.RPcap||boxGlobalUpgrade == globalStats.globalUpgradeSet.MoreRpCap)
			{
				// RP cap levels need the cap recalculated in globalStats after the level changes.
				globalStats.globalUpgradeDict[boxGlobalUpgrade]+=1*effectMult;
				Singleton<globalStats>.Instance.UpdateRpCap();
			}
			else if(boxGlobalUpgrade == globalStats.globalUpgradeSet.blueCloneChance && globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.blueCloneChance] == 0
			        || boxGlobalUpgrade == globalStats.globalUpgradeSet.redCloneChance && globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.redCloneChance] == 0)
			{
					ObjectReference.GetComponent<upgradeBox>().visible = true;
					globalStats.globalUpgradeDict[boxGlobalUpgrade]+=1*effectMult;
			}
			else if (boxGlobalUpgrade == globalStats.globalUpgradeSet.atomLevelChance)
			{
				// Raising the atom level chance clears the current atoms.
				globalStats.globalUpgradeDict[boxGlobalUpgrade]+=1*effectMult;
				atomColliderScript.ClearAtoms();
			}
			else if (boxGlobalUpgrade == globalStats.globalUpgradeSet.openGate)
			{
				// The gate opens and the box greys at once. No level is stored.
				gateAnim.SetTrigger("open");
				deactivate();
			}
			else if (boxGlobalUpgrade == globalStats.globalUpgradeSet.increasedNuclearPower||boxGlobalUpgrade==globalStats.globalUpgradeSet.tripleThreatIncrease)
			{
				globalStats.globalUpgradeDict[boxGlobalUpgrade]+=1*effectMult;
				Singleton<globalStats>.Instance.RecalcNpRewardPerTick();
			}
			else if (boxGlobalUpgrade == globalStats.globalUpgradeSet.unlockPrestige)
			{
				// Unlocking prestige raises the global cloneMult, shows the statue text, boosts
				// old courses and fades the text in.
				globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.cloneMult]+=1*effectMult;
				statuePrestigeText.SetActive(true);
				BoostOldCourses();
				StartCoroutine(fadeInPrestigeText());

				IEnumerator fadeInPrestigeText()
				{
					TMP_Text text = statuePrestigeText.GetComponent<TMP_Text>();
					// Alpha rises by twice the frame time, so the fade from 0 to 1 takes about
					// half a second.
					for (float i = 0; i < 1; i+=Time.deltaTime*2)
					{
						text.color = new Color(text.color.r,text.color.g,text.color.b,i);
						yield return new WaitForEndOfFrame();
					}
				}
			}
			else if (boxGlobalUpgrade == globalStats.globalUpgradeSet.cashPerLoop)
			{
				globalStats.globalUpgradeDict[boxGlobalUpgrade]+=1*effectMult;
				if (course != null)
				{
					course.UpdateReward();
				}
			}
			else if (boxGlobalUpgrade == globalStats.globalUpgradeSet.spawnNewAtom)
			{
				atomColliderScript.BuyNewAtom();
			}
			else if (boxGlobalUpgrade == globalStats.globalUpgradeSet.area2DoorOpen)
			{
				doorToOpen.ForceNextPhase();
			}
			else if(boxGlobalUpgrade == globalStats.globalUpgradeSet.exemptCourseFromAtomPrestige)
			{
				courseToExemptReference.exemptFromAtomPrestige = true;
			}
			else if (boxGlobalUpgrade == globalStats.globalUpgradeSet.makeCourseBuyMax)
			{
				courseToExemptReference.EnableBuyMax();
			}
			else if (boxGlobalUpgrade == globalStats.globalUpgradeSet.IncreasedCloneDust)
			{
				globalStats.globalUpgradeDict[boxGlobalUpgrade]+=1*effectMult;
			}
			else if (boxGlobalUpgrade == globalStats.globalUpgradeSet.unlockTeleporters)
			{
				// Teleporters gain exactly one level regardless of effectMult.
				globalStats.globalUpgradeDict[boxGlobalUpgrade]+=1;
				
				ObjectReference.GetComponent<TeleporterScript>().updateVisuals();
			}
			else
			{
				globalStats.globalUpgradeDict[boxGlobalUpgrade]+=1*effectMult;
			}

			// Global boxes apply the add, power and multiply step inline but round to nearest
			// instead of rounding up.
			upgradeCost += upgradeAddFactor;
			upgradeCost = pow(upgradeCost, upgradePowerScaleFactor);
			upgradeCost = round(upgradeCost * upgradeScaleFactor);
			updateCostTextDisplay();
		}
		else if (upgrade == localUpgrades.localUpgradeSet.Movement)
		{
			if (boxMovementUpgrade == movementUpgrades.dash)
			{
				// Each dash box adds an air dash. Boxes tied to an upgrade tree also count in
				// DashBoxesTriggered, which OmniDash later uses to restore limits.
				collision.GetComponent<Movement>().dashUnlocked = true;
				collision.GetComponent<Movement>().maxAirDashes += 1;
				if (upgradeTree != null)
				{
					Singleton<globalStats>.Instance.DashBoxesTriggered++;
				}
			}
			else if (boxMovementUpgrade == movementUpgrades.wallJump)
			{
				collision.GetComponent<Movement>().wallJumpUnlocked = true;
			}
			else if (boxMovementUpgrade == movementUpgrades.doubleJump)
			{
				collision.GetComponent<Movement>().doubleJumpUnlocked = true;
				collision.GetComponent<Movement>().maxAirJumps += 1;
				if (upgradeTree != null)
				{
					Singleton<globalStats>.Instance.DjBoxesTriggered++;
				}
			}
			else if (boxMovementUpgrade == movementUpgrades.swapBlocksOnce)
			{
				// A one-shot box: it swaps blocks, hides and disables itself, and reveals
				// boxesToActivate.
				collision.GetComponent<Movement>().swapBlocks();
				visible = false;
				foreach (upgradeBox box in boxesToActivate)
				{
					box.visible = true;
					box.gameObject.SetActive(true);
					box.isActive = true;
				}

				isActive = false;
				gameObject.SetActive(false);
			}
			else if (boxMovementUpgrade == movementUpgrades.unlockBlockSwap)
			{
				collision.GetComponent<Movement>().blockSwapUnlocked = true;
			}
			else if (boxMovementUpgrade == movementUpgrades.endDemo)
			{
				// Opens the ObjectReference panel, frees the cursor and focuses its Button child.
				// It then undoes the count and refunds the price, so this box never advances, and
				// saves the demo flag.
				ObjectReference.SetActive(true);
				Cursor.lockState = CursorLockMode.None;
				Cursor.visible=true;
				EventSystem.current.SetSelectedGameObject(ObjectReference.transform.Find("Button").gameObject);

				TimesUsed--;
				globalStats.currencyLookup[upgradeCurrency] += upgradeCost;
				PlayerPrefs.SetInt("snfDemoCompleted",1);
				PlayerPrefs.Save();
			}
			else if (boxMovementUpgrade == movementUpgrades.OmniDash)
			{
				// Only the first OmniDash purchase changes the area state, adds a refresh orb
				// level and opens the zone path.
				if (TimesUsed==1)
				{
					Singleton<globalStats>.Instance.currentA1State = globalStats.area1states.Overgrown;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.moreRefreshOrbs] += 1;
					Singleton<globalStats>.Instance.Zone2toZone1PathOpen = true;
					ObjectReference.GetComponent<Zone2to1TransitionController>().doStateVisuals();
					Singleton<OvergrowthLoadScript>.Instance.SetA1CourseTiers();
				}
				// Off restores DjBoxesTriggered + 1 air jumps, and on gives one fewer, with dashes
				// at DashBoxesTriggered + 1 either way. For example, with 2 triggered jump boxes,
				// off gives 3 air jumps and on gives 2.
				if (TimesUsed%2==0)
				{
					statuePrestigeText.GetComponent<TMP_Text>().text = offString.GetLocalizedString();
					collision.GetComponent<Movement>().omniDashUnlocked = false;
					collision.GetComponent<Movement>().maxAirJumps = Singleton<globalStats>.Instance.DjBoxesTriggered + 1;
					collision.GetComponent<Movement>().airJumpsLeft = Singleton<globalStats>.Instance.DjBoxesTriggered + 1;
					collision.GetComponent<Movement>().maxAirDashes = Singleton<globalStats>.Instance.DashBoxesTriggered + 1;
				}
				else
				{
					statuePrestigeText.GetComponent<TMP_Text>().text = onString.GetLocalizedString();
					collision.GetComponent<Movement>().omniDashUnlocked = true;
					collision.GetComponent<Movement>().maxAirJumps = Singleton<globalStats>.Instance.DjBoxesTriggered ;
					collision.GetComponent<Movement>().airJumpsLeft = Singleton<globalStats>.Instance.DjBoxesTriggered ;
					collision.GetComponent<Movement>().maxAirDashes = Singleton<globalStats>.Instance.DashBoxesTriggered + 1;
				}
				// Resetting to zero and scaling once makes every toggle cost the ceiling of
				// pow(upgradeAddFactor, upgradePowerScaleFactor) * upgradeScaleFactor.
				upgradeCost = 0;
				baseUpgradeCost = 0;
				ScaleBoxCost();
				updateCostTextDisplay();
			}else if (boxMovementUpgrade == movementUpgrades.freeVmanOmnidash)
			{
				// Grants dash and OmniDash with one extra air dash, then greys the box.
				collision.GetComponent<Movement>().dashUnlocked = true;
				collision.GetComponent<Movement>().omniDashUnlocked = true;
				collision.GetComponent<Movement>().maxAirDashes += 1;
				deactivate();
			}
		}
		else
		{
			// Local upgrades raise the parent localUpgrades level by effectMult.
			GetComponentInParent<localUpgrades>().localUpgradeDict[localUpgrade]+=1*effectMult;
			if (localUpgrade == localUpgrades.localUpgradeSet.cashPerLoop)
			{
				course.UpdateReward();
			}
			else if (localUpgrade == localUpgrades.localUpgradeSet.cloneCount)
			{
				// Spawns one clone visual per loop pass: effectMult 2 gives 2, and 1.5 also gives
				// 2.
				for (int i = 0; i < effectMult; i++)
				{
					clones.spawnNewCloneVisual();	
				}

				// Only course 1 recalculates its clone multiplier bonus on a clone purchase.
				if (course.courseNumber == 1)
				{
					course.updateCloneMultBonus();
				}
				course.UpdateReward();

			}else if (localUpgrade == localUpgrades.localUpgradeSet.fastCloneChance||localUpgrade==localUpgrades.localUpgradeSet.bigCloneChance)
			{
				// Chance upgrades only need the label refreshed.
				setBoxText();
			}
			else if (localUpgrade == localUpgrades.localUpgradeSet.prestige)
			{
				// A Vman prestige returns here, before the price scaling and cap check below. The
				// count and the prestige level rise, but nothing below runs.
				if (VmanScript.isCurrentlyVman)
				{
					return;
				}
				// A regular prestige boosts old courses and, if tripBreaker is set, trips the
				// breaker.
				BoostOldCourses();
			}
			else if (localUpgrade == localUpgrades.localUpgradeSet.cloneMult)
			{
				course.updateCloneMultBonus();
			}else if (localUpgrade == localUpgrades.localUpgradeSet.activateNextBreakerLights)
			{
				if(tripBreakerScript!=null){
					// Lights are fixed only in the tripBreaker area state and only for an area not
					// yet fixed. courseNumber 1 maps to slot 0.
					if(Singleton<globalStats>.Instance.currentA1State == globalStats.area1states.tripBreaker&&!tripBreakerScript.fixedAreas[course.courseNumber-1]){
						course.personalBonusDisplay.color = Color.green;
						course.rewardDisplay.color = Color.green;
						tripBreakerScript.fixedArea(course.courseNumber);
					}
				}
			}
			// Local boxes scale through ScaleBoxCost, the same step that CalcBoxCost replays.
			ScaleBoxCost();
			updateCostTextDisplay();
		}

		// Reaching the cap greys the box. The label is refreshed on both paths.
		if (TimesUsed >= Cap)
		{
			deactivate();
			setBoxText();
		}
		else
		{
			setBoxText();
		}
	}

	void ScaleBoxCost()
	{
		// Example: price 10, add 5, power 1 and scale 1.5 give 15 times 1.5, which is 22.5,
		// rounded up to 23.
		upgradeCost += upgradeAddFactor;
		upgradeCost = pow(upgradeCost, upgradePowerScaleFactor);
		upgradeCost = ceil(upgradeCost * upgradeScaleFactor);
		upgradeCost = ceil(upgradeCost);
	}

	private void updateCostTextDisplay()
	{
		// Inactive boxes keep the text that deactivate set.
		if (isActive)
		{
			if (buyMax)
			{
				// In buy-max mode the label shows the summed cost of every level currently
				// affordable, with the colour chosen by CashDisplay.
				var formattedCost = CashDisplay.updateCashDisplay(GetNumPlayerCouldBuy().Item2, upgradeCurrency, "0.00e0");
				upgradeCostDisplay.text = formattedCost.Item1;
				upgradeCostDisplay.color = formattedCost.Item2;
			}
			else if (!buyMax)
			{
				var formattedCost = CashDisplay.updateCashDisplay(upgradeCost, upgradeCurrency, "0.00e0");
				upgradeCostDisplay.text = formattedCost.Item1;
				upgradeCostDisplay.color = formattedCost.Item2;
			}
		}
	}

	/// <summary>
	/// Without force, prestige, GLOBAL and movement boxes keep their state.
	/// </summary>
	public void onPrestige(bool force = false)
	{
		if (!force)
		{
			if (upgrade == localUpgrades.localUpgradeSet.prestige ||
			    upgrade == localUpgrades.localUpgradeSet.GLOBAL ||
			    upgrade == localUpgrades.localUpgradeSet.Movement)
			{
				return;
			}
		}

		// For example, four uses with effectMult 1 add 4 to the level, and the box keeps its count
		// and price.
		if (ExemptFromPrestige&&localUpgradeScript!=null)
		{
			localUpgradeScript.localUpgradeDict[upgrade] += TimesUsed*effectMult;
			return;
		}
		// Resets to the same price CalcBoxCost gives for zero uses.
		TimesUsed = 0;
		upgradeCost = baseUpgradeCost;

		if (course != null)
		{
			upgradeCost = upgradeCost * pow(10, course.tier + TierMod);
		}
		updateCostTextDisplay();
		// A greyed box reopens with the affordable face and refreshed text.
		if (!isActive)
		{
			GetComponent<SpriteRenderer>().sprite = Sprites[1];
			GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
			upgradeNameDisplay.color = new Color(1, 1, 1);
			tierEffectDisplay.color = new Color(1, 1, 1);
			buttonSprite.color = new Color(1, 1, 1);
			isActive = true;
			setBoxText();
		}
	}

	private System.Tuple<int, double> GetNumPlayerCouldBuy()
	{
		// Simulates repeated purchases without spending anything. For example, with currency 100,
		// price 10, add 0, power 1, scale 2 and a cap far off, it buys at 10, 20 and 40, then
		// stops at 80, returning 3 and 70.
		double cashOvered = globalStats.currencyLookup[upgradeCurrency];
		double boxCost = upgradeCost;
		int numLeftToBuy = 0;
		double costOfPurchasedUpgrades = 0;
		// Stops at the cap as well, counting from TimesUsed. The simulation skips the rounding up
		// that ScaleBoxCost applies.
		while (cashOvered >= boxCost && TimesUsed + numLeftToBuy < Cap)
		{
			numLeftToBuy += 1;
			cashOvered -= boxCost;
			costOfPurchasedUpgrades+=boxCost;
			boxCost = boxCost + upgradeAddFactor;
			boxCost = Unity.Mathematics.math.pow(boxCost, upgradePowerScaleFactor);
			boxCost *= upgradeScaleFactor;
		}
		
		// When nothing is affordable, the single price is returned, so the label never shows zero.
		if(costOfPurchasedUpgrades==0)
		{
			costOfPurchasedUpgrades = upgradeCost;
		}
		return new System.Tuple<int, double>(numLeftToBuy, costOfPurchasedUpgrades);
	}

	/// <summary>
	/// Unity calls this when any camera starts rendering the box. Labels are refreshed and sprite
	/// swaps resume.
	/// </summary>
	private void OnBecameVisible()
	{
		isOnscreen = true;
		setBoxText();
		updateCostTextDisplay();
	}

	/// <summary>
	/// Stops customBoxUpdate from changing the sprite while no camera renders the box.
	/// </summary>
	private void OnBecameInvisible()
	{
		isOnscreen = false;
	}
}
