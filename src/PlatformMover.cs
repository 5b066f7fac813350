/*
 * Moves a platform through a looping list of waypoints. Each leg is tweened in a coroutine that
 * sets the Rigidbody2D velocity from the change in position per step. A leg starts on player
 * contact or exit, from the end flags of the previous leg, or through ForceNextPhase, and
 * isPhaseChangeInProgess and onCooldown keep contact events from starting overlapping legs. The
 * player's Movement is told which platform it touches and, two fixed steps after leaving, takes on
 * the platform velocity. JumpToState snaps to a waypoint and raises reset so that a running leg
 * stops.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;

public class PlatformMover : MonoBehaviour
{
    private enum movingPlatformTypes {
        NONE,
        zipMover
    }
    private enum TweenType {
        linear,
        ZipMoverEasing,
        EaseInQuad,
        easeInOutBack
    }

    /// <summary>
    /// One waypoint. timeToReachFromPrevious, wayToTweenTo and sound describe the leg that arrives
    /// here, and the remaining flags decide what happens after arriving.
    /// </summary>
    [System.Serializable]
    struct PositionData
    {
        public Vector2 position;
        public float timeToReachFromPrevious;
        public TweenType wayToTweenTo;
        public bool autoStartNextPhase;
        public bool nextPhaseOnEnter;
        public bool nextPhaseOnExit;
        public float waitOnPhaseEnd;
        public AudioClip sound;
        public bool playBoomOnEnd;
        public bool isSoundLooping;
    }

    [SerializeField] PositionData[] Positions;
    [SerializeField] int indexInPositions;

    [SerializeField] Rigidbody2D body;
    /// <summary>
    /// Set only for contacts whose normal is not (0, 1), and cleared two fixed steps after the
    /// player leaves.
    /// </summary>
    Rigidbody2D collidingPlayer;

    public Vector2 linearV, diff;
    Vector2 nextFramePos, currentFramePos;

    [SerializeField] bool resetOnLoad;

    [SerializeField] bool isPhaseChangeInProgess;
    bool onCooldown;

    [SerializeField] movingPlatformTypes PlatformType;

    [SerializeField] Animator[] gears;
    [SerializeField] float GearSpinNormalVelocity;

    /// <summary>
    /// reset stays true for two fixed steps after JumpToState, so a leg in progress notices it and
    /// quits.
    /// </summary>
    bool exitedLastFrame, reset;

    [SerializeField] AudioSource audioPlayer;

    private void Awake()
    {
        JumpToState(0);

        foreach(Animator gear in gears)
        {
            gear.speed = 0;
        }
    }


    public void JumpToState(int stateIndex)
    {
        StartCoroutine(StopPlatform());
        IEnumerator StopPlatform()
        {
            // This part runs synchronously up to the first yield, so the snap and the velocity
            // clear take effect before StartCoroutine returns.
            transform.localPosition = Positions[stateIndex].position;
            indexInPositions = stateIndex;
            isPhaseChangeInProgess = false;
            onCooldown = false;
            foreach (Animator gear in gears)
            {
                gear.speed = 0;
            }
            linearV = Vector2.zero;
            body.linearVelocity = Vector2.zero;
            diff = Vector2.zero;
            reset = true;
            yield return new WaitForFixedUpdate();
            yield return new WaitForFixedUpdate();

            reset = false;
            audioPlayer.Stop();
        }
    }

    public void JumpToNextState()
    {
        indexInPositions++;
        if (indexInPositions > Positions.Length - 1)
        {
            indexInPositions = 0;
        }
        transform.localPosition = Positions[indexInPositions].position;
    }

    IEnumerator IE_AdvanceToNextState()
    {

        // A zip mover stays still until the zipMoversUnlocked global upgrade is non-zero.
        if (PlatformType == movingPlatformTypes.zipMover && globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.zipMoversUnlocked] == 0)
        {
            yield break;
        }

        isPhaseChangeInProgess = true;

        indexInPositions++;
        if (indexInPositions > Positions.Length-1)
        {
            indexInPositions = 0;
        }
        // With three waypoints, advancing from index 2 wraps to 0, and the leg starts from
        // waypoint 2.
        int prevPosIndex = indexInPositions - 1;
        if(prevPosIndex < 0)
        {
            prevPosIndex = Positions.Length - 1;
        }
        
        float timer = 0;
        float q = 0;
        float cap = Positions[indexInPositions].timeToReachFromPrevious;
        nextFramePos = transform.localPosition;

        audioPlayer.clip = Positions[indexInPositions].sound;
        audioPlayer.loop = Positions[indexInPositions].isSoundLooping;
        audioPlayer.pitch = 1 + UnityEngine.Random.Range(-0.02f, 0.02f);
        audioPlayer.Play();
        
        yield return new WaitForSeconds(0.05f);

        bool playedEndSound = false;

        while (timer < cap)
        {
            // The boom plays once, during the first step that falls less than 0.08 seconds before
            // the end of the leg.
            if(playedEndSound == false && cap - timer < 0.08f)
            {
               if(Positions[indexInPositions].playBoomOnEnd == true)
                {
                    Audio.Instance.PlayAudioAtPoint(Audio.AUDIO_ID.ZipMoverBoom, transform.position, 1f, 0.1f);
                }
                playedEndSound = true;
            }

            if (reset)
            {
                reset = false;
                yield break;
            }
            timer += Time.deltaTime;
            switch (Positions[indexInPositions].wayToTweenTo)
            {
                case TweenType.ZipMoverEasing:
                    q = ZipMoverEasing(timer / cap);
                    break;
                case TweenType.EaseInQuad:
                    q= EaseIn2x(timer / cap);
                    break;
                case TweenType.easeInOutBack:
                    q = EaseInOutBack(timer / cap);
                    break;
                default: 
                    q = timer / cap;
                    break;
            }
            // This step's eased point minus the previous one, divided by deltaTime, gives the
            // velocity; for example, 0.1 units over a 0.02 second step is 5 units per second.
            currentFramePos = nextFramePos;

            nextFramePos = Vector2.Lerp(Positions[prevPosIndex].position, Positions[indexInPositions].position, q);

            diff = nextFramePos - currentFramePos;
            
            linearV = (diff * (1/Time.deltaTime));

            // A zero deltaTime makes the factor infinite, and a zero x difference times infinity
            // gives NaN, which is replaced by zero.
            if(float.IsNaN(linearV.x))   {
                linearV = Vector2.zero;
            }

            body.linearVelocity = linearV;
            
            foreach(Animator gear in gears)
            {
                // Gear speed is the sum of the absolute velocity components over
                // GearSpinNormalVelocity, capped at 2; a velocity of (3, 4) with a normal velocity
                // of 7 gives speed 1.
                gear.speed = (Mathf.Abs(linearV.x) + Mathf.Abs(linearV.y)) / GearSpinNormalVelocity;
                if(gear.speed > 2)
                {
                    gear.speed = 2;
                }
            }
            yield return new WaitForFixedUpdate();
        }
        foreach (Animator gear in gears)
        {
            gear.speed = 0;
        }
        transform.localPosition = Positions[indexInPositions].position;
        isPhaseChangeInProgess = false;
        linearV = Vector2.zero;
        body.linearVelocity = Vector2.zero;
        audioPlayer.Stop();
        onCooldown = true;
        yield return new WaitForSeconds(Positions[indexInPositions].waitOnPhaseEnd);
        onCooldown = false;
        // && binds tighter than ||, so the next leg chains if the exit flag is set with no player
        // registered, if the enter flag is set with a player still registered, or if autoStart is
        // set.
        if(Positions[indexInPositions].nextPhaseOnExit && collidingPlayer == null
            || Positions[indexInPositions].nextPhaseOnEnter && collidingPlayer != null
            || Positions[indexInPositions].autoStartNextPhase == true) {

            StartCoroutine(IE_AdvanceToNextState());
        }

    }

    private void OnEnable()
    {
        if (resetOnLoad == true)
        {
            JumpToState(0);
            audioPlayer.Stop();
        }
        else
        {
            JumpToState(indexInPositions);
            audioPlayer.Stop();
        }
    }

    /// <summary>
    /// Cubic up to x = 0.75, where it reaches 0.5, then a straight line with the cubic's end slope
    /// of 2, so x = 1 gives exactly 1.
    /// </summary>
    float ZipMoverEasing(float x) {
        if(x < 0.75)
        {
            return 1.1851852f * x * x * x;
        } else
        {

            float a1 = 1.1851852f, d = 3;

            float pre = a1 * 0.75f * 0.75f * 0.75f;
            float next = d * a1 * 0.75f * 0.75f;

            return pre + next * (x - 0.75f);
        }
    }

    float EaseIn2x(float x)
    {
        return x*x;
    }

    /// <summary>
    /// The standard ease-in-out-back curve: it starts at 0 and ends at 1 but dips below 0 early and
    /// rises above 1 late, so the platform overshoots both waypoints.
    /// </summary>
    float EaseInOutBack(float x)
    {
        return x < 0.5
          ? (Mathf.Pow(2 * x, 2) * ((7.189819f * x) - 2.5949094f)) / 2
          : (Mathf.Pow(2 * x - 2, 2) * ((3.5949094f * (x * 2 - 2)) + 2.5949094f) + 2) / 2;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // The enter flag fires for any player contact, including one with a (0, 1) normal,
            // because it is checked before the normal test below.
            if(Positions[indexInPositions].nextPhaseOnEnter && isPhaseChangeInProgess == false && onCooldown == false)
            {
                StartCoroutine(IE_AdvanceToNextState());
            }

            // Unity's Vector2 equality is approximate, so only near-exact axis-aligned normals
            // match; a (0, 1) normal skips registering the player.
            if(collision.GetContact(0).normal == new Vector2(0, 1))
            {
                return;
            }

            

            Movement player = collision.gameObject.GetComponent<Movement>();
            exitedLastFrame = false;
            collidingPlayer = collision.rigidbody;
            player.currentlyTouchedMovingPlatform = this;
            player.lastTouchedMovingPlatform = this;

            if(collision.GetContact(0).normal == new Vector2(1,0)
                || collision.GetContact(0).normal == new Vector2(-1, 0))
            {
                player.touchingSideOfMovingBlock = true;
            }

        }
    }

    public void MakeIntangible()
    {
        StartCoroutine(IE_MakeIntangible());
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            if (collidingPlayer == null)
            {
                return;
            }
            // If the player re-enters within the two fixed steps, OnCollisionEnter2D clears
            // exitedLastFrame and the pending exit is dropped.
            exitedLastFrame = true;
            StartCoroutine(PlayerExit());
            collidingPlayer.GetComponent<Movement>().touchingSideOfMovingBlock = false;

            if (Positions[indexInPositions].nextPhaseOnExit && isPhaseChangeInProgess == false && onCooldown == false)
            {
                StartCoroutine(IE_AdvanceToNextState());
            }
        }
    }

    IEnumerator PlayerExit()
    {
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();
        if (exitedLastFrame)
        {
            collidingPlayer.GetComponent<Movement>().MovingPlatformMomentumInherit(this.linearV, false);
            collidingPlayer.GetComponent<Movement>().currentlyTouchedMovingPlatform = null;
            collidingPlayer.GetComponent<Movement>().lastTouchedMovingPlatform = this;
            collidingPlayer = null;
            exitedLastFrame = false;
        }
    }

    /// <summary>
    /// Starts a leg without the in-progress and cooldown checks that contact events use.
    /// </summary>
    public void ForceNextPhase()
    {
        StartCoroutine(IE_AdvanceToNextState());
    }


    IEnumerator IE_MakeIntangible()
    {
        gameObject.layer = LayerMask.NameToLayer("Default");
        yield return new WaitForSeconds(0.15f);
        gameObject.layer = LayerMask.NameToLayer("Ground");
    }
}
