/*
 * Writes the player's remaining and maximum air dashes, air jumps and wall jumps into three
 * localised text labels each frame, but only while the renderer is visible.
 */
using UnityEngine;
using UnityEngine.Localization;
using TMPro;

public class InworldAbilityTracker : MonoBehaviour
{
    bool onScreen = true;
    void Update()
    {
        //skip updating the text while it is not visible
        if (!onScreen)
        {
            return;
        }
        // Each localised pattern receives the remaining count as {0} and the maximum as {1}.
        dash.text = string.Format(dashString.GetLocalizedString(), player.airDashesLeft, player.maxAirDashes);
        doubleJump.text = string.Format(doubleJumpString.GetLocalizedString(), player.airJumpsLeft, player.maxAirJumps);
        // A negative wall-jump count is shown as 0.
        wallJump.text = string.Format(wallJumpString.GetLocalizedString(), Mathf.Max(player.wallJumpsLeft,0), player.maxWallJumps);
    }
    void OnBecameVisible()
    {
        onScreen = true;
    }
    void OnBecameInvisible()
    {
        onScreen = false;
    }
    [SerializeField]
    TMP_Text dash;
    [SerializeField]
    TMP_Text doubleJump;
    [SerializeField]
    TMP_Text wallJump;
    [SerializeField]
    Movement player;

    //the payloads to use
    [SerializeField]
    LocalizedString dashString;
    [SerializeField]
    LocalizedString doubleJumpString;
    [SerializeField]
    LocalizedString wallJumpString;
}
