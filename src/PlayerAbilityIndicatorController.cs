/*
 * Shows the player's remaining air jumps and air dashes as indicator objects that follow
 * Movement's airJumpsLeft and airDashesLeft. FixedUpdate counts down two regrow cooldowns and,
 * when a displayed count differs from the player's, calls UpdateStates, which moves each count by
 * one step. Removals are instant, while additions wait for the cooldown and start a coroutine that
 * scales the indicator up. The displayed counts and per-slot state arrays are shared by the
 * handlers and coroutines, and a vanish setting a slot to Inactive stops that slot's running grow
 * coroutine. LateUpdate separately eases the jump indicator group toward a target transform.
 */
using UnityEngine;

public class PlayerAbilityIndicatorController : MonoBehaviour
{
    [SerializeField]
    Transform[] dashIndicators;
    [SerializeField]
    Transform[] jumpIndicators;
    [SerializeField]
    Transform jumpIndicatorParent;
    [SerializeField]
    Transform jumpIndicatorTargetPos;
    [SerializeField]
    float jumpIndicatorLerpRate;
    [SerializeField]
    float jumpIndicatorTurnRate;

    int currentJumpsDisplayed;
    int currentDashesDisplayed;

    /// <summary>
    /// Sizes match the caps of 4 dashes and 3 jumps in the grow handlers, while Start indexes these
    /// arrays by the serialized array lengths.
    /// </summary>
    IndicatorState[] dashIndicatorStates = new IndicatorState[4];
    IndicatorState[] jumpIndicatorStates = new IndicatorState[3];

    /// <summary>
    /// Seconds left before another indicator may regrow. FixedUpdate counts them down and stops
    /// once they reach -1 or below, so they never drift further negative.
    /// </summary>
    float dashRegrowCooldown;
    float JumpRegrowCooldown;

    [SerializeField]
    float baseDashRegrowCooldown = 0.1f;
    [SerializeField]
    float baseJumpRegrowCooldown = 0.1f;

    [SerializeField] Movement player;

    void Start()
    {
        Invoke("SetupJumpAnim", 0.5f);

        currentJumpsDisplayed = 0;
        currentDashesDisplayed = 0;

        for (int i = 0; i < dashIndicators.Length; i++)
        {
            dashIndicatorStates[i] = IndicatorState.Inactive;
            // Indicators are parked far below the view rather than disabled, and the vanish
            // handlers hide them with the same offset.
            dashIndicators[i].localPosition = new Vector3(0, -5000f, 0);
        }
        for (int i = 0; i < jumpIndicators.Length; i++)
        {
            jumpIndicatorStates[i] = IndicatorState.Inactive;
            jumpIndicators[i].localPosition = new Vector3(0, -5000f, 0);

        }
    }

    /// <summary>
    /// Desynchronises the indicator animations: dash indicators 0–3 start at phases 0, 0.5, 0.25
    /// and 0.75, and jump indicator i starts at 1 − 0.1·i, so 1, 0.9 and 0.8 for three jumps. At
    /// least four dash indicators must exist.
    /// </summary>
    void SetupJumpAnim()
    {
        foreach (Animator x in dashIndicators[0].GetComponentsInChildren<Animator>())
        {
            x.ForceStateNormalizedTime(0f);
        }
        foreach (Animator x in dashIndicators[1].GetComponentsInChildren<Animator>())
        {
            x.ForceStateNormalizedTime(0.5f);
        }
        foreach (Animator x in dashIndicators[2].GetComponentsInChildren<Animator>())
        {
            x.ForceStateNormalizedTime(0.25f);
        }
        foreach (Animator x in dashIndicators[3].GetComponentsInChildren<Animator>())
        {
            x.ForceStateNormalizedTime(0.75f);
        }
        for (int i = 0; i < jumpIndicators.Length; i++)
        {
            jumpIndicators[i].GetComponentInChildren<Animator>().ForceStateNormalizedTime(1-0.1f * i);
        }
    }

    private void FixedUpdate()
    {
        if (dashRegrowCooldown > -1)
        {
            dashRegrowCooldown -= Time.fixedDeltaTime;
        }
        if (JumpRegrowCooldown > -1)
        {
            JumpRegrowCooldown -= Time.fixedDeltaTime;
        }

        // Work happens only on a mismatch, and each UpdateStates call moves each count by at most
        // one, so a gap of several regrows one indicator per cooldown.
        if (currentJumpsDisplayed != player.airJumpsLeft || currentDashesDisplayed != player.airDashesLeft)
        {
            UpdateStates();
        }
    }

    private void LateUpdate()
    {
        // The lerp factor is scaled by deltaTime·50, so at 50 frames per second it equals
        // jumpIndicatorLerpRate; for example, rate 0.2 at 100 fps gives 0.1 per frame.
        jumpIndicatorParent.transform.position = Vector2.Lerp(jumpIndicatorParent.transform.position, jumpIndicatorTargetPos.transform.position, jumpIndicatorLerpRate * (Time.deltaTime * 50));
        jumpIndicatorParent.localScale = Vector2.Lerp(jumpIndicatorParent.localScale, jumpIndicatorTargetPos.lossyScale, jumpIndicatorLerpRate * (Time.deltaTime * 50));
    }

    void UpdateStates()
    {
        // Growing waits for the cooldown to go negative, but vanishing ignores it, so lost jumps
        // or dashes disappear at once.
        if (player.airJumpsLeft > currentJumpsDisplayed)
        {
            if (JumpRegrowCooldown < 0)
            {
                HandleJumpGrowing();
            }
        }
        else if (player.airJumpsLeft < currentJumpsDisplayed)
        {
            HandleJumpVanishing();
        }

        if (player.airDashesLeft > currentDashesDisplayed)
        {
            if (dashRegrowCooldown < 0)
            {
                HandleDashGrowing();
            }
        }
        else if (player.airDashesLeft < currentDashesDisplayed)
        {
            HandleDashVanishing();
        }
    }

    void HandleDashGrowing()
    {
        if (currentDashesDisplayed >= 4)
        {
            return;
        }
        // The next free slot is the current count; for example, with 2 shown, dashIndicators[2] is
        // moved back to the origin.
        dashIndicators[currentDashesDisplayed].localPosition = Vector3.zero;
        dashRegrowCooldown = baseDashRegrowCooldown;
        // StartCoroutine runs RegrowDash up to its first yield right away, so
        // currentDashesDisplayed is raised before this call returns.
        StartCoroutine(RegrowDash());
    }
    void HandleJumpGrowing()
    {
        if (currentJumpsDisplayed >= 3)
        {
            return;
        }
        // Each jump slot sits 15 units lower than the one before: slot 0 at 0, slot 1 at −15 and
        // slot 2 at −30.
        jumpIndicators[currentJumpsDisplayed].localPosition = Vector3.zero - new Vector3(0,currentJumpsDisplayed*15,0);
        JumpRegrowCooldown = baseJumpRegrowCooldown;
        StartCoroutine(RegrowJump());
    }
    void HandleDashVanishing()
    {
        // Always removes the highest displayed slot, and it is reached only when the player's
        // count is below the displayed one.
        dashIndicators[currentDashesDisplayed - 1].localPosition = new Vector3(0, -5000, 0);
        // Setting Inactive ends any RegrowDash coroutine still growing this slot at its next frame
        // check.
        dashIndicatorStates[currentDashesDisplayed - 1] = IndicatorState.Inactive;
        currentDashesDisplayed--;
    }
    void HandleJumpVanishing()
    {
        jumpIndicators[currentJumpsDisplayed - 1].localPosition = new Vector3(0, -5000, 0);
        jumpIndicatorStates[currentJumpsDisplayed - 1] = IndicatorState.Inactive;
        currentJumpsDisplayed--;
    }

    System.Collections.IEnumerator RegrowDash()
    {
        // The slot index is captured before the count is raised, so the coroutine keeps working on
        // this slot even if the count changes during the animation.
        int index = currentDashesDisplayed;
        currentDashesDisplayed++;
        dashIndicators[index].localScale = Vector2.zero;
        dashIndicatorStates[index] = IndicatorState.Growing;
        float i = 0;
        float cap = 1.2f;
        while (i < cap)
        {
            if (dashIndicatorStates[index] != IndicatorState.Growing)
            {
                yield break;
            }
            // Exponential ease-out over 1.2 s uses scale = 1 − 2^(−10·i/cap); at i = 0.6 it is 1 −
            // 2^−5 ≈ 0.97, and after the loop the scale is set to exactly 1.
            dashIndicators[index].localScale = Vector2.one * (i / cap == 1 ? 1 : 1 - Mathf.Pow(2, -10 * i / cap));
            i += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        dashIndicatorStates[index] = IndicatorState.Active;
        dashIndicators[index].localScale = (Vector2.one);
    }

    System.Collections.IEnumerator RegrowJump()
    {
        int index = currentJumpsDisplayed;
        currentJumpsDisplayed++;
        jumpIndicators[index].localScale = Vector2.zero;
        jumpIndicatorStates[index] = IndicatorState.Growing;
        float i = 0;
        float cap = 1.6f;
        while (i < cap)
        {
            if (jumpIndicatorStates[index] != IndicatorState.Growing)
            {
                yield break;
            }
            // Uses the same ease-out as RegrowDash stretched over 1.6 s, so at i = 0.8 the scale
            // is also about 0.97.
            jumpIndicators[index].localScale = Vector2.one * (i / cap == 1 ? 1 : 1 - Mathf.Pow(2, -10 * i / cap));
            i += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        jumpIndicatorStates[index] = IndicatorState.Active;
        jumpIndicators[index].localScale = (Vector2.one);
    }

    enum IndicatorState{
        Inactive = 0,
        Growing,
        Active,
    }
}
