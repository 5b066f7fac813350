/*
 * Controls a pickup that, when the player touches it, refills air dashes and/or air jumps, plus
 * wall jumps, and then goes on cooldown. SetActiveVisualState picks one of three looks from the
 * summed upgrade levels and the cooldown: full and usable, a dotted ghost, or hidden. onUse starts
 * the cooldown, and FixedUpdate counts it down and restores the full look when it ends. Animators
 * run only while the object is on screen, and becoming visible refreshes the look.
 */
using UnityEngine;

public class JiggleDropScript : MonoBehaviour
{
    [SerializeField]
    private bool refreshDash;
    [SerializeField]
    private bool refreshJump;

    [SerializeField]
    private float timeStopDuration;
    private float cooldown;

    private bool usable;
    [SerializeField]
    private float cooldownOnUse;

    [SerializeField]
    private SpriteRenderer[] srs;
    [SerializeField]
    private SpriteRenderer[] dottedSrs;
    [SerializeField]
    private Sprite[] firstRegrowSprite;

    [SerializeField]
    private Animator[] anims;

    [SerializeField]
    private int ActivationSequence;

    [SerializeField]
    private bool visibleAtSequence0;

    // Start is called before the first frame update
    void Start()
    {
        // All of this pickup's animators start at one shared random phase.
        var timeOffset = UnityEngine.Random.Range(0f, 1f);
        foreach (Animator a in anims)
        {
            a.ForceStateNormalizedTime(timeOffset);
        }
        // Both sprite sets start hidden, and usable stays false until SetActiveVisualState first
        // runs from OnBecameVisible; dottedSrs and anims need at least srs.Length entries.
        for(int i = 0; i < srs.Length; i++)
        {
            dottedSrs[i].gameObject.SetActive(false);
            srs[i].gameObject.SetActive(false);
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            if (!usable)
            {
                return;
            }
            Movement playerScript = collision.GetComponent<Movement>();
            bool jiggled = false;
            // A refill only counts when dashes are not already full; a full player leaves jiggled
            // false.
            if (refreshDash && playerScript.airDashesLeft != playerScript.maxAirDashes)
            {
                playerScript.airDashesLeft = playerScript.maxAirDashes;
                jiggled = true;
                // During a dash the player gets a flag instead of a zeroed dash cooldown, and
                // onUse is told not to stop time.
                if(playerScript.cutsceneMode == Movement.cutsceneModes.dash)
                {
                    playerScript.hitDashResetterWhileInCurrentDash = true;
                } else
                {
                    playerScript.dashCooldown = 0;
                }
                
            }
            if (refreshJump && playerScript.airJumpsLeft != playerScript.maxAirJumps)
            {
                playerScript.airJumpsLeft = playerScript.maxAirJumps;
                jiggled = true;
            }
            if (jiggled)
            {
                // Wall jumps are refilled, and the cooldown started, only when a dash or jump was
                // actually refilled.
                onUse(playerScript, playerScript.cutsceneMode != Movement.cutsceneModes.dash);
            }
        }
    }

    private void FixedUpdate()
    {
        // The cooldown does not run down while unlockJiggleDrops is 0.
        if(cooldown > 0 && globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.unlockJiggleDrops] != 0)
        {
            cooldown -= Time.fixedDeltaTime;
            if (cooldown <= 0)
            {
                onCooldownEnd();
            }
        }
    }

    private void onCooldownEnd()
    {
        SetActiveVisualState(true);
    }


    private void onUse(Movement playerScript, bool stopTime)
    {
        Singleton<Audio>.Instance.PlayAudio(Audio.AUDIO_ID.dashReset, 0.6f, 0.15f);
        if (stopTime)
        {
            playerScript.TimeStop(timeStopDuration);
        }
        cooldown = cooldownOnUse;
        playerScript.wallJumpsLeft = playerScript.maxWallJumps;
        playerScript.ReEvaluateSweatingState();
        
        for (int i = 0; i < srs.Length; i++)
        {
            anims[i].SetTrigger("Regrow");
        }
        // When cooldownOnUse is positive, the cooldown is now above zero, so this picks the ghost
        // or hidden look and clears usable until the cooldown ends.
        SetActiveVisualState(true);
    }

    //ok so the logic for this falls as such:
    //if the countdown is 0 (no longer counting down) and we have unlocked these, then we are at full and make them visible
    //otherwise, if we have unlocked unlock jiggle drops, then we need to be empty, but ghosted to check where to find it later down the track.
    //otherwise, we should be the below, no visibility for anything.
    private void SetActiveVisualState(bool regrow = true)
    {
        // For example, unlockJiggleDrops 1 and moreRefreshOrbs 0 give 1: a pickup with
        // ActivationSequence 0 is full, one with 1 is ghosted, and one with 2 is hidden. With both
        // at 0, sequence 0 is ghosted only if visibleAtSequence0 is set.
        double levelOfSequenceCompletion = globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.unlockJiggleDrops] + globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.moreRefreshOrbs];
        if (cooldown <= 0 && (levelOfSequenceCompletion > ActivationSequence))
        {
            for (int i = 0; i < srs.Length; i++)
            {
                dottedSrs[i].gameObject.SetActive(false);
                srs[i].gameObject.SetActive(true);
                if (regrow)
                {
                    anims[i].SetTrigger("Regrow");
                }
            }
            usable = true;
        }
        else if (levelOfSequenceCompletion >= ActivationSequence && (globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.unlockJiggleDrops] != 0 || visibleAtSequence0))
        {
            for (int i = 0; i < srs.Length; i++)
            {
                dottedSrs[i].gameObject.SetActive(true);
                srs[i].gameObject.SetActive(false);
            }
            usable = false;
        }
        else
        {
            for (int i = 0; i < srs.Length; i++)
            {
                dottedSrs[i].gameObject.SetActive(false);
                srs[i].gameObject.SetActive(false);
            }
            usable = false;
        }
    }

    private void OnBecameVisible()
    {
        foreach(Animator a in anims)
        {
            a.enabled = true;
        }
        // Passing false means coming back on screen does not fire the Regrow trigger again.
        SetActiveVisualState(false);
    }

    private void OnBecameInvisible()
    {
        foreach (Animator a in anims)
        {
            a.enabled = false;
        }
    }
}
