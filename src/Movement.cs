/*
 * Drives a 2D platformer player character. Update turns Input System button edges into short-lived
 * buffers that expire on Invoke timers, and it nudges the body up small steps. FixedUpdate then
 * casts rays to classify ground and wall contact, applies gravity, and runs a state machine keyed
 * by cutsceneMode (normal control, dash, death freeze, long fall, spring). It writes Velocity +
 * momentum + movingPlatformVelocity into the Rigidbody2D each step. Jumps, wall jumps, air jumps,
 * dashes and springs all change the same Velocity and momentum fields and the counters
 * airJumpsLeft, airDashesLeft and wallJumpsLeft, which metal ground refills. For a loaded save to
 * skip Start's starting preset, load has to run before Start, because it clears init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.Universal;

/// <summary>
/// Also a SaveableObject: save and load at the end write and read this player's unlocks together
/// with the global currency and upgrade tables.
/// </summary>
public class Movement : SaveableObject
{
	/// <summary>
	/// JsonUtility cannot serialize dictionaries, so save flattens each upgrade entry into one of
	/// these key/value pairs and load copies them back by key.
	/// </summary>
	[Serializable]
	private struct SerializedUpgradeDict
	{
		public globalStats.globalUpgradeSet _Key;

		public double _Value;

		public SerializedUpgradeDict(globalStats.globalUpgradeSet newKey, double newValue)
		{
			_Key = newKey;
			_Value = newValue;
		}
	}

	/// <summary>
	/// Same flattening for the currency table, with one entry per Currencies value.
	/// </summary>
	[Serializable]
	private struct SerializedCurrencyDict
	{
		public globalStats.Currencies _Key;

		public double _Value;

		public SerializedCurrencyDict(globalStats.Currencies newKey, double newValue)
		{
			_Key = newKey;
			_Value = newValue;
		}
	}

	/// <summary>
	/// Snapshot written as JSON by save and parsed by load. Field names become the JSON keys, so
	/// renaming a field makes older save files load that field at its default value.
	/// </summary>
	private struct SaveObject
	{
		public Vector2 _respawnPoint;

		public bool _dashUnlocked;

		public int _maxDashes;

		public bool _wallJumpUnlocked;

		public bool _airJumpUnlocked;

		public int _maxAirJumps;

		public List<SerializedCurrencyDict> _currencies;

		public List<SerializedUpgradeDict> _globalUpgradeDict;

		public Vector2 _camPos;

		public float _camSize;

		public bool _blockSwapUnlocked;

		public bool _isBlueActive;

		public bool _lightActive;

		public float _lightRadius;

		public int _currentZone;

		public globalStats.area1states _area1State;

		public List<int> _visitedTeleporters;

		public bool _omniDashUnlocked;

		public bool _zone2cleared;

		public double _vmanScore;

		/// <summary>
		/// Parameters are positional and many share a type (a run of bools, several ints), so the
		/// call in save must list them in exactly this order. A swap still compiles and stores the
		/// wrong value.
		/// </summary>
		public SaveObject(Vector2 position, Vector2 respawnPoint, bool dashUnlocked, int maxDashes, bool wallJumpUnlocked, bool airJumpUnlocked, int maxAirJumps, List<SerializedUpgradeDict> globalUpgradeDict, List<SerializedCurrencyDict> currencies, Vector2 camPos, float camSize, bool blockSwapUnlocked, bool isBlueActive, bool lightActive, float lightRadius, int currentZone, globalStats.area1states area1State, List<int> visitedTeleporters, bool omnidashUnlocked, bool zone2cleared, double vmanScore)
		{
			_respawnPoint = respawnPoint;
			_dashUnlocked = dashUnlocked;
			_maxDashes = maxDashes;
			_wallJumpUnlocked = wallJumpUnlocked;
			_airJumpUnlocked = airJumpUnlocked;
			_maxAirJumps = maxAirJumps;
			_globalUpgradeDict = globalUpgradeDict;
			_currencies = currencies;
			_camPos = camPos;
			_camSize = camSize;
			_blockSwapUnlocked = blockSwapUnlocked;
			_isBlueActive = isBlueActive;
			_lightActive = lightActive;
			_lightRadius = lightRadius;
			_currentZone = currentZone;
			_area1State = area1State;
			_visitedTeleporters = visitedTeleporters;
			_omniDashUnlocked = omnidashUnlocked;
			_zone2cleared = zone2cleared;
			_vmanScore = vmanScore;
		}
	}

	/// <summary>
	/// Movement state read by the switch in FixedUpdate. Only none reads player controls through
	/// getPlayerControlledInput. dash drives Velocity from dashDirection, deathFreeze zeroes all
	/// motion, and longfall falls at half gravity to its own cap. spring pins horizontal velocity
	/// until cancelSpringCutscene runs or a usable dash press returns control to none.
	/// </summary>
	public enum cutsceneModes
	{
		none,
		dash,
		deathFreeze,
		longfall,
		spring
	}

	/// <summary>
	/// Surface type of the last contact, chosen by tag in FixedUpdate: a collider tagged Ground
	/// counts as Metal, anything else as Mossy. Only Metal contact refills air jumps, air dashes
	/// and wall jumps.
	/// </summary>
	private enum groundTypes
	{
		Metal,
		Mossy
	}

	/// <summary>
	/// Starting presets applied once by Start when no save was loaded. Each one sets music,
	/// currencies, unlocks, respawn point and active zone.
	/// </summary>
	public enum placesToStart
	{
		NORMAL,
		Course2,
		Course3,
		Course4,
		Course5,
		Area2,
		Area2Atom,
		area2c3,
		infMoney,
		a2c5
	}

	/// <summary>
	/// The horizontal speed limit is runSpeed * 10 wherever it is used, so the default 2000 caps
	/// Velocity.x at 20000.
	/// </summary>
	public float runSpeed = 2000f;

	public float jumpForce = 6000f;

	/// <summary>
	/// Coyote counters drop by 50 * fixedDeltaTime each physics step. That is one per step at a
	/// 0.02 s fixed step, so this value acts as a step count.
	/// </summary>
	public float maxCoyoteFrames = 3f;

	public float gravity = 9.8f;

	public float maxDownwardsSpeed = 2000f;

	[Header("Wall jump")]
	public float wallJumpMovementLockFrames = 0.1f;

	public float wallJumpForce = 300f;

	[SerializeField]
	private float dashFrames = 10f;

	[SerializeField]
	private float defaultDashCooldown = 0.1f;

	/// <summary>
	/// Both droop values feed the lerp factor Baseline + Intensity * (dashFrames -
	/// framesSinceLastDash), which scales the vertical part of an upward dash; the worked numbers
	/// are in FixedUpdate's dash case.
	/// </summary>
	public float DashDroopIntensityOverTime = 3f;

	public float DashDroopBaseline = 0.5f;

	public bool onGround = true;

	public bool facingRight = true;

	private Rigidbody2D body;

	/// <summary>
	/// Height of the previous hyper jump, also refreshed while standing on ground. The huge start
	/// value makes the first hyper with matching pre-dash direction count as lower than the last
	/// one.
	/// </summary>
	private float lastHyperY = 100000000f;

	[Header("Afterimages")]
	private Stack<SpriteRenderer> inactiveAfterimages = new Stack<SpriteRenderer>();

	private List<SpriteRenderer> activeAfterimages = new List<SpriteRenderer>();

	private List<float> afterimageTimeAlive = new List<float>();

	[SerializeField]
	private bool isOnMainMenu;

	[Header("Respawn points")]
	public Vector2 respawnPoint = new Vector2(0f, 0f);

	public Vector2 courseResetPoint = Vector2.zero;

	public bool isRespawningAtCheckpoints = true;

	/// <summary>
	/// Stays true until load runs outside the main menu. Start applies a starting preset only while
	/// it is still set.
	/// </summary>
	private bool init = true;

	/// <summary>
	/// Rolling window of recent platform velocities, kept at most
	/// movingPlatformMomentumCoyoteFrames long by CalcMovingPlatformVelocity. A jump inherits the
	/// largest entry, so jumping just after a platform stops still carries its speed.
	/// </summary>
	private Queue<Vector2> platformMomentumHistory = new Queue<Vector2>(7);

	private float MaxMovingPlatformInheritCd = 0.5f;

	[SerializeField]
	private placesToStart DEBUG_startingCourse;

	public Vector2 MoveAxis;

	public UnityEngine.Rendering.Universal.Light2D personalLight;

	[SerializeField]
	private GameObject globalLight;

	/// <summary>
	/// Colliders currently in contact, kept by OnCollisionEnter2D and OnCollisionExit2D and scanned
	/// each physics step by the squish check.
	/// </summary>
	private List<Collider2D> collidingBodies = new List<Collider2D>(100);

	[SerializeField]
	private float framesToReachTopSpeed = 2f;

	private SpriteRenderer sr;

	/// <summary>
	/// Next course number DoReverseCurrentAch expects, counting down from 10.
	/// </summary>
	private int reverseCurrent = 10;

	[SerializeField]
	private int movingPlatformMomentumCoyoteFrames = 7;

	private bool canStepUpThisFrame;

	public float maxWallCoyoteFrames;

	public float PostMaxDownwardsSpeedDrag;

	/// <summary>
	/// timeInAir and heightOfLastJumpStart are both reset on every ground or wall contact. Landing
	/// effects therefore measure from the last contact of any kind, not only from a jump.
	/// </summary>
	private float timeInAir;

	private float heightOfLastJumpStart;

	/// <summary>
	/// Set for 0.03 s after any launch. Ground detection and the floor branch of OnCollisionStay2D
	/// ignore contact meanwhile, so the launch step does not snap the player back onto the ground.
	/// </summary>
	private bool recentlyJumped;

	private Vector2 wallJumpFacing;

	/// <summary>
	/// Horizontal direction of the current wall jump or side spring. While it is non-zero,
	/// FixedUpdate does not grab walls; MoveLeftAndRight clears it once the movement lock runs out.
	/// </summary>
	public float wallJumpDirection;

	public float wallJumpMovementLockRemaining;

	/// <summary>
	/// Refilled to maxWallJumps by metal ground and springs. FixedUpdate sets it to -1 when it
	/// reaches 0 and the final cling starts, so that transition happens only once.
	/// </summary>
	public int wallJumpsLeft;

	public int maxWallJumps;

	public int maxWallSlideSpeed;

	public int wallSlideFriction;

	private float finalWallClingTimeLeft;

	public float finalWallClingTime;

	private bool isFinalWallClingActive;

	private bool emitWallSlideParticlesThisFrame;

	[Header("Air jump")]
	public float airJumpForce;

	public int maxAirJumps;

	public int airJumpsLeft;

	[Header("Dash")]
	private bool dashBuffer;

	[SerializeField]
	private float dashSpeed;

	private float dashFramesRemaining;

	public bool dashActive;

	public float dashCooldown;

	private bool wallBouncePossible;

	[SerializeField]
	public int maxAirDashes;

	public int airDashesLeft;

	private Vector2 dashDirection;

	private bool WaitingForDashInput;

	[SerializeField]
	private float dashTimeStopTime;

	public bool hitDashResetterWhileInCurrentDash;

	/// <summary>
	/// Momentum held just before a dash started. endDash and CheckForSuperJump add it back when the
	/// dash keeps going the same way.
	/// </summary>
	private Vector2 preDashMomentum;

	[SerializeField]
	private float dashBoostMin;

	[SerializeField]
	private float dashBoostMax;

	[SerializeField]
	private float dashBoostUpwards;

	[Header("Unlocks")]
	public bool wallJumpUnlocked;

	public bool doubleJumpUnlocked;

	public bool dashUnlocked;

	public bool blockSwapUnlocked;

	public bool omniDashUnlocked;

	public AudioSource audioSource;

	public AudioClip[] bigJumpSFX;

	public AudioClip[] smallJumpSFX;

	public AudioClip[] dashSFX;

	public AudioClip[] airJumpSFX;

	public AudioClip[] deathSFX;

	public AudioClip MetalSlideSFX;

	public AudioClip GrassSlideSFX;

	public float endPosition;

	public bool GamePaused;

	private bool isDead;

	public cutsceneModes cutsceneMode;

	private InputAction moveAction;

	private InputAction jumpAction;

	private InputAction jumpAction2;

	private InputAction dashAction;

	private InputAction dashAction2;

	private InputAction resetAction;

	public bool OnWall;

	public bool touchingSideOfMovingBlock;

	private float coyoteFrames;

	private float wallCoyoteFrames;

	private float wallCoyoteDir;

	private float movingPlatformCoyote;

	[Header("Dash collider stats")]
	[SerializeField]
	private BoxCollider2D normalCollider;

	[SerializeField]
	private Vector2 defaultColliderSize;

	[SerializeField]
	private Vector2 defaultColliderOffset;

	[SerializeField]
	private Vector2 dashColliderSize;

	[SerializeField]
	private Vector2 dashColliderOffset;

	public Animator animator;

	public cameraMover cam;

	private bool canHyper;

	/// <summary>
	/// The Rigidbody velocity is rebuilt every physics step as Velocity + momentum +
	/// movingPlatformVelocity. Velocity carries controlled motion; momentum carries boosts that
	/// decay over time and are added through addMomentum.
	/// </summary>
	public Vector2 momentum;

	public Vector2 Velocity;

	public Vector2 movingPlatformVelocity;

	[Header("Momentum")]
	[SerializeField]
	private float dashJumpMagnitude;

	[SerializeField]
	private float hyperJumpMagnitude;

	[SerializeField]
	private float hyperJumpHeightMod;

	[SerializeField]
	private float momentumDecay;

	private float lastAppliedMomentum;

	[SerializeField]
	private float MovingOppositeMomentumDecay;

	[SerializeField]
	private float flatMomentumDecay;

	[Header("Wallbounce")]
	[SerializeField]
	private Vector2 wallBounceMagnitude;

	[SerializeField]
	private float wallBounceMovementLock;

	[Header("Dashbounce")]
	[SerializeField]
	private float dashBounceMagnitude;

	/// <summary>
	/// Set to 4 when a straight-down dash hits ground. While it is above zero, a ground jump gets
	/// the dash-bounce boost and CheckForSuperJump does nothing.
	/// </summary>
	private int DashBounceFrames;

	[SerializeField]
	private float afterimageMomentumMagnitudeRequired;

	[SerializeField]
	private float afterimageFrequency;

	[SerializeField]
	private float afterimageLifetime;

	private float timeSinceLastAfterimage;

	[SerializeField]
	private Color[] afterimageColors;

	[SerializeField]
	private float jumpApexSpeedBonus;

	[SerializeField]
	private float jumpApexAntiGrav;

	[SerializeField]
	private bool atJumpApex;

	[SerializeField]
	private float fastFallMod;

	private bool jumpBuffer;

	/// <summary>
	/// Only normal jumps can be cut short by releasing jump. The air-jump speed gate is 200 after a
	/// normal jump and 700 after any special launch.
	/// </summary>
	private bool MostRecentUpwardsMoveWasNormalJump;

	[Header("BlockSwapper")]
	[SerializeField]
	private colouredBlockSwapper blockSwapper;

	/// <summary>
	/// Block colour restored on every respawn when block swapping is unlocked.
	/// </summary>
	public bool isBlueActiveOnRespawn;

	public float longfallMult;

	[SerializeField]
	public pauseMenuScript pauseMenu;

	[SerializeField]
	private LayerMask groundRaycastLayer;

	[SerializeField]
	private LayerMask blockingGroundRaycastLayer;

	[Header("Light Upgrades")]
	[SerializeField]
	public float lightRadius;

	[SerializeField]
	public bool lightActive = false;

	[Header("SweatingEffect")]
	[SerializeField]
	private ParticleSystem sweatParticles;

	private bool Sweating;

	public float framesSinceLastDash;

	[SerializeField]
	private ParticleSystem metalLandParticles;

	[SerializeField]
	private ParticleSystem grassLandParticles;

	[SerializeField]
	private ParticleSystem metalWallParticles;

	[SerializeField]
	private ParticleSystem grassWallParticles;

	private groundTypes currentGroundType;

	private bool jumpCutBuffer;

	public PlatformMover currentlyTouchedMovingPlatform;

	public PlatformMover lastTouchedMovingPlatform;

	[SerializeField]
	private float maxPlatformMomentumInherited;

	private float movingPlatformInheritCooldown;

	private Vector2 lastInheritedPlatformV;

	[SerializeField]
	private float squishDistance;

	/// <summary>
	/// Consecutive physics steps spent squished; reset to 0 on any step without a squish.
	/// </summary>
	private int framesSquished;

	private bool squishedThisFrame;

	[SerializeField]
	private int SquishGraceFrames;

	private float tiredSoundCooldown;

	[SerializeField]
	private StepUpAnimationScript stepUpAnim;

	/// <summary>
	/// Springs hit since the last ground or wall contact; both contact handlers reset it.
	/// </summary>
	private int ach_boingboing;

	/// <summary>
	/// On the main menu this only frames the camera and hides the player. In play it applies a
	/// starting preset while init is still set, then pools afterimage sprites and loads the active
	/// zone. It also places the player at respawnPoint and looks up input actions by name. Update
	/// and FixedUpdate use those actions, so this has to run before them.
	/// </summary>
	private void Start()
	{
		if (isOnMainMenu)
		{
			if (Singleton<globalStats>.Instance.currentA1State == globalStats.area1states.Overgrown)
			{
				Camera.main.orthographicSize = 1200f;
				Camera.main.transform.position += new Vector3(0f, 650f);
			}
			// Deactivating the parent also deactivates this object, so Update and FixedUpdate
			// never run on the menu copy, whose input actions stay unassigned.
			base.transform.parent.gameObject.SetActive(false);
			return;
		}
		else
		{
			if (SteamManager.Initialized)
			{
				Steamworks.SteamUserStats.SetStat("Secrets", Singleton<globalStats>.Instance.secretsFound);
			}
			if (init)
			{
				// One-shot override held in a static field. It is copied into DEBUG_startingCourse
				// and then reset to NORMAL, so a later Start does not apply it again.
				if (globalStats.placesToStartOverride != placesToStart.NORMAL)
				{
					DEBUG_startingCourse = globalStats.placesToStartOverride;
					globalStats.placesToStartOverride = placesToStart.NORMAL;
				}
				// Blocks start blue before the preset switch; Course5 flips them back afterwards.
				blockSwapper.swapBlocks(BlueActive: true);
				switch (DEBUG_startingCourse)
				{
				// Grants every unlock, with 100 air jumps and 100 air dashes, and maxes each
				// listed currency.
				case placesToStart.infMoney:
					Singleton<MusicPlayer>.Instance.JumpToNewMusic(MusicPlayer.AUDIO_ID.Area1Track1);
					globalStats.currencyLookup[globalStats.Currencies.Cash] = 1E+300;
					globalStats.currencyLookup[globalStats.Currencies.GreenPower] = 1E+300;
					globalStats.currencyLookup[globalStats.Currencies.AtomicPower] = 1E+300;
					globalStats.currencyLookup[globalStats.Currencies.CloneDust] = 1E+300;
					wallJumpUnlocked = true;
					doubleJumpUnlocked = true;
					maxAirJumps = 100;
					dashUnlocked = true;
					maxAirDashes = 100;
					omniDashUnlocked = true;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.zipMoversUnlocked] = 1.0;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.unlockJiggleDrops] = 100.0;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.moreRefreshOrbs] = 100.0;
					blockSwapUnlocked = true;
					Singleton<ZoneLoader>.Instance.activeZone = 1;
					break;
				// A normal start resets Cash to 0. In Vman mode it plays that track and widens the
				// camera instead of storing the music preference.
				case placesToStart.NORMAL:
					globalStats.currencyLookup[globalStats.Currencies.Cash] = 0.0;
					if (!VmanScript.isCurrentlyVman)
					{
						Singleton<MusicPlayer>.Instance.JumpToNewMusic(MusicPlayer.AUDIO_ID.Area1Track1);
						PlayerPrefs.SetInt("ActiveMusic", 1);
						PlayerPrefs.Save();
					}
					else
					{
						Singleton<MusicPlayer>.Instance.JumpToNewMusic(MusicPlayer.AUDIO_ID.Vman);
						cam.camSize = 752f;
					}
					Singleton<ZoneLoader>.Instance.activeZone = 1;
					break;
				case placesToStart.Course2:
					Singleton<MusicPlayer>.Instance.JumpToNewMusic(MusicPlayer.AUDIO_ID.Area1Track1);
					globalStats.currencyLookup[globalStats.Currencies.Cash] = 2000.0;
					respawnPoint = new Vector2(4333f, 1885f);
					wallJumpUnlocked = true;
					Singleton<ZoneLoader>.Instance.activeZone = 1;
					break;
				case placesToStart.Course3:
					Singleton<MusicPlayer>.Instance.JumpToNewMusic(MusicPlayer.AUDIO_ID.Area1Track2);
					globalStats.currencyLookup[globalStats.Currencies.Cash] = 2000000.0;
					respawnPoint = new Vector2(9249f, 6966f);
					wallJumpUnlocked = true;
					dashUnlocked = true;
					maxAirDashes = 1;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.cashPerLoop] = 2.0;
					Singleton<ZoneLoader>.Instance.activeZone = 1;
					break;
				case placesToStart.Course4:
					Singleton<MusicPlayer>.Instance.JumpToNewMusic(MusicPlayer.AUDIO_ID.Area1Track2);
					globalStats.currencyLookup[globalStats.Currencies.Cash] = 2E+12;
					respawnPoint = new Vector2(19863f, 10545f);
					wallJumpUnlocked = true;
					doubleJumpUnlocked = true;
					maxAirJumps = 1;
					dashUnlocked = true;
					maxAirDashes = 1;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.cashPerLoop] = 5.0;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.cloneMult] = 1.0;
					cam.camSize = 752f;
					Singleton<ZoneLoader>.Instance.activeZone = 1;
					break;
				case placesToStart.Course5:
					Singleton<MusicPlayer>.Instance.JumpToNewMusic(MusicPlayer.AUDIO_ID.Area1Track2);
					blockSwapper.swapBlocks(BlueActive: false);
					globalStats.currencyLookup[globalStats.Currencies.Cash] = 1E+18;
					respawnPoint = new Vector2(-1053f, -180f);
					wallJumpUnlocked = true;
					doubleJumpUnlocked = true;
					maxAirJumps = 1;
					dashUnlocked = true;
					maxAirDashes = 1;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.cashPerLoop] = 6.0;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.cloneMult] = 1.0;
					cam.camSize = 752f;
					Singleton<ZoneLoader>.Instance.activeZone = 1;
					break;
				case placesToStart.Area2:
					Singleton<MusicPlayer>.Instance.JumpToNewMusic(MusicPlayer.AUDIO_ID.Area2Track1);
					globalStats.currencyLookup[globalStats.Currencies.Cash] = 2E+12;
					respawnPoint = new Vector2(16740f, 5000f);
					wallJumpUnlocked = true;
					doubleJumpUnlocked = true;
					maxAirJumps = 1;
					dashUnlocked = true;
					maxAirDashes = 1;
					blockSwapUnlocked = true;
					Singleton<ZoneLoader>.Instance.activeZone = 2;
					lightActive = true;
					personalLight.pointLightOuterRadius = lightRadius;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.cashPerLoop] = 8.0;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.cloneMult] = 1.0;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.maxCloneBigness] = 1.0;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.maxCloneFastness] = 1.0;
					cam.camSize = 752f;
					break;
				case placesToStart.Area2Atom:
					Singleton<MusicPlayer>.Instance.JumpToNewMusic(MusicPlayer.AUDIO_ID.Area2Track1);
					globalStats.currencyLookup[globalStats.Currencies.Cash] = 2E+12;
					respawnPoint = new Vector2(19945f, 0f);
					wallJumpUnlocked = true;
					doubleJumpUnlocked = true;
					maxAirJumps = 1;
					dashUnlocked = true;
					maxAirDashes = 1;
					blockSwapUnlocked = true;
					Singleton<ZoneLoader>.Instance.activeZone = 2;
					lightActive = true;
					personalLight.pointLightOuterRadius = lightRadius;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.cashPerLoop] = 8.0;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.cloneMult] = 1.0;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.maxCloneBigness] = 1.0;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.maxCloneFastness] = 1.0;
					cam.camSize = 752f;
					break;
				case placesToStart.area2c3:
					Singleton<MusicPlayer>.Instance.JumpToNewMusic(MusicPlayer.AUDIO_ID.Area2Track1);
					globalStats.currencyLookup[globalStats.Currencies.Cash] = 0.0;
					globalStats.currencyLookup[globalStats.Currencies.GreenPower] = 10000.0;
					globalStats.currencyLookup[globalStats.Currencies.AtomicPower] = 1000000.0;
					respawnPoint = new Vector2(19945f, 0f);
					wallJumpUnlocked = true;
					doubleJumpUnlocked = true;
					maxAirJumps = 1;
					dashUnlocked = true;
					maxAirDashes = 1;
					blockSwapUnlocked = true;
					Singleton<ZoneLoader>.Instance.activeZone = 2;
					lightActive = true;
					personalLight.pointLightOuterRadius = lightRadius;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.cashPerLoop] = 8.0;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.cloneMult] = 1.0;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.maxCloneBigness] = 1.0;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.maxCloneFastness] = 1.0;
					cam.camSize = 752f;
					break;
				case placesToStart.a2c5:
					Singleton<MusicPlayer>.Instance.JumpToNewMusic(MusicPlayer.AUDIO_ID.Area2Track1);
					globalStats.currencyLookup[globalStats.Currencies.Cash] = 0.0;
					globalStats.currencyLookup[globalStats.Currencies.GreenPower] = 10000.0;
					globalStats.currencyLookup[globalStats.Currencies.AtomicPower] = 1000000.0;
					respawnPoint = new Vector2(19945f, 0f);
					wallJumpUnlocked = true;
					doubleJumpUnlocked = true;
					maxAirJumps = 1;
					dashUnlocked = true;
					maxAirDashes = 1;
					blockSwapUnlocked = true;
					Singleton<ZoneLoader>.Instance.activeZone = 2;
					lightActive = true;
					personalLight.pointLightOuterRadius = lightRadius;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.cashPerLoop] = 8.0;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.cloneMult] = 1.0;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.maxCloneBigness] = 1.0;
					globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.maxCloneFastness] = 1.0;
					cam.camSize = 752f;
					break;
				}
			}
			// sr is the sprite copied into each afterimage by HandleAfterimages.
			sr = base.transform.Find("Sprite").GetComponent<SpriteRenderer>();
			// Every renderer under the sibling Afterimages object is pooled and hidden, so the
			// child count limits how many afterimages can be visible at once.
			SpriteRenderer[] afterimageRenderers = base.transform.parent.Find("Afterimages").GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer spriteRenderer in afterimageRenderers)
			{
				inactiveAfterimages.Push(spriteRenderer);
				spriteRenderer.gameObject.SetActive(value: false);
			}
			Singleton<ZoneLoader>.Instance.LoadZone(Singleton<ZoneLoader>.Instance.activeZone, force: true);
			// Entering zone 2 while area 1 is in the tripBreaker state returns area 1 to normal.
			if (Singleton<ZoneLoader>.Instance.activeZone == 2 && Singleton<globalStats>.Instance.currentA1State == globalStats.area1states.tripBreaker)
			{
				Singleton<globalStats>.Instance.currentA1State = globalStats.area1states.normal;
			}
			personalLight.enabled = lightActive;
			// respawnPoint comes from the preset above or from an earlier load.
			base.transform.position = respawnPoint;
			cam.newTarget(base.gameObject, cam.defaultoffset, newIsAutoMode: true, Vector2.zero);
			body = GetComponent<Rigidbody2D>();
			moveAction = InputSystem.actions.FindAction("Move");
			jumpAction = InputSystem.actions.FindAction("Jump");
			jumpAction2 = InputSystem.actions.FindAction("Jump2");
			dashAction = InputSystem.actions.FindAction("Dash");
			dashAction2 = InputSystem.actions.FindAction("Dash2");
			resetAction = InputSystem.actions.FindAction("QuickReset");
			animator = base.transform.Find("Sprite").GetComponent<Animator>();
			LandingSquashStretch();
		}
		// TimeStop restores this same baseGameSpeed when a hit-stop ends.
		Singleton<globalStats>.Instance.UpdateRpCap();
		Steamworks.SteamUserStats.StoreStats();
		Time.timeScale = globalStats.baseGameSpeed;
	}

	/// <summary>
	/// Samples button presses every rendered frame, so presses are not lost when no physics step
	/// runs that frame. It also handles afterimages, pushes the body up small ledges while running
	/// fast, and refines a pending dash direction.
	/// </summary>
	private void Update()
	{
		if (!pauseMenu.menuOpen && !GamePaused)
		{
			if (dashAction.WasPressedThisFrame() || dashAction2.WasPressedThisFrame())
			{
				// Cancelling first restarts the 0.12 s expiry, so an older timer cannot clear a
				// fresh press.
				dashBuffer = true;
				CancelInvoke("cancelDashBuffer");
				Invoke("cancelDashBuffer", 0.12f);
			}
			if (jumpAction.WasPressedThisFrame() || jumpAction2.WasPressedThisFrame())
			{
				jumpBuffer = true;
				CancelInvoke("cancelJumpBuffer");
				CancelInvoke("cancelJumpCutBuffer");
				// A new jump press clears any pending jump-cut, so a release left over from the
				// last jump cannot cut the new one short.
				cancelJumpCutBuffer();
				// During a dash the jump buffer lasts 0.2 s, so a jump pressed early in the dash
				// can still start a super jump when the dash reaches ground.
				if (cutsceneMode == cutsceneModes.dash)
				{
					Invoke("cancelJumpBuffer", 0.2f);
				}
				else
				{
					Invoke("cancelJumpBuffer", 0.12f);
				}
			}
			// A release arms the jump-cut for 0.26 s; getPlayerControlledInput uses it to cut a
			// rising normal jump short.
			if (jumpAction.WasReleasedThisFrame() || jumpAction2.WasReleasedThisFrame())
			{
				jumpCutBuffer = true;
				CancelInvoke("cancelJumpCutBuffer");
				Invoke("cancelJumpCutBuffer", 0.26f);
			}
			if (resetAction.WasPressedThisFrame() && !GamePaused)
			{
				respawn(manuallyTriggered: true);
			}
		}
		HandleAfterimages();
		// Step-up probes. While dashing they start 10 units higher, and the side and floor probes
		// reach 2 units further. wallJumpFacing was set by the last FixedUpdate, so these probes
		// face the way that step found.
		float stepRayHeight = 10f;
		float dashRayReach = 0f;
		if (cutsceneMode == cutsceneModes.dash)
		{
			dashRayReach = 2f;
			stepRayHeight += 10f;
		}
		Vector2 stepSideRayStart;
		Vector2 stepFloorRayStart;
		Vector2 headSideRayStart;
		Vector2 footSideRayStart;
		if (facingRight)
		{
			stepSideRayStart = base.transform.position + new Vector3(24f, stepRayHeight);
			stepFloorRayStart = base.transform.position + new Vector3(27f + dashRayReach, stepRayHeight);
			headSideRayStart = base.transform.position + new Vector3(15f, 19f);
			footSideRayStart = base.transform.position + new Vector3(15f, -18f);
		}
		else
		{
			stepSideRayStart = base.transform.position + new Vector3(-24f, stepRayHeight);
			stepFloorRayStart = base.transform.position + new Vector3(-27f - dashRayReach, stepRayHeight);
			headSideRayStart = base.transform.position + new Vector3(-15f, 19f);
			footSideRayStart = base.transform.position + new Vector3(-15f, -18f);
		}
		Debug.DrawRay(stepSideRayStart, wallJumpFacing * (6f + dashRayReach), Color.red);
		Debug.DrawRay(stepFloorRayStart, Vector2.down * (33f + stepRayHeight), Color.red);
		RaycastHit2D stepSideHit = Physics2D.Raycast(stepSideRayStart, wallJumpFacing, 6f + dashRayReach, groundRaycastLayer);
		RaycastHit2D stepFloorHit = Physics2D.Raycast(stepFloorRayStart, Vector2.down, 33f + stepRayHeight, groundRaycastLayer);
		RaycastHit2D footSideHit = Physics2D.Raycast(footSideRayStart, wallJumpFacing, 14f, groundRaycastLayer);
		RaycastHit2D headSideHit = Physics2D.Raycast(headSideRayStart, wallJumpFacing, 14f, groundRaycastLayer);
		RaycastHit2D sideHit;
		if (onGround || dashActive)
		{
			sideHit = stepSideHit;
		}
		else
		{
			sideHit = footSideHit;
		}
		// Steps up only when all of these hold: not on the first physics step of a dash, floor
		// found ahead, nothing blocking at step height (grounded or dashing) or foot height
		// (airborne), nothing at head height, moving faster than half top speed, and not rising at
		// 10 or more. With runSpeed 2000 the speed threshold is 10000.
		if (dashFramesRemaining != dashFrames && stepFloorHit && !sideHit && !headSideHit && Mathf.Abs(Velocity.x) > runSpeed * 10f / 2f && body.linearVelocityY < 10f)
		{
			Vector3 positionBeforeStep = base.transform.position;
			// Example: a floor hit at y 100 with collider size.y 40 and offset.y 0 gives stepTop
			// 140. If the player is below 140, y becomes 102. onSteppedUp receives the old
			// position minus the new one.
			float stepTop = stepFloorHit.point.y + defaultColliderSize.y + defaultColliderOffset.y;
			if (stepTop > base.transform.position.y)
			{
				base.transform.position = new Vector2(base.transform.position.x, stepTop - 38f);
				stepUpAnim.onSteppedUp(positionBeforeStep - base.transform.position);
			}
		}
		// Set when a dash starts with no usable direction. Until FixedUpdate's dash case clears it
		// on the next physics step, the stick is read again, giving a short window to aim the
		// dash.
		if (WaitingForDashInput)
		{
			MoveAxis = NormaliseInput(moveAction.ReadValue<Vector2>());
			// Without omni-dash, purely vertical input is ignored and the vertical part is
			// dropped. On the ground, a downward part is dropped too.
			if (MoveAxis != Vector2.zero && (omniDashUnlocked || MoveAxis.x != 0f))
			{
				dashDirection = MoveAxis;
				if (!omniDashUnlocked)
				{
					dashDirection.y = 0f;
				}
				if (onGround && dashDirection.y < 0f)
				{
					dashDirection.y = 0f;
				}
				dashDirection.Normalize();
			}
		}
	}

	/// <summary>
	/// The order matters: squish check, camera offset, timers, ground and wall raycasts, gravity,
	/// dash timer, cutscene switch, animator, momentum decay, platform velocity, and finally the
	/// Rigidbody write. Later stages read flags that earlier stages set in the same step.
	/// </summary>
	private void FixedUpdate()
	{
		if (GamePaused)
		{
			// GamePaused only blocks Update's input sampling until the next physics step clears
			// it.
			GamePaused = false;
		}
		if (!isDead)
		{
			// A body counts as squishing when Collider2D.Distance to it is below squishDistance
			// (negative on overlap). Example: with SquishGraceFrames 3, death comes on the fourth
			// squished step in a row. While squished, the final velocity is only the platform's.
			squishedThisFrame = false;
			foreach (Collider2D collidingBody in collidingBodies)
			{
				if (normalCollider.Distance(collidingBody).distance < squishDistance)
				{
					squishedThisFrame = true;
					Debug.Log("Squish");
				}
			}
			if (squishedThisFrame)
			{
				framesSquished++;
				if (framesSquished > SquishGraceFrames)
				{
					onDeath();
				}
			}
			else
			{
				framesSquished = 0;
			}
		}
		MoveAxis = NormaliseInput(moveAction.ReadValue<Vector2>());
		// The camera look-ahead is left alone during a downward dash. For a combined vertical
		// speed of -1500, the offset is 620 + clamp(-1380, -1600, 1E+08) = -760. For -300 while
		// airborne off walls, it is the default plus -300 / 3.3.
		if (!dashActive || !(dashDirection.y < 0f))
		{
			if (Velocity.y + momentum.y < -850f)
			{
				cam.NewPlayersetOffset(new Vector3(0f, 620f + Mathf.Clamp((Velocity.y + momentum.y) * 0.92f, -1600f, 1E+08f)));
			}
			else if (Velocity.y + momentum.y < -150f && !OnWall && !onGround)
			{
				cam.NewPlayersetOffset(new Vector3(0f, cam.defaultoffset.y + (Velocity.y + momentum.y) / 3.3f));
			}
			else
			{
				cam.NewPlayersetOffset(cam.defaultoffset);
			}
		}
		// Timers stop decreasing once below -1, so they rest just under -1 and the < 0 and > 0
		// checks elsewhere stay stable.
		if (dashCooldown > -1f)
		{
			dashCooldown -= Time.fixedDeltaTime;
		}
		if (tiredSoundCooldown > -1f)
		{
			tiredSoundCooldown -= Time.fixedDeltaTime;
		}
		if (movingPlatformInheritCooldown > -1f)
		{
			movingPlatformInheritCooldown -= Time.fixedDeltaTime;
		}
		if (DashBounceFrames > -1)
		{
			DashBounceFrames--;
		}
		Vector2 backFootRayStart;
		Vector2 backBlockingRayStart;
		Vector2 frontFootRayStart;
		Vector2 frontBlockingRayStart;
		Vector2 middleFootRayStart;
		Vector2 headWallRayStart;
		Vector2 footWallRayStart;
		// Ray origins mirror with facing. wallJumpFacing is set here and also used by Update's
		// step probes and the wall rays below.
		if (facingRight)
		{
			backFootRayStart = base.transform.position + new Vector3(-15f, -18f, 0f);
			backBlockingRayStart = base.transform.position + new Vector3(-9f, -18f, 0f);
			frontFootRayStart = base.transform.position + new Vector3(25f, -18f, 0f);
			frontBlockingRayStart = base.transform.position + new Vector3(21f, -18f, 0f);
			middleFootRayStart = base.transform.position + new Vector3(6f, -18f, 0f);
			headWallRayStart = base.transform.position + new Vector3(15f, 19f, 0f);
			footWallRayStart = base.transform.position + new Vector3(15f, -18f, 0f);
			wallJumpFacing = Vector2.right;
		}
		else
		{
			backFootRayStart = base.transform.position + new Vector3(15f, -18f, 0f);
			backBlockingRayStart = base.transform.position + new Vector3(9f, -18f, 0f);
			frontFootRayStart = base.transform.position + new Vector3(-25f, -18f, 0f);
			frontBlockingRayStart = base.transform.position + new Vector3(-21f, -18f, 0f);
			middleFootRayStart = base.transform.position + new Vector3(-6f, -18f, 0f);
			headWallRayStart = base.transform.position + new Vector3(-15f, 19f);
			footWallRayStart = base.transform.position + new Vector3(-15f, -18f);
			wallJumpFacing = Vector2.left;
		}
		Debug.DrawRay(backFootRayStart, Vector2.down * 23f, Color.green);
		Debug.DrawRay(frontFootRayStart, Vector2.down * 23f, Color.green);
		Debug.DrawRay(middleFootRayStart, Vector2.down * 23f, Color.green);
		Debug.DrawRay(backBlockingRayStart, Vector2.down * 23f, Color.blue);
		Debug.DrawRay(frontBlockingRayStart, Vector2.down * 23f, Color.blue);
		// Each foot ray has a matching ray on the blocking layer. A foot counts as grounded only
		// when its ground ray hits and its blocking ray does not.
		RaycastHit2D backGroundHit = Physics2D.Raycast(backFootRayStart, Vector2.down, 22f, groundRaycastLayer);
		RaycastHit2D backBlockingHit = Physics2D.Raycast(backBlockingRayStart, Vector2.down, 22f, blockingGroundRaycastLayer);
		RaycastHit2D frontGroundHit = Physics2D.Raycast(frontFootRayStart, Vector2.down, 22f, groundRaycastLayer);
		RaycastHit2D frontBlockingHit = Physics2D.Raycast(frontBlockingRayStart, Vector2.down, 22f, blockingGroundRaycastLayer);
		RaycastHit2D middleGroundHit = Physics2D.Raycast(middleFootRayStart, Vector2.down, 22f, groundRaycastLayer);
		RaycastHit2D backShortHit = Physics2D.Raycast(backFootRayStart, Vector2.down, 5f, groundRaycastLayer);
		RaycastHit2D frontShortHit = Physics2D.Raycast(frontFootRayStart, Vector2.down, 5f, groundRaycastLayer);
		RaycastHit2D backReverseHit = Physics2D.Raycast(backFootRayStart, Vector2.down, -25f, groundRaycastLayer);
		RaycastHit2D frontReverseHit = Physics2D.Raycast(frontFootRayStart, Vector2.down, -25f, groundRaycastLayer);
		// Wall rays reach 3 units further while on a moving platform or dashing.
		float wallRayReach = 0f;
		if (currentlyTouchedMovingPlatform != null || dashActive)
		{
			wallRayReach = 3f;
		}
		Debug.DrawRay(footWallRayStart, wallJumpFacing * 12f, Color.green);
		Debug.DrawRay(headWallRayStart, wallJumpFacing * 12f, Color.green);
		RaycastHit2D footWallHit = Physics2D.Raycast(footWallRayStart, wallJumpFacing, 12f + wallRayReach, groundRaycastLayer);
		RaycastHit2D headWallHit = Physics2D.Raycast(headWallRayStart, wallJumpFacing, 12f + wallRayReach, groundRaycastLayer);
		RaycastHit2D footWallBlockingHit = Physics2D.Raycast(footWallRayStart, wallJumpFacing, 12f + wallRayReach, blockingGroundRaycastLayer);
		RaycastHit2D headWallBlockingHit = Physics2D.Raycast(headWallRayStart, wallJumpFacing, 12f + wallRayReach, blockingGroundRaycastLayer);
		if (backShortHit || frontShortHit)
		{
			if (!backReverseHit && !frontReverseHit && currentlyTouchedMovingPlatform == null)
			{
				base.transform.position += new Vector3(0f, 10f, 0f);
			}
		}
		// Grounded when the middle foot hits with neither edge blocked, or the back foot is
		// unblocked, or the front foot is unblocked while rising slower than 200. Contact is
		// ignored right after a launch and while pushing against the side of a moving block. The
		// surface type comes from the back, front, then middle hit, in that order.
		if ((middleGroundHit.collider != null && backBlockingHit.collider == null && frontBlockingHit.collider == null) || (backGroundHit.collider != null && backBlockingHit.collider == null) || (frontGroundHit.collider != null && frontBlockingHit.collider == null && Velocity.y < 200f))
		{
			if ((!touchingSideOfMovingBlock || currentlyTouchedMovingPlatform == null) && !recentlyJumped)
			{
				if (backGroundHit.collider != null)
				{
					if (backGroundHit.collider.CompareTag("Ground"))
					{
						touchedSolidGround(touchedGround: true);
					}
					else
					{
						touchedMossyGround(touchedGround: true);
					}
				}
				else if (frontGroundHit.collider != null)
				{
					if (frontGroundHit.collider.CompareTag("Ground"))
					{
						touchedSolidGround(touchedGround: true);
					}
					else
					{
						touchedMossyGround(touchedGround: true);
					}
				}
				else if (middleGroundHit.collider != null)
				{
					if (middleGroundHit.collider.CompareTag("Ground"))
					{
						touchedSolidGround(touchedGround: true);
					}
					else
					{
						touchedMossyGround(touchedGround: true);
					}
				}
				Velocity.y = 0f;
				onGround = true;
				OnWall = false;
				wallCoyoteFrames = 0f;
				// Landing zeroes vertical speed, leaves the wall, and refills the ground coyote
				// time that the airborne branch below counts down.
				coyoteFrames = maxCoyoteFrames;
				DisableAllWallslideParticles();
			}
		}
		else
		{
			// Grabbing a wall needs an unblocked wall hit, being airborne, rising slower than 200
			// (unless dashing), wall jump unlocked, and no wall-jump direction still active.
			if (((footWallHit.collider != null && footWallBlockingHit.collider == null) || (headWallHit.collider != null && headWallBlockingHit.collider == null)) && !onGround && (Velocity.y <= 200f || dashActive) && wallJumpUnlocked && wallJumpDirection == 0f)
			{
				// Only a foot-height hit emits slide particles; a head-only hit turns them off.
				if (footWallHit.collider != null)
				{
					emitWallSlideParticlesThisFrame = true;
					if (footWallHit.collider.CompareTag("Ground"))
					{
						touchedSolidGround(touchedGround: false);
					}
					else
					{
						touchedMossyGround(touchedGround: false);
					}
				}
				else if (headWallHit.collider != null)
				{
					emitWallSlideParticlesThisFrame = false;
					if (headWallHit.collider.CompareTag("Ground"))
					{
						touchedSolidGround(touchedGround: false);
					}
					else
					{
						touchedMossyGround(touchedGround: false);
					}
				}
				bool wallJumped = false;
				// A wall bounce comes from an up-diagonal dash deflected by a wall (see the dash
				// case) plus a buffered jump. It ends the dash without the 0.35 speed cut,
				// performs a full-strength SpecialWallJump, then adds wallBounceMagnitude.x of
				// momentum along -wallJumpDirection.
				if (wallBouncePossible && jumpBuffer)
				{
					MostRecentUpwardsMoveWasNormalJump = false;
					normalCollider.offset = defaultColliderOffset;
					normalCollider.size = defaultColliderSize;
					cutsceneMode = cutsceneModes.none;
					endDash(capVerticalV: false);
					SpecialWallJump(1f, wallBounceMovementLock, Vector2.up * wallBounceMagnitude.y);
					addMomentum(new Vector2(-wallJumpDirection, 0f), wallBounceMagnitude.x);
					wallJumped = true;
				}
				else if (cutsceneMode == cutsceneModes.dash && dashDirection.y <= 0f)
				{
					normalCollider.offset = defaultColliderOffset;
					normalCollider.size = defaultColliderSize;
					cutsceneMode = cutsceneModes.none;
					OnWall = true;
					endDash();
					if (framesSinceLastDash > dashBoostMin && framesSinceLastDash < dashBoostMax && jumpBuffer)
					{
						MostRecentUpwardsMoveWasNormalJump = false;
						SpecialWallJump(0.6f, 1f, base.transform.up * dashBoostUpwards);
						wallJumped = true;
					}
				}
				// Clinging clears momentum. The first time wall jumps reach 0, the count goes to
				// -1 and the final cling starts: gravity stops for finalWallClingTime seconds,
				// after which ApplyWallslideFriction's faster, uncapped slide applies.
				if (!wallJumped && Velocity.y <= 200f)
				{
					momentum = Vector2.zero;
					if (wallJumpsLeft == 0 && !isFinalWallClingActive)
					{
						wallJumpsLeft = -1;
						outOfWallJumpsCling();
					}
					ApplyWallslideFriction();
					onGround = false;
					OnWall = true;
					wallCoyoteFrames = maxWallCoyoteFrames;
					// Stored so the animator block keeps the sprite facing the wall through the
					// coyote frames.
					wallCoyoteDir = base.transform.localScale.x;
				}
			}
			else if (wallCoyoteFrames > 0f && OnWall)
			{
				wallCoyoteFrames -= 50f * Time.fixedDeltaTime;
				ApplyWallslideFriction(0.7f);
			}
			else
			{
				// Losing contact during a final cling ends it. When a coyote counter expires, the
				// collider switches to the dash shape, which is also used while airborne.
				if (wallJumpsLeft < 0 && isFinalWallClingActive)
				{
					outOfWallJumpsCling();
				}
				coyoteFrames -= 50f * Time.fixedDeltaTime;
				wallCoyoteFrames -= 50f * Time.fixedDeltaTime;
				if (coyoteFrames < 0f && onGround)
				{
					onGround = false;
					normalCollider.offset = dashColliderOffset;
					normalCollider.size = dashColliderSize;
				}
				if (wallCoyoteFrames < 0f && OnWall)
				{
					OnWall = false;
					normalCollider.offset = dashColliderOffset;
					normalCollider.size = dashColliderSize;
					ParticleSystem.EmissionModule emission = metalWallParticles.emission;
					emission.rateOverTime = 0f;
					emission = grassWallParticles.emission;
					emission.rateOverTime = 0f;
				}
			}
		}
		// Holding down at more than 0.6 scales gravity by 1.4, unless rising at 300 or more. At a
		// 0.02 s step and gravity 9.8, vertical speed drops by 9.8 per step, or 13.72 while
		// holding down.
		float gravityMult = 1f;
		if (MoveAxis.y < -0.6 && body.linearVelocityY < 300f)
		{
			gravityMult = 1.4f;
		}
		timeInAir += Time.fixedDeltaTime;
		// Falling faster than 75 away from walls and ground also multiplies gravity by
		// fastFallMod. During a final cling, gravity is skipped and the cling timer runs instead.
		if (Velocity.y < -75f && !OnWall && !onGround)
		{
			Velocity.y -= 50f * Time.fixedDeltaTime * gravity * fastFallMod * gravityMult;
		}
		else if (!isFinalWallClingActive)
		{
			Velocity.y -= 50f * Time.fixedDeltaTime * gravity * gravityMult;
		}
		else
		{
			finalWallClingTimeLeft -= Time.fixedDeltaTime;
			if (finalWallClingTimeLeft < 0f)
			{
				outOfWallJumpsCling();
			}
		}
		// A soft terminal speed: beyond -maxDownwardsSpeed * 8 * gravityMult (-16000 for 2000,
		// -22400 holding down), speed is pulled back toward the limit by
		// PostMaxDownwardsSpeedDrag. Long falls use their own cap.
		if (Velocity.y < -maxDownwardsSpeed * 8f * gravityMult && cutsceneMode != cutsceneModes.longfall)
		{
			Velocity.y = Mathf.Lerp(Velocity.y, -maxDownwardsSpeed * 8f * gravityMult, PostMaxDownwardsSpeedDrag);
		}
		// Between -50 and 200 while airborne counts as the apex: anti-gravity is added, and
		// atJumpApex gives MoveLeftAndRight its speed bonus.
		if (Velocity.y < 200f && Velocity.y > -50f && !OnWall && !onGround)
		{
			Velocity.y += 50f * Time.fixedDeltaTime * jumpApexAntiGrav;
			atJumpApex = true;
		}
		else
		{
			atJumpApex = false;
		}
		framesSinceLastDash += 1f;
		if (isDead)
		{
			cutsceneMode = cutsceneModes.deathFreeze;
		}
		// The end check runs before the decrement. A dash started with dashFrames 10 runs the dash
		// case for ten steps and ends on the eleventh step, when the count reaches 0.
		if (dashActive && dashFramesRemaining <= 0f)
		{
			endDash();
		}
		if (dashFramesRemaining > -1f)
		{
			dashFramesRemaining -= 1f;
		}
		switch (cutsceneMode)
		{
		case cutsceneModes.none:
			if (!pauseMenu.menuOpen)
			{
				getPlayerControlledInput();
				determineSpriteDirection();
			}
			break;
		case cutsceneModes.dash:
			if (WaitingForDashInput)
			{
				WaitingForDashInput = false;
			}
			// A straight-down dash that lands ends and opens the 4-step bounce window. A
			// diagonal-down dash becomes a horizontal slide: the direction is flattened, three
			// steps are added, and canHyper is set. CheckForSuperJump then waits 4 frames before a
			// jump counts as a hyper.
			if (onGround && dashDirection.y < 0f)
			{
				if (dashDirection.y == -1f)
				{
					endDash();
					DashBounceFrames = 4;
				}
				else
				{
					dashDirection.y = 0f;
					dashDirection.Normalize();
					framesSinceLastDash = 0f;
					dashFramesRemaining += 3f;
					canHyper = true;
				}
			}
			else if (dashDirection.y > 0f && dashDirection.x != 0f && ((footWallHit.collider != null) || (headWallHit.collider != null)) && wallJumpUnlocked)
			{
				dashDirection.x = 0f;
				dashDirection.Normalize();
				if (framesSinceLastDash < dashBoostMax * 1.4f)
				{
					wallBouncePossible = true;
				}
			}
			// Mathf.Lerp clamps its factor to 0..1. With droop baseline 0.5, intensity 3 and
			// dashFrames 10, framesSinceLastDash 9 gives 3.5, so the full vertical part is kept.
			// At 10 it gives 0.5, so the vertical part is halved.
			Vector2 dashMoveDirection = dashDirection;
			if (dashDirection.y > 0f)
			{
				dashMoveDirection.y = Mathf.Lerp(0f, dashDirection.y, DashDroopBaseline + DashDroopIntensityOverTime * (dashFrames - framesSinceLastDash));
			}
			// Overwrites the gravity applied earlier in this step, so a dash moves in a straight
			// line at dashSpeed * 10.
			Velocity = dashMoveDirection * dashSpeed * 10f;
			CheckForSuperJump();
			determineSpriteDirection();
			break;
		case cutsceneModes.deathFreeze:
			Velocity.x = 0f;
			Velocity.y = 0f;
			momentum = Vector2.zero;
			break;
		case cutsceneModes.longfall:
			Velocity.x = 0f;
			Velocity.y -= 50f * Time.fixedDeltaTime * gravity / 2f;
			if (Velocity.y < -longfallMult * maxDownwardsSpeed * 10f)
			{
				Velocity.y = -longfallMult * maxDownwardsSpeed * 10f;
			}
			break;
		case cutsceneModes.spring:
			// Horizontal velocity is pinned to wallJumpDirection, which hitSpring sets to up.x, so
			// the sideways push comes from momentum. A dash press with a dash available returns to
			// none, and the dash starts on a later step.
			Velocity.x = wallJumpDirection;
			determineSpriteDirection();
			if (dashBuffer && dashCooldown < 0f && airDashesLeft > 0 && dashUnlocked)
			{
				cutsceneMode = cutsceneModes.none;
			}
			break;
		}
		// Animator parameter values: 7 death, 6 dash, 3 wall, 5 rising, 2 falling, 1 running, 0
		// idle. Running playback speed is 0.1 + 0.9 * |vx| / top speed, which gives 1.0 at top
		// speed and 0.55 at half.
		if (cutsceneMode == cutsceneModes.deathFreeze)
		{
			animator.speed = 1f;
			animator.SetInteger("Animation", 7);
		}
		else if (dashActive && !OnWall)
		{
			animator.speed = 1f;
			animator.SetInteger("Animation", 6);
		}
		else if (OnWall)
		{
			animator.speed = 1f;
			base.transform.localScale = new Vector2(wallCoyoteDir, base.transform.localScale.y);
			animator.SetInteger("Animation", 3);
		}
		else if (!onGround && Velocity.y > 0f)
		{
			animator.speed = 1f;
			animator.SetInteger("Animation", 5);
		}
		else if (!onGround && Velocity.y < 0f)
		{
			animator.speed = 1f;
			// Dropping from the wall pose calls playSFX with an unknown code, which sets the clip
			// to null and replaces the looping slide sound.
			if (animator.GetInteger("Animation") == 3)
			{
				playSFX("");
			}
			animator.SetInteger("Animation", 2);
		}
		else if (onGround && Velocity.x != 0f)
		{
			animator.speed = 0.1f + Mathf.Abs(Velocity.x / (runSpeed * 10f) * 0.9f);
			animator.SetInteger("Animation", 1);
		}
		else
		{
			animator.speed = 1f;
			animator.SetInteger("Animation", 0);
		}
		// Momentum first eases toward zero by fixedDeltaTime * momentumDecay. Then a flat amount
		// is removed: per step on x, and scaled by fixedDeltaTime on y. Each axis is clamped at
		// zero, so decay never flips its sign.
		momentum = Vector2.Lerp(momentum, new Vector2(0f, 0f), Time.fixedDeltaTime * momentumDecay);
		if (momentum.x > 0f)
		{
			momentum -= new Vector2(flatMomentumDecay, 0f);
			if (momentum.x < 0f)
			{
				momentum.x = 0f;
			}
		}
		else if (momentum.x < 0f)
		{
			momentum += new Vector2(flatMomentumDecay, 0f);
			if (momentum.x > 0f)
			{
				momentum.x = 0f;
			}
		}
		if (momentum.y > 0f)
		{
			momentum -= new Vector2(0f, flatMomentumDecay * Time.fixedDeltaTime);
			if (momentum.y < 0f)
			{
				momentum.y = 0f;
			}
		}
		else if (momentum.y < 0f)
		{
			momentum += new Vector2(0f, flatMomentumDecay * Time.fixedDeltaTime);
			if (momentum.y > 0f)
			{
				momentum.y = 0f;
			}
		}
		if (!onGround && !OnWall)
		{
			FallingSquashStretch();
		}
		// Platform velocity must be computed after all contact flags are settled, because it reads
		// onGround, OnWall and touchingSideOfMovingBlock.
		CalcMovingPlatformVelocity();
		if (!squishedThisFrame)
		{
			body.linearVelocity = Velocity + momentum + movingPlatformVelocity;
		}
		else
		{
			body.linearVelocity = movingPlatformVelocity;
		}
	}

	/// <summary>
	/// With wall jumps left, sliding adds (gravity - wallSlideFriction) per step at 50 Hz, and
	/// speed is eased toward -maxWallSlideSpeed * speedMult once past 80% of it. With none left,
	/// friction is wallSlideFriction + 2 and there is no cap. Holding down scales speedMult by 1.5;
	/// holding up scales it by 0.35.
	/// </summary>
	private void ApplyWallslideFriction(float speedMult = 1f)
	{
		if (cutsceneMode != cutsceneModes.longfall && !isFinalWallClingActive)
		{
			if (MoveAxis.y < -0.6)
			{
				speedMult *= 1.5f;
			}
			else if (MoveAxis.y > 0.6)
			{
				speedMult *= 0.35f;
			}
			if (wallJumpsLeft > 0)
			{
				Velocity.y += 50f * Time.fixedDeltaTime * (gravity - wallSlideFriction);
				if (Velocity.y < -maxWallSlideSpeed * speedMult * 0.8f)
				{
					Velocity.y = Mathf.Lerp(Velocity.y, -maxWallSlideSpeed * speedMult, PostMaxDownwardsSpeedDrag);
				}
			}
			else
			{
				Velocity.y += 50f * Time.fixedDeltaTime * (gravity - (wallSlideFriction + 2));
			}
		}
		// On the first contact step OnWall is still false, because FixedUpdate sets it after this
		// call. Vertical speed is therefore clamped into [-150 * speedMult, 0], which cancels
		// upward speed and fast falls on grabbing.
		if (!OnWall && wallJumpsLeft > 0)
		{
			Velocity.y = Mathf.Clamp(Velocity.y, -150f * speedMult, 0f);
		}
	}

	/// <summary>
	/// While riding a platform (grounded or on a wall), this refills the platform coyote counter,
	/// copies the platform's linearV and records it in the history window. Downward platform motion
	/// is scaled by 1.2 when grounded. Otherwise it counts the coyote down and records zeros, so
	/// old speeds age out of the window.
	/// </summary>
	private void CalcMovingPlatformVelocity()
	{
		if (currentlyTouchedMovingPlatform != null && (onGround || OnWall))
		{
			movingPlatformCoyote = maxWallCoyoteFrames;
			if (OnWall)
			{
				Velocity.y = Mathf.Lerp(Velocity.y, 0f, 0.2f);
			}
			movingPlatformVelocity = currentlyTouchedMovingPlatform.linearV;
			if (platformMomentumHistory.Count == movingPlatformMomentumCoyoteFrames)
			{
				platformMomentumHistory.Dequeue();
			}
			platformMomentumHistory.Enqueue(movingPlatformVelocity);
			if (movingPlatformVelocity.y < 0f && !OnWall)
			{
				movingPlatformVelocity *= new Vector2(1f, 1.2f);
			}
			if (OnWall)
			{
				// On a wall, platform x speed is doubled when it moves the way the sprite faces;
				// otherwise it is scaled by 0.9.
				if ((base.gameObject.transform.localScale.x < 0f && movingPlatformVelocity.x < 0f) || (base.gameObject.transform.localScale.x > 0f && movingPlatformVelocity.x > 0f))
				{
					movingPlatformVelocity *= new Vector2(2f, 1f);
				}
				else
				{
					movingPlatformVelocity *= new Vector2(0.9f, 1f);
				}
			}
			if (!touchingSideOfMovingBlock)
			{
				return;
			}
			// Against a moving block's side, platform velocity is dropped when the block moves
			// against the facing direction, or when grounded.
			if ((facingRight && movingPlatformVelocity.x < 0f) || (!facingRight && movingPlatformVelocity.x > 0f))
			{
				movingPlatformVelocity = Vector2.zero;
			}
			else if (onGround)
			{
				movingPlatformVelocity = Vector2.zero;
			}
		}
		else
		{
			if (movingPlatformCoyote > -1f)
			{
				movingPlatformCoyote -= 1f;
			}
			movingPlatformVelocity = Vector2.zero;
			if (platformMomentumHistory.Count == movingPlatformMomentumCoyoteFrames)
			{
				platformMomentumHistory.Dequeue();
			}
			platformMomentumHistory.Enqueue(movingPlatformVelocity);
		}
	}

	/// <summary>
	/// Jumps out of a dash when a jump is buffered and the player is grounded. It is blocked during
	/// the bounce window and for the first 4 frames of a slide. A jump off metal refills air
	/// dashes. Hypers use jumpForce * hyperJumpHeightMod and hyperJumpMagnitude along the input;
	/// other dash jumps use jumpForce and dashJumpMagnitude along the input, or along the dash when
	/// there is no input.
	/// </summary>
	private void CheckForSuperJump(bool isDashBounce = false)
	{
		if (DashBounceFrames > 0 || (canHyper && framesSinceLastDash < 4f) || !jumpBuffer || !onGround)
		{
			return;
		}
		MovingPlatformMomentumInherit(Vector2.zero);
		cutsceneMode = cutsceneModes.none;
		jumpBuffer = false;
		CancelInvoke("cancelJumpBuffer");
		coyoteFrames = 0f;
		onGround = false;
		base.transform.position += new Vector3(0f, 2f);
		recentlyJumped = true;
		Invoke("endRecentJump", 0.03f);
		playSFX("bigJump");
		JumpingSquashStretch();
		if (currentGroundType == groundTypes.Metal)
		{
			metalLandParticles.Emit(8);
			if (airDashesLeft != maxAirDashes)
			{
				airDashesLeft = maxAirDashes;
			}
		}
		else if (currentGroundType == groundTypes.Mossy)
		{
			grassLandParticles.Emit(6);
		}
		normalCollider.offset = dashColliderOffset;
		normalCollider.size = dashColliderSize;
		if (canHyper)
		{
			MostRecentUpwardsMoveWasNormalJump = false;
			Velocity.y = jumpForce * hyperJumpHeightMod;
			if (MoveAxis.x > 0f)
			{
				addMomentum(Vector2.right, hyperJumpMagnitude);
			}
			else if (MoveAxis.x < 0f)
			{
				addMomentum(Vector2.left, hyperJumpMagnitude);
			}
			// Mathf.Sign(0) is 1, so zero pre-dash momentum matches a rightward dash. A hyper
			// started more than 4 units below the previous one also adds back the pre-dash x
			// momentum, so chained hypers going down keep speed.
			if (Mathf.Sign(preDashMomentum.x) == Mathf.Sign(dashDirection.x))
			{
				if (base.transform.position.y < lastHyperY - 4f)
				{
					momentum.x += preDashMomentum.x;
					Debug.Log("Did an ultra!");
				}
				TimeStop(0.05f);
			}
			lastHyperY = base.transform.position.y;
		}
		else
		{
			MostRecentUpwardsMoveWasNormalJump = true;
			Velocity.y = jumpForce;
			if (MoveAxis.x > 0f)
			{
				addMomentum(Vector2.right, dashJumpMagnitude);
			}
			else if (MoveAxis.x < 0f)
			{
				addMomentum(Vector2.left, dashJumpMagnitude);
			}
			else
			{
				addMomentum(new Vector2(dashDirection.x, 0f), dashJumpMagnitude);
			}
		}
	}

	/// <summary>
	/// Adds platform speed to momentum and detaches from the platform. A jump takes the largest
	/// speed in the history window and uses up the platform coyote; other callers pass linearV
	/// directly. Within MaxMovingPlatformInheritCd (0.5 s) of the last inheritance, a smaller speed
	/// is ignored and a larger one replaces the old one, so the two never stack.
	/// </summary>
	public void MovingPlatformMomentumInherit(Vector2 linearV, bool triggeredByJump = true)
	{
		if (currentlyTouchedMovingPlatform == null && movingPlatformCoyote <= 0f)
		{
			return;
		}
		Vector2 inheritedV = Vector2.zero;
		if (triggeredByJump)
		{
			movingPlatformCoyote = -1f;
			float largestMagnitude = -9999999f;
			foreach (Vector2 item in platformMomentumHistory)
			{
				if (item.magnitude > largestMagnitude)
				{
					largestMagnitude = item.magnitude;
					inheritedV = item;
				}
			}
		}
		else
		{
			inheritedV = linearV;
		}
		if (movingPlatformInheritCooldown > 0f)
		{
			if (lastInheritedPlatformV.sqrMagnitude > inheritedV.sqrMagnitude)
			{
				return;
			}
			momentum -= lastInheritedPlatformV;
			lastInheritedPlatformV = Vector2.zero;
		}
		momentum += inheritedV;
		lastInheritedPlatformV = inheritedV;
		movingPlatformInheritCooldown = MaxMovingPlatformInheritCd;
		if (currentlyTouchedMovingPlatform != null)
		{
			if (triggeredByJump)
			{
				currentlyTouchedMovingPlatform.MakeIntangible();
			}
			currentlyTouchedMovingPlatform = null;
		}
		else if (triggeredByJump)
		{
			lastTouchedMovingPlatform.MakeIntangible();
		}
	}

	/// <summary>
	/// Snaps the y part to -1, 0 or 1 at ±0.4. x goes to ±1 beyond 0.8, or beyond 0.4 when |y| &gt;
	/// 0.3, and to 0 below 0.3. Example: (0.5, 0.5) becomes (1, 1); (0.6, 0.1) becomes (0.6, 0);
	/// (0.35, 0) stays (0.35, 0). The result is not normalised.
	/// </summary>
	private Vector2 NormaliseInput(Vector2 MoveAxis)
	{
		if (MoveAxis.x > 0.8)
		{
			MoveAxis.x = 1f;
		}
		else if (MoveAxis.x < -0.8)
		{
			MoveAxis.x = -1f;
		}
		else if (MoveAxis.x > 0.4 && Mathf.Abs(MoveAxis.y) > 0.3)
		{
			MoveAxis.x = 1f;
		}
		else if (MoveAxis.x < -0.4 && Mathf.Abs(MoveAxis.y) > 0.3)
		{
			MoveAxis.x = -1f;
		}
		else if (Mathf.Abs(MoveAxis.x) < 0.3)
		{
			MoveAxis.x = 0f;
		}
		if (MoveAxis.y > 0.4)
		{
			MoveAxis.y = 1f;
		}
		else if (MoveAxis.y < -0.4)
		{
			MoveAxis.y = -1f;
		}
		else
		{
			MoveAxis.y = 0f;
		}
		return MoveAxis;
	}

	/// <summary>
	/// Wall jump scaled by directionMagnitudeMod and durationMult, with extra momentum. It uses up
	/// a wall jump. Example: facing right with mod 0.6 gives wallJumpDirection -0.6, Velocity.x =
	/// -0.6 * runSpeed * 10 (-12000 for 2000), and a nudge of (-0.6, 1).
	/// </summary>
	private void SpecialWallJump(float directionMagnitudeMod, float durationMult, Vector2 momentumToAdd)
	{
		MovingPlatformMomentumInherit(Vector2.zero);
		jumpBuffer = false;
		CancelInvoke("cancelJumpBuffer");
		MostRecentUpwardsMoveWasNormalJump = false;
		wallJumpsLeft--;
		wallCoyoteFrames = 0f;
		OnWall = false;
		wallJumpDirection = -base.transform.localScale.x * directionMagnitudeMod;
		Velocity.x = runSpeed * wallJumpDirection * 10f;
		base.transform.position += new Vector3(wallJumpDirection, 1f);
		Velocity.y = wallJumpForce;
		wallJumpMovementLockRemaining = wallJumpMovementLockFrames * durationMult;
		momentum += momentumToAdd;
		playSFX("smallJump");
		JumpingSquashStretch();
		normalCollider.offset = dashColliderOffset;
		normalCollider.size = dashColliderSize;
		if (currentGroundType == groundTypes.Metal)
		{
			metalWallParticles.transform.localPosition = new Vector2(metalWallParticles.transform.localPosition.x, 0f);
			ParticleSystem.EmissionModule emission = metalWallParticles.emission;
			emission.rateOverTime = 0f;
			metalWallParticles.Emit(8);
		}
		else if (currentGroundType == groundTypes.Mossy)
		{
			grassWallParticles.transform.localPosition = new Vector2(grassWallParticles.transform.localPosition.x, 0f);
			ParticleSystem.EmissionModule emission = grassWallParticles.emission;
			emission.rateOverTime = 0f;
			grassWallParticles.Emit(10);
		}
	}

	/// <summary>
	/// Reads player controls in the none state. A usable dash takes priority; otherwise it runs
	/// horizontal movement, the jump cut, then one of ground jump, wall jump or air jump.
	/// </summary>
	private void getPlayerControlledInput()
	{
		// While the wall-jump lock holds a buffered dash back, its expiry is restarted at 0.06 s
		// each step, so the press lasts until the lock allows a dash.
		if (dashBuffer && dashCooldown < 0f && dashUnlocked && !(wallJumpMovementLockRemaining < wallJumpMovementLockFrames - 5f))
		{
			CancelInvoke("cancelDashBuffer");
			Invoke("cancelDashBuffer", 0.06f);
		}
		// Dashing needs remaining lock below wallJumpMovementLockFrames - 5. Example: a lock of 12
		// allows a dash once 6 remain, i.e. six steps after the wall jump.
		if (dashBuffer && dashCooldown < 0f && dashUnlocked && wallJumpMovementLockRemaining < wallJumpMovementLockFrames - 5f)
		{
			if (airDashesLeft > 0)
			{
				// Each dash toggles the coloured blocks once block swapping is unlocked.
				if (blockSwapUnlocked)
				{
					swapBlocks();
				}
				dashBuffer = false;
				CancelInvoke("cancelDashBuffer");
				TimeStop(dashTimeStopTime);
				dashFramesRemaining = dashFrames;
				// With no usable direction, the dash goes the facing way and Update may still aim
				// it before the next physics step.
				if (MoveAxis == Vector2.zero || (!omniDashUnlocked && MoveAxis.x == 0f))
				{
					dashDirection = new Vector2(facingRight ? 1 : -1, 0f);
					WaitingForDashInput = true;
				}
				else
				{
					dashDirection = MoveAxis;
					// Because y is already snapped to ±1 or 0, partial x input together with
					// vertical input becomes a purely vertical dash.
					if (Math.Abs(dashDirection.x) < 1.0 && Math.Abs(dashDirection.y) >= 0.4)
					{
						dashDirection.x = 0f;
					}
					if (!omniDashUnlocked)
					{
						dashDirection.y = 0f;
					}
					if (onGround && dashDirection.y < 0f)
					{
						dashDirection.y = 0f;
					}
					dashDirection.Normalize();
				}
				// Dashing on the step the wall was grabbed, when the coyote counter is still full,
				// flips facing so the dash leaves the wall.
				if (OnWall && wallCoyoteFrames == maxWallCoyoteFrames)
				{
					facingRight = !facingRight;
					dashDirection.x = facingRight ? 1 : -1;
					Debug.Log(OnWall);
					Debug.Log(wallCoyoteFrames.ToString() + " " + maxWallCoyoteFrames.ToString());
					wallCoyoteFrames = 0f;
				}
				preDashMomentum = momentum;
				momentum = Vector2.zero;
				if (dashDirection.y > 0f)
				{
					recentlyJumped = true;
					Invoke("endRecentJump", 0.03f);
				}
				framesSinceLastDash = 0f;
				wallJumpDirection = 0f;
				cutsceneMode = cutsceneModes.dash;
				// The body is first moved 20 units against the dash direction, and Velocity is
				// then set along it.
				base.transform.position += new Vector3(dashDirection.x, dashDirection.y, 0f) * -20f;
				Velocity = dashDirection * dashSpeed * 10f;
				airDashesLeft--;
				dashActive = true;
				// A cooldown of 100 blocks further dashes until endDash sets the real cooldown.
				dashCooldown = 100f;
				playSFX("dash");
				Singleton<CamShake>.Instance.AddShake(CamShake.SHAKE_POWER.Dash);
				wallJumpMovementLockRemaining = -1f;
			}
			else if (currentGroundType == groundTypes.Mossy && tiredSoundCooldown < 0f)
			{
				tiredSoundCooldown = 0.2f;
			}
		}
		else
		{
			MoveLeftAndRight();
			// Releasing jump cuts a normal jump rising between 150 and 580 down to 50, and also
			// ends any wall-jump lock.
			if (MostRecentUpwardsMoveWasNormalJump && jumpCutBuffer && Velocity.y < 580f && Velocity.y > 150f)
			{
				Velocity.y = 50f;
				if (wallJumpMovementLockRemaining > 0f)
				{
					wallJumpMovementLockRemaining = 0f;
				}
			}
			if (jumpBuffer && onGround)
			{
				MovingPlatformMomentumInherit(Vector2.zero);
				MostRecentUpwardsMoveWasNormalJump = true;
				jumpBuffer = false;
				CancelInvoke("cancelJumpBuffer");
				coyoteFrames = 0f;
				onGround = false;
				// The 5-unit lift and recentlyJumped keep the ground rays from landing the player
				// again on the launch step.
				base.transform.position += new Vector3(0f, 5f);
				Velocity.y = jumpForce;
				recentlyJumped = true;
				Invoke("endRecentJump", 0.03f);
				playSFX("bigJump");
				JumpingSquashStretch();
				if (currentGroundType == groundTypes.Metal)
				{
					metalLandParticles.Emit(4);
				}
				else if (currentGroundType == groundTypes.Mossy)
				{
					grassLandParticles.Emit(3);
				}
				normalCollider.offset = dashColliderOffset;
				normalCollider.size = dashColliderSize;
				// Inside the bounce window, upward momentum is added and x momentum grows by half:
				// addMomentum multiplies by 10, so 0.05 * 10 = 0.5. Example: 400 becomes 600.
				if (DashBounceFrames > 0)
				{
					addMomentum(Vector2.up, dashBounceMagnitude);
					addMomentum(new Vector2(1f, 0f), momentum.x * 0.05f);
					MostRecentUpwardsMoveWasNormalJump = false;
				}
			}
			else
			{
				if (jumpBuffer)
				{
					if (OnWall || wallCoyoteFrames > 0f)
					{
						if (wallJumpsLeft > 0 && wallJumpUnlocked)
						{
							MostRecentUpwardsMoveWasNormalJump = true;
							if (framesSinceLastDash > dashBoostMin && framesSinceLastDash < dashBoostMax)
							{
								SpecialWallJump(0.6f, 0.6f, Vector2.up * dashBoostUpwards);
							}
							else
							{
								MovingPlatformMomentumInherit(Vector2.zero);
								// Ground is excluded from the collider for 0.01 s so the jump does
								// not catch on the wall it leaves; reEnableNormalCollider undoes
								// this.
								normalCollider.excludeLayers += LayerMask.GetMask("Ground");
								Invoke("reEnableNormalCollider", 0.01f);
								jumpBuffer = false;
								CancelInvoke("cancelJumpBuffer");
								wallJumpsLeft--;
								wallCoyoteFrames = 0f;
								OnWall = false;
								base.transform.position += new Vector3(wallJumpDirection, 1f);
								wallJumpDirection = -base.gameObject.transform.localScale.x;
								Velocity.y = wallJumpForce;
								wallJumpMovementLockRemaining = wallJumpMovementLockFrames;
								Velocity.x = runSpeed * wallJumpDirection * 10f;
								JumpingSquashStretch();
								normalCollider.offset = dashColliderOffset;
								normalCollider.size = dashColliderSize;
								if (currentGroundType == groundTypes.Metal)
								{
									playSFX("smallJump");
									ParticleSystem.EmissionModule emission = metalWallParticles.emission;
									emission.rateOverTime = 0f;
									metalWallParticles.Emit(3);
								}
								else if (currentGroundType == groundTypes.Mossy)
								{
									Singleton<Audio>.Instance.PlayAudio(Audio.AUDIO_ID.GrassFootstep, 1f, 0.15f);
									playSFX("");
									ParticleSystem.EmissionModule emission = grassWallParticles.emission;
									emission.rateOverTime = 0f;
									grassWallParticles.Emit(3);
								}
							}
						}
						else if (wallJumpUnlocked && currentGroundType == groundTypes.Mossy && tiredSoundCooldown < 0f)
						{
							tiredSoundCooldown = 0.2f;
						}
					}
					else if (doubleJumpUnlocked && !onGround && !(wallCoyoteFrames >= maxWallCoyoteFrames))
					{
						if (airJumpsLeft > 0)
						{
							if ((MostRecentUpwardsMoveWasNormalJump && Velocity.y < 200f) || (!MostRecentUpwardsMoveWasNormalJump && Velocity.y < 700f))
							{
								MostRecentUpwardsMoveWasNormalJump = true;
								jumpBuffer = false;
								CancelInvoke("cancelJumpBuffer");
								airJumpsLeft--;
								if (Velocity.y < 0f)
								{
									Velocity.y = 0f;
								}
								Velocity.y += airJumpForce;
								Velocity.y = Mathf.Lerp(Velocity.y, airJumpForce, 0.5f);
								playSFX("airJump");
								JumpingSquashStretch();
								normalCollider.offset = dashColliderOffset;
								normalCollider.size = dashColliderSize;
							}
						}
						else if (maxAirJumps > 0 && currentGroundType == groundTypes.Mossy && tiredSoundCooldown < 0f)
						{
							tiredSoundCooldown = 0.2f;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Outside the wall-jump lock, each step accelerates by runSpeed * 10 / framesToReachTopSpeed
	/// (10000 for 2000 and 2). Turning applies the step twice, at the apex a bonus is added, and
	/// with no input speed decays to zero. The clamp to ±runSpeed * 10 comes last. Inside the lock,
	/// x is fixed to wallJumpDirection at top speed.
	/// </summary>
	private void MoveLeftAndRight()
	{
		if (wallJumpMovementLockRemaining < 0f)
		{
			wallJumpDirection = 0f;
			// Steering against momentum wears it down by MovingOppositeMomentumDecay each step.
			if (momentum.x > 0f && MoveAxis.x < 0f)
			{
				momentum.x -= MovingOppositeMomentumDecay;
			}
			else if (momentum.x < 0f && MoveAxis.x > 0f)
			{
				momentum.x += MovingOppositeMomentumDecay;
			}
			if (MoveAxis.x != 0f)
			{
				Velocity.x += MoveAxis.x * runSpeed * 10f / framesToReachTopSpeed;
				if (Mathf.Sign(Velocity.x) != Mathf.Sign(MoveAxis.x))
				{
					Velocity.x += MoveAxis.x * runSpeed * 10f / framesToReachTopSpeed;
				}
				if (atJumpApex)
				{
					Velocity.x += jumpApexSpeedBonus * MoveAxis.x * 10f;
				}
			}
			else
			{
				if (Velocity.x > 0f)
				{
					Velocity.x -= runSpeed * 10f / framesToReachTopSpeed;
				}
				else if (Velocity.x < 0f)
				{
					Velocity.x += runSpeed * 10f / framesToReachTopSpeed;
				}
				if (Mathf.Abs(Velocity.x) < runSpeed * 10f / framesToReachTopSpeed)
				{
					Velocity.x = 0f;
				}
			}
			if (Velocity.x > runSpeed * 10f)
			{
				Velocity.x = 1f * runSpeed * 10f;
			}
			else if (Velocity.x < -runSpeed * 10f)
			{
				Velocity.x = -runSpeed * 10f;
			}
		}
		else
		{
			Velocity.x = wallJumpDirection * runSpeed * 10f;
			wallJumpMovementLockRemaining -= 1f;
		}
	}

	private void reEnableNormalCollider()
	{
		normalCollider.excludeLayers -= LayerMask.GetMask("Ground");
	}

	private void endRecentJump()
	{
		recentlyJumped = false;
	}

	/// <summary>
	/// At zero horizontal speed the previous facing is kept.
	/// </summary>
	private void determineSpriteDirection()
	{
		if (Velocity.x > 0f)
		{
			base.gameObject.transform.localScale = new Vector3(1f, 1f);
			facingRight = true;
		}
		else if (Velocity.x < 0f)
		{
			base.gameObject.transform.localScale = new Vector3(-1f, 1f);
			facingRight = false;
		}
	}

	/// <summary>
	/// Picks a random clip from the matching array and a pitch within ±0.15, then plays. Slide
	/// loops start at a random point of the clip. Any other code, including the empty one, clears
	/// the clip, and callers use this to stop a slide loop.
	/// </summary>
	private void playSFX(string SFXcode)
	{
		switch (SFXcode)
		{
		case "bigJump":
			audioSource.clip = bigJumpSFX[UnityEngine.Random.Range(0, bigJumpSFX.Length)];
			audioSource.loop = false;
			break;
		case "smallJump":
			audioSource.clip = smallJumpSFX[UnityEngine.Random.Range(0, smallJumpSFX.Length)];
			audioSource.loop = false;
			break;
		case "land":
			audioSource.loop = false;
			audioSource.clip = null;
			Singleton<Audio>.Instance.PlayAudio(Audio.AUDIO_ID.MetalLand, 1f, 0.15f);
			break;
		case "grassLand":
			audioSource.loop = false;
			audioSource.clip = null;
			Singleton<Audio>.Instance.PlayAudio(Audio.AUDIO_ID.GrassFootstep, 1f, 0.15f);
			break;
		case "wallSlide":
			audioSource.clip = MetalSlideSFX;
			audioSource.time = UnityEngine.Random.Range(0f, audioSource.clip.length);
			audioSource.loop = true;
			break;
		case "grassWallSlide":
			audioSource.clip = GrassSlideSFX;
			audioSource.time = UnityEngine.Random.Range(0f, audioSource.clip.length);
			audioSource.loop = true;
			break;
		case "dash":
			audioSource.clip = dashSFX[UnityEngine.Random.Range(0, dashSFX.Length)];
			audioSource.loop = false;
			break;
		case "airJump":
			audioSource.clip = airJumpSFX[UnityEngine.Random.Range(0, airJumpSFX.Length)];
			audioSource.loop = false;
			break;
		case "death":
			audioSource.clip = deathSFX[UnityEngine.Random.Range(0, deathSFX.Length)];
			audioSource.loop = false;
			break;
		default:
			audioSource.clip = null;
			break;
		}
		audioSource.pitch = 1f + UnityEngine.Random.Range(-0.15f, 0.15f);
		audioSource.Play();
	}

	/// <summary>
	/// Toggle: the first call starts the final cling (timer full, vertical speed zeroed); the next
	/// call ends it.
	/// </summary>
	private void outOfWallJumpsCling()
	{
		if (isFinalWallClingActive)
		{
			isFinalWallClingActive = false;
			return;
		}
		isFinalWallClingActive = true;
		finalWallClingTimeLeft = finalWallClingTime;
		Velocity.y = 0f;
	}

	public void startedCourse()
	{
		if (blockSwapUnlocked)
		{
			blockSwapper.swapBlocks(BlueActive: true);
		}
	}

	/// <summary>
	/// Spawns afterimages while dashing, while falling past maxDownwardsSpeed * 10, or while
	/// momentum is large and speed is above 400. The accumulator grows by speed times frame time,
	/// so one afterimage appears every afterimageFrequency units travelled. Each live afterimage
	/// fades between the two colours over afterimageLifetime seconds.
	/// </summary>
	private void HandleAfterimages()
	{
		if ((momentum.magnitude > afterimageMomentumMagnitudeRequired && body.linearVelocity.magnitude > 400f) || body.linearVelocityY < -maxDownwardsSpeed * 10f - 1f || dashActive)
		{
			if (dashActive)
			{
				timeSinceLastAfterimage += Time.deltaTime * body.linearVelocity.magnitude;
			}
			else
			{
				timeSinceLastAfterimage += Time.deltaTime * body.linearVelocity.magnitude;
			}
			if (timeSinceLastAfterimage > afterimageFrequency)
			{
				timeSinceLastAfterimage = 0f;
				SpriteRenderer spriteRenderer = inactiveAfterimages.Pop();
				spriteRenderer.sprite = sr.sprite;
				spriteRenderer.gameObject.SetActive(value: true);
				spriteRenderer.transform.position = base.transform.position;
				spriteRenderer.transform.localScale = base.transform.localScale;
				afterimageTimeAlive.Add(0f);
				activeAfterimages.Add(spriteRenderer);
			}
		}
		List<int> expiredAfterimages = new List<int>();
		for (int i = 0; i < activeAfterimages.Count; i++)
		{
			afterimageTimeAlive[i] += Time.deltaTime / afterimageLifetime;
			SpriteRenderer afterimage = activeAfterimages[i];
			Color color = Color.Lerp(afterimageColors[0], afterimageColors[1], afterimageTimeAlive[i]);
			if (afterimageTimeAlive[i] >= 1f)
			{
				expiredAfterimages.Add(i);
			}
			afterimage.color = color;
		}
		// Expired indices are removed from highest to lowest, so earlier indices stay valid in
		// both parallel lists.
		expiredAfterimages.Reverse();
		foreach (int item in expiredAfterimages)
		{
			try
			{
				activeAfterimages[item].gameObject.SetActive(value: false);
				inactiveAfterimages.Push(activeAfterimages[item]);
				activeAfterimages.RemoveAt(item);
				afterimageTimeAlive.RemoveAt(item);
			}
			catch
			{
			}
		}
		expiredAfterimages.Clear();
	}

	/// <summary>
	/// Sets the next dash cooldown: the default when out of dashes or grounded, 0.02 s in the air
	/// with dashes left, and 0.02 s plus a hit-stop after touching a dash resetter. An upward dash
	/// scales the whole Velocity by 0.35 unless capVerticalV is false; other dashes leave with at
	/// least 10 upward.
	/// </summary>
	private void endDash(bool capVerticalV = true)
	{
		if (!hitDashResetterWhileInCurrentDash)
		{
			if (airDashesLeft == 0)
			{
				dashCooldown = defaultDashCooldown;
			}
			else if (onGround)
			{
				dashCooldown = defaultDashCooldown;
			}
			else
			{
				dashCooldown = 0.02f;
			}
		}
		else
		{
			hitDashResetterWhileInCurrentDash = false;
			dashCooldown = 0.02f;
			TimeStop(0.06f);
		}
		if (dashDirection.y > 0f)
		{
			MostRecentUpwardsMoveWasNormalJump = false;
			if (capVerticalV)
			{
				Velocity *= 0.35f;
			}
		}
		else if (Velocity.y < 10f)
		{
			Velocity.y = 10f;
		}
		if (cutsceneMode == cutsceneModes.dash)
		{
			// Pre-dash momentum comes back at 95% when the dash kept its horizontal sign and was
			// not upward, or was straight down. Vertical momentum comes back the same way when the
			// signs match. Sign(0) is 1, so zero momentum matches rightward dashes.
			if ((Mathf.Sign(preDashMomentum.x) == Mathf.Sign(dashDirection.x) && dashDirection.y <= 0f) || dashDirection.y == -1f)
			{
				momentum.x += preDashMomentum.x * 0.95f;
				TimeStop(0.05f);
			}
			if (Mathf.Sign(preDashMomentum.y) == Mathf.Sign(dashDirection.y) && dashDirection.y != 0f)
			{
				momentum.y += preDashMomentum.y * 0.95f;
				TimeStop(0.05f);
			}
		}
		cutsceneMode = cutsceneModes.none;
		dashActive = false;
		canHyper = false;
		wallBouncePossible = false;
		if (OnWall)
		{
			PlayWallSlideSfx(currentGroundType);
		}
	}

	private void PlayWallSlideSfx(groundTypes ground)
	{
		if (ground == groundTypes.Metal)
		{
			playSFX("wallSlide");
		}
		else if (ground == groundTypes.Mossy)
		{
			playSFX("grassWallSlide");
		}
	}

	/// <summary>
	/// Updates Steam death stats when Steam is running, ends any dash or spring, freezes the player
	/// and schedules deathRespawn after 0.6 s.
	/// </summary>
	public void onDeath()
	{
		if (SteamManager.Initialized)
		{
			Steamworks.SteamUserStats.SetAchievement("ACH_DIE");
			Steamworks.SteamUserStats.GetStat("Deaths", out int deaths);
			Steamworks.SteamUserStats.SetStat("Deaths", deaths + 1);
			if (deaths + 1 == 100)
			{
				Steamworks.SteamUserStats.SetAchievement("ACH_DIE_100");
			}
			else if (deaths + 1 == 500)
			{
				Steamworks.SteamUserStats.SetAchievement("ACH_DIE_500");
			}
			Steamworks.SteamUserStats.StoreStats();
		}
		if (cutsceneMode == cutsceneModes.dash)
		{
			endDash();
		}
		if (cutsceneMode == cutsceneModes.spring)
		{
			CancelInvoke("cancelSpringCutscene");
		}
		playSFX("death");
		isDead = true;
		cutsceneMode = cutsceneModes.deathFreeze;
		Invoke("deathRespawn", 0.6f);
		animator.SetInteger("Animation", 7);
	}

	private void deathRespawn()
	{
		respawn(manuallyTriggered: false);
	}

	/// <summary>
	/// Death respawns use respawnPoint offset by the floating origin when checkpoints are on. A
	/// manual reset uses courseResetPoint once, unshifted, then clears it. Vector2.zero means
	/// unset, so a reset point at the exact origin falls back to respawnPoint.
	/// </summary>
	private void respawn(bool manuallyTriggered)
	{
		if (blockSwapUnlocked)
		{
			blockSwapper.swapBlocks(isBlueActiveOnRespawn);
		}
		if (isRespawningAtCheckpoints && !manuallyTriggered)
		{
			base.transform.position = respawnPoint + (Vector2)Singleton<FloatingOrigin>.Instance.currentOrigin;
		}
		else if (courseResetPoint == Vector2.zero)
		{
			base.transform.position = respawnPoint + (Vector2)Singleton<FloatingOrigin>.Instance.currentOrigin;
		}
		else
		{
			base.transform.position = courseResetPoint;
			courseResetPoint = Vector2.zero;
		}
		base.transform.position += new Vector3(0f, -12f);
		onGround = true;
		// Cancelling deathRespawn stops a manual reset during the death freeze from respawning the
		// player a second time.
		CancelInvoke("deathRespawn");
		playSFX("");
		isDead = false;
		cutsceneMode = cutsceneModes.none;
		normalCollider.size = defaultColliderSize;
		normalCollider.offset = defaultColliderOffset;
		animator.transform.localScale = new Vector2(1f, 1f);
		animator.transform.localPosition = Vector2.zero;
		base.transform.eulerAngles = Vector3.zero;
		Velocity = Vector2.zero;
		momentum = Vector2.zero;
		movingPlatformVelocity = Vector2.zero;
		cam.playerRespawned(base.transform.position);
	}

	/// <summary>
	/// Only acts on moss: sweating shows whenever any wall jump has been used.
	/// </summary>
	public void ReEvaluateSweatingState()
	{
		if (currentGroundType == groundTypes.Metal)
		{
			return;
		}
		if (wallJumpsLeft == maxWallJumps)
		{
			Sweating = false;
			sweatParticles.Stop();
		}
		else
		{
			Sweating = true;
			sweatParticles.Play();
		}
	}

	/// <summary>
	/// Metal contact, for ground or wall. It refills all counters. A landing from the air plays the
	/// land sound after more than 0.8 s airborne and restores the standing collider. Standing
	/// contact bleeds x momentum to 75% each step unless dashing. Wall contact drives slide sound
	/// and particles.
	/// </summary>
	private void touchedSolidGround(bool touchedGround)
	{
		ach_boingboing = 0;
		airJumpsLeft = maxAirJumps;
		airDashesLeft = maxAirDashes;
		wallJumpsLeft = maxWallJumps;
		currentGroundType = groundTypes.Metal;
		if (Sweating)
		{
			Sweating = false;
			sweatParticles.Stop();
		}
		if (!onGround && touchedGround)
		{
			if (audioSource.clip == MetalSlideSFX || audioSource.clip == GrassSlideSFX)
			{
				audioSource.clip = null;
			}
			if (cutsceneMode != cutsceneModes.deathFreeze)
			{
				if (timeInAir > 0.8f)
				{
					playSFX("land");
					float dropHeight = heightOfLastJumpStart - base.transform.position.y;
					if (dropHeight > -150f)
					{
						// (int)dropHeight is divided as an integer. A drop of 600 gives 5 + 8 = 13
						// particles, capped at 20; landing 100 above the start gives -1, so 4.
						int particleCount = Mathf.Min(5 + (int)dropHeight / 75, 20);
						metalLandParticles.Emit(particleCount);
					}
				}
				PlayFootstep();
			}
			LandingSquashStretch();
			normalCollider.offset = defaultColliderOffset;
			normalCollider.size = defaultColliderSize;
		}
		else if (onGround && touchedGround)
		{
			if ((cutsceneMode == cutsceneModes.none || !dashActive) && DashBounceFrames <= 0)
			{
				momentum = new Vector2(momentum.x * 0.75f, momentum.y);
				lastHyperY = base.transform.position.y;
			}
		}
		else if (!touchedGround)
		{
			if (!OnWall && !touchedGround && !dashActive)
			{
				PlayWallSlideSfx(currentGroundType);
			}
			if (emitWallSlideParticlesThisFrame)
			{
				ParticleSystem.EmissionModule emission;
				if (grassWallParticles.emission.rateOverTime.constant != 0f)
				{
					emission = grassWallParticles.emission;
					emission.rateOverTime = 0f;
				}
				// Emission is proportional to slide speed and reaches 30 per second at
				// maxWallSlideSpeed.
				float rateOverTime = Velocity.y / -maxWallSlideSpeed * 30f;
				emission = metalWallParticles.emission;
				emission.rateOverTime = rateOverTime;
			}
			else
			{
				ParticleSystem.EmissionModule emission = metalWallParticles.emission;
				emission.rateOverTime = 0f;
			}
		}
		timeInAir = 0f;
		heightOfLastJumpStart = base.transform.position.y;
	}

	/// <summary>
	/// Moss contact refills nothing and starts sweating once a wall jump has been used. Footsteps
	/// play only on short hops, landing particles are 4 + drop / 65 (at most 16), and standing
	/// keeps 85% of x momentum each step.
	/// </summary>
	private void touchedMossyGround(bool touchedGround)
	{
		ach_boingboing = 0;
		currentGroundType = groundTypes.Mossy;
		if (!Sweating && wallJumpsLeft != maxWallJumps)
		{
			Sweating = true;
			sweatParticles.Play();
		}
		if (!onGround && touchedGround)
		{
			if (audioSource.clip == MetalSlideSFX || audioSource.clip == GrassSlideSFX)
			{
				audioSource.clip = null;
			}
			if (cutsceneMode != cutsceneModes.deathFreeze)
			{
				if (timeInAir > 0.8f)
				{
					playSFX("grassLand");
					float dropHeight = heightOfLastJumpStart - base.transform.position.y;
					if (dropHeight > -150f)
					{
						int particleCount = Mathf.Min(4 + (int)dropHeight / 65, 16);
						grassLandParticles.Emit(particleCount);
					}
				}
				else
				{
					PlayFootstep();
				}
			}
			LandingSquashStretch();
			normalCollider.offset = defaultColliderOffset;
			normalCollider.size = defaultColliderSize;
		}
		else if (onGround && touchedGround)
		{
			if ((cutsceneMode == cutsceneModes.none || !dashActive) && DashBounceFrames <= 0)
			{
				momentum = new Vector2(momentum.x * 0.85f, momentum.y);
				lastHyperY = base.transform.position.y;
			}
		}
		else if (!touchedGround)
		{
			if (!OnWall && !touchedGround && !dashActive)
			{
				PlayWallSlideSfx(currentGroundType);
			}
			if (emitWallSlideParticlesThisFrame)
			{
				ParticleSystem.EmissionModule emission;
				if (metalWallParticles.emission.rateOverTime.constant != 0f)
				{
					emission = metalWallParticles.emission;
					emission.rateOverTime = 0f;
				}
				// The offset of 7 means slow slides emit nothing: at maxWallSlideSpeed the rate is
				// 25 - 7 = 18.
				float rateOverTime = Mathf.Max(Velocity.y / -maxWallSlideSpeed * 25f - 7f, 0f);
				emission = grassWallParticles.emission;
				emission.rateOverTime = rateOverTime;
			}
			else
			{
				ParticleSystem.EmissionModule emission = grassWallParticles.emission;
				emission.rateOverTime = 0f;
			}
		}
		timeInAir = 0f;
		heightOfLastJumpStart = base.transform.position.y;
	}

	/// <summary>
	/// Courses must be reported 10, 9, ... 1 in a row; any other number restarts the count at 10.
	/// Reaching 0 with Steam running unlocks the achievement and restarts the count.
	/// </summary>
	public void DoReverseCurrentAch(int courseNumber)
	{
		if (courseNumber == reverseCurrent)
		{
			reverseCurrent--;
			if (reverseCurrent == 0 && SteamManager.Initialized)
			{
				Steamworks.SteamUserStats.SetAchievement("ACH_COURSE_BACKWARDS");
				Steamworks.SteamUserStats.StoreStats();
				reverseCurrent = 10;
			}
		}
		else
		{
			reverseCurrent = 10;
		}
	}

	private void LandingSquashStretch()
	{
		StartCoroutine(coroutineLandingSquashstretch());
	}

	/// <summary>
	/// Squashes to the swapped and scaled shape (from 1 by 1, that is 1.2 wide by 0.9 tall) and
	/// back to 1, lifting the sprite by (scaleY - 1) * 50. Speed depends on the stretch at
	/// touchdown: a y scale of 1.1 gives durationMult 14, about 1/14 s per half; a scale of 1 gives
	/// 8.
	/// </summary>
	private IEnumerator coroutineLandingSquashstretch()
	{
		Transform animSprite = animator.transform;
		Vector2 initialScale = animSprite.localScale;
		Vector2 targetScale = new Vector2(animSprite.localScale.y * 1.2f, animSprite.localScale.x * 0.9f) * 1f;
		float durationMult = 2f + 60f * (initialScale.y - 0.9f);
		float progress = Time.deltaTime * durationMult;
		while (progress < 1f)
		{
			progress += Time.deltaTime * durationMult;
			animSprite.localScale = Vector2.Lerp(initialScale, targetScale, progress);
			animSprite.localPosition = new Vector3(0f, (animSprite.localScale.y - 1f) * 50f);
			yield return new WaitForEndOfFrame();
		}
		progress = 0f;
		while (progress < 1f)
		{
			progress += Time.deltaTime * durationMult;
			animSprite.localScale = Vector2.Lerp(targetScale, Vector2.one, progress);
			animSprite.localPosition = new Vector3(0f, (animSprite.localScale.y - 1f) * 50f);
			yield return new WaitForEndOfFrame();
		}
		animSprite.localScale = new Vector2(1f, 1f);
		animSprite.localPosition = Vector2.zero;
	}

	/// <summary>
	/// Stretch grows with the square root of fall speed beyond 300. At -2800, sqrt(2500) * 0.0028 =
	/// 0.14, giving a scale of (0.86, 1.14).
	/// </summary>
	private void FallingSquashStretch()
	{
		if (Velocity.y < 0f)
		{
			float stretchStartSpeed = 300f;
			float stretchPerSpeed = 0.0028f;
			float stretch = Mathf.Sqrt(Mathf.Max(-Velocity.y - stretchStartSpeed, 0f));
			stretch *= stretchPerSpeed;
			animator.transform.localScale = new Vector2(1f - stretch, 1f + stretch);
		}
	}

	private void JumpingSquashStretch()
	{
		StartCoroutine(coroutineJumpingSquashstretch());
	}

	/// <summary>
	/// Starts tall and thin at (0.78, 1.19) and returns to 1 over about 1 / 8.2 s of frame time.
	/// </summary>
	private IEnumerator coroutineJumpingSquashstretch()
	{
		Vector2 initialScale = new Vector2(0.78f, 1.19f);
		float progress = 0f;
		while (progress < 1f)
		{
			progress += Time.deltaTime * 8.2f;
			animator.transform.localScale = Vector2.Lerp(initialScale, Vector2.one, progress);
			yield return new WaitForEndOfFrame();
		}
		animator.transform.localScale = Vector2.one;
	}

	/// <summary>
	/// Freezes time for duration seconds of unscaled time. Overlapping calls each run their own
	/// timer, and whichever ends first restores baseGameSpeed, unless the pause menu is open.
	/// </summary>
	public void TimeStop(float duration)
	{
		StartCoroutine(IETimeStop());
		IEnumerator IETimeStop()
		{
			Time.timeScale = 0f;
			float elapsed = 0f;
			while (elapsed <= duration)
			{
				elapsed += Time.unscaledDeltaTime;
				yield return new WaitForEndOfFrame();
			}
			if (!pauseMenu.menuOpen)
			{
				Time.timeScale = globalStats.baseGameSpeed;
			}
		}
	}

	/// <summary>
	/// Expiry handlers for the buffers. The tired sound plays only if a moss refusal set
	/// tiredSoundCooldown within the last 0.2 s.
	/// </summary>
	private void cancelJumpBuffer()
	{
		jumpBuffer = false;
		if (tiredSoundCooldown > 0f)
		{
			Singleton<Audio>.Instance.PlayAudio(Audio.AUDIO_ID.mossTiredSound, 0.7f, 0.1f);
		}
	}

	private void cancelDashBuffer()
	{
		dashBuffer = false;
		if (tiredSoundCooldown > 0f)
		{
			Singleton<Audio>.Instance.PlayAudio(Audio.AUDIO_ID.mossTiredSound, 0.7f, 0.1f);
		}
	}

	private void cancelJumpCutBuffer()
	{
		jumpCutBuffer = false;
	}

	/// <summary>
	/// All momentum goes through this tenfold scale, so magnitudes in the inspector are a tenth of
	/// the resulting speed.
	/// </summary>
	public void addMomentum(Vector2 direction, float magnitude)
	{
		momentum += 10f * direction * magnitude;
	}

	private void DisableAllWallslideParticles()
	{
		if (grassWallParticles.emission.rateOverTime.constant != 0f || metalWallParticles.emission.rateOverTime.constant != 0f)
		{
			ParticleSystem.EmissionModule emission = grassWallParticles.emission;
			emission.rateOverTime = 0f;
			emission = metalWallParticles.emission;
			emission.rateOverTime = 0f;
		}
	}

	/// <summary>
	/// Vertical springs hand control back at once; angled springs hold the spring state for
	/// movementLock seconds. All counters are refilled. Example: upForce 100, strength 50, up (1,
	/// 0) adds momentum (800, 250) and sets Velocity to (0, 900). The tenth spring without touching
	/// ground or wall triggers the achievement.
	/// </summary>
	public void hitSpring(float upForce, float strength, float movementLock, Vector2 up)
	{
		if (cutsceneMode == cutsceneModes.dash)
		{
			endDash();
		}
		cutsceneMode = cutsceneModes.spring;
		if (up == Vector2.up || up == Vector2.down)
		{
			cutsceneMode = cutsceneModes.none;
		}
		else
		{
			Invoke("cancelSpringCutscene", movementLock);
		}
		if (OnWall)
		{
			ParticleSystem.EmissionModule emission = metalWallParticles.emission;
			emission.rateOverTime = 0f;
			emission = grassWallParticles.emission;
			emission.rateOverTime = 0f;
			playSFX("");
		}
		ach_boingboing++;
		if (SteamManager.Initialized && ach_boingboing == 10)
		{
			Steamworks.SteamUserStats.SetAchievement("ACH_SPRING");
			Steamworks.SteamUserStats.StoreStats();
			Steamworks.SteamUserStats.GetAchievement("ACH_SPRING", out var achieved);
			Debug.Log("achievement unlocked: " + achieved);
		}
		MostRecentUpwardsMoveWasNormalJump = false;
		onGround = false;
		OnWall = false;
		recentlyJumped = true;
		Invoke("endRecentJump", 0.03f);
		airDashesLeft = maxAirDashes;
		airJumpsLeft = maxAirJumps;
		wallJumpsLeft = maxWallJumps;
		base.transform.position += (Vector3)up * 10f;
		addMomentum(Vector2.up, upForce / 4f);
		addMomentum(new Vector2(up.x * 1.6f, up.y / 4f), strength);
		Velocity = new Vector2(0f, upForce * 9f + up.y * strength * 3f);
		wallJumpDirection = up.x;
		normalCollider.offset = dashColliderOffset;
		normalCollider.size = dashColliderSize;
	}

	public void PlayFootstep()
	{
		if (currentGroundType == groundTypes.Metal)
		{
			Singleton<Audio>.Instance.PlayAudio(Audio.AUDIO_ID.MetalFootstep, 0.25f, 0.15f);
		}
		else if (currentGroundType == groundTypes.Mossy)
		{
			Singleton<Audio>.Instance.PlayAudio(Audio.AUDIO_ID.GrassFootstep, 0.25f, 0.15f);
		}
	}

	private void cancelSpringCutscene()
	{
		cutsceneMode = cutsceneModes.none;
	}

	public void swapBlocks()
	{
		blockSwapper.swapBlocks(!blockSwapper.isBlueActive);
	}

	public bool ToggleCheckpointUse()
	{
		isRespawningAtCheckpoints = !isRespawningAtCheckpoints;
		return isRespawningAtCheckpoints;
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		collidingBodies.Add(collision.collider);
	}

	/// <summary>
	/// Only exactly vertical contact normals count. On a floor, vertical speed and momentum are
	/// zeroed unless a launch just happened; on a ceiling they are always zeroed.
	/// </summary>
	private void OnCollisionStay2D(Collision2D collision)
	{
		if (collision.GetContact(0).normal == new Vector2(0f, 1f))
		{
			if (!recentlyJumped)
			{
				Velocity.y = 0f;
				momentum.y = 0f;
			}
		}
		else if (collision.GetContact(0).normal == new Vector2(0f, -1f))
		{
			Velocity.y = 0f;
			momentum.y = 0f;
		}
	}

	/// <summary>
	/// Enter adds one entry per contact and Exit removes one, so the squish list follows live
	/// contacts.
	/// </summary>
	private void OnCollisionExit2D(Collision2D collision)
	{
		collidingBodies.Remove(collision.collider);
	}

	/// <summary>
	/// Flattens the upgrade and currency tables by walking every enum value, so each value needs an
	/// entry. The new save goes to a temp file first, then the current save is moved to backup and
	/// the temp is renamed into place, so an interrupted write leaves the previous save intact. The
	/// old backup is deleted first because File.Move will not overwrite.
	/// </summary>
	public override void save(string folder)
	{
		List<SerializedUpgradeDict> upgrades = new List<SerializedUpgradeDict>();
		IList upgradeValues = Enum.GetValues(typeof(globalStats.globalUpgradeSet));
		for (int i = 0; i < upgradeValues.Count; i++)
		{
			globalStats.globalUpgradeSet upgrade = (globalStats.globalUpgradeSet)upgradeValues[i];
			upgrades.Add(new SerializedUpgradeDict(upgrade, globalStats.globalUpgradeDict[upgrade]));
		}
		List<SerializedCurrencyDict> currencies = new List<SerializedCurrencyDict>();
		IList currencyValues = Enum.GetValues(typeof(globalStats.Currencies));
		for (int j = 0; j < currencyValues.Count; j++)
		{
			globalStats.Currencies currency = (globalStats.Currencies)currencyValues[j];
			currencies.Add(new SerializedCurrencyDict(currency, globalStats.currencyLookup[currency]));
		}
		string contents = JsonUtility.ToJson(new SaveObject(base.transform.position, respawnPoint, dashUnlocked, maxAirDashes, wallJumpUnlocked, doubleJumpUnlocked, maxAirJumps, upgrades, currencies, cam.transform.position, UnityEngine.Object.FindAnyObjectByType<cameraMover>().camSize, blockSwapUnlocked, blockSwapper.isBlueActive, lightActive, lightRadius, Singleton<ZoneLoader>.Instance.activeZone, Singleton<globalStats>.Instance.currentA1State, Singleton<globalStats>.Instance.visitedTeleporters, omniDashUnlocked, Singleton<globalStats>.Instance.Zone2toZone1PathOpen, Singleton<globalStats>.Instance.vmanScore));
		System.IO.File.WriteAllText(Application.persistentDataPath + folder + "/playerdatatemp.txt", contents);
		System.IO.File.Delete(Application.persistentDataPath + folder + "backup/playerdata.txt");
		if (System.IO.File.Exists(Application.persistentDataPath + folder + "/playerdata.txt"))
		{
			System.IO.File.Move(Application.persistentDataPath + folder + "/playerdata.txt", Application.persistentDataPath + folder + "backup/playerdata.txt");
		}
		System.IO.File.Move(Application.persistentDataPath + folder + "/playerdatatemp.txt", Application.persistentDataPath + folder + "/playerdata.txt");
	}

	/// <summary>
	/// Restores unlocks and global state, then copies only upgrade and currency keys the tables
	/// already contain; other saved keys are skipped, and missing ones keep their current values.
	/// Outside the main menu it sets up the camera and zone, and clears init so Start keeps this
	/// state.
	/// </summary>
	public override void load(string folder)
	{
		SaveObject saveObject = JsonUtility.FromJson<SaveObject>(System.IO.File.ReadAllText(Application.persistentDataPath + folder + "/playerdata.txt"));
		respawnPoint = saveObject._respawnPoint;
		dashUnlocked = saveObject._dashUnlocked;
		maxAirDashes = saveObject._maxDashes;
		wallJumpUnlocked = saveObject._wallJumpUnlocked;
		doubleJumpUnlocked = saveObject._airJumpUnlocked;
		maxAirJumps = saveObject._maxAirJumps;
		blockSwapUnlocked = saveObject._blockSwapUnlocked;
		omniDashUnlocked = saveObject._omniDashUnlocked;
		Singleton<globalStats>.Instance.Zone2toZone1PathOpen = saveObject._zone2cleared;
		// With block swapping unlocked, blocks always load blue; otherwise the saved colour is
		// used.
		if (blockSwapUnlocked)
		{
			blockSwapper.swapBlocks(BlueActive: true);
		}
		else
		{
			blockSwapper.swapBlocks(saveObject._isBlueActive);
		}
		Singleton<globalStats>.Instance.currentA1State = saveObject._area1State;
		Singleton<globalStats>.Instance.visitedTeleporters = saveObject._visitedTeleporters;
		for (int i = 0; i < saveObject._globalUpgradeDict.Count; i++)
		{
			SerializedUpgradeDict serializedUpgradeDict = saveObject._globalUpgradeDict[i];
			if (globalStats.globalUpgradeDict.ContainsKey(serializedUpgradeDict._Key))
			{
				globalStats.globalUpgradeDict[serializedUpgradeDict._Key] = serializedUpgradeDict._Value;
			}
		}
		for (int j = 0; j < saveObject._currencies.Count; j++)
		{
			SerializedCurrencyDict serializedCurrencyDict = saveObject._currencies[j];
			if (globalStats.currencyLookup.ContainsKey(serializedCurrencyDict._Key))
			{
				globalStats.currencyLookup[serializedCurrencyDict._Key] = serializedCurrencyDict._Value;
			}
		}
		Singleton<globalStats>.Instance.UpdateVmanScore(saveObject._vmanScore, force: false);
		if (!isOnMainMenu)
		{
			cam.setup(respawnPoint, saveObject._camSize);
			Singleton<ZoneLoader>.Instance.activeZone = saveObject._currentZone;
			// Zone 0, the int default when the field is absent, is treated as zone 1.
			if (Singleton<ZoneLoader>.Instance.activeZone == 0)
			{
				Singleton<ZoneLoader>.Instance.activeZone = 1;
			}
			init = false;
		}
	}
}
