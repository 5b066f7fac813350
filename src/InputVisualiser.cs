/*
 * Draws an on-screen display of the jump and dash buttons and the move direction. Each button is
 * lit if either of its two actions is used. It only runs when the "InputVis" player preference is
 * 1; otherwise Start deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using DG.Tweening;

public class InputVisualiser : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        jumpAction = InputSystem.actions.FindAction("Jump");
        dashAction = InputSystem.actions.FindAction("Dash");
        jumpAction2 = InputSystem.actions.FindAction("Jump2");
        dashAction2 = InputSystem.actions.FindAction("Dash2");
        if (!PlayerPrefs.HasKey("InputVis") ||
            PlayerPrefs.GetInt("InputVis") != 1)
        {
            gameObject.SetActive(false);
        }
    }

    private void FixedUpdate()
    {
        // Colour index 2 marks a press in this update, 0 a held button and 1 a released one, so
        // visButtonColours needs at least three entries.
        if (jumpAction.WasPressedThisDynamicUpdate() ||
            jumpAction2.WasPressedThisDynamicUpdate())
        {
            jumpVis.color = visButtonColours[2];
        }
        else if (jumpAction.IsPressed() ||
            jumpAction2.IsPressed())
        {
            jumpVis.color = visButtonColours[0];
        }
        else
        {
            jumpVis.color = visButtonColours[1];
        }
        if (dashAction.WasPressedThisDynamicUpdate() ||
            dashAction2.WasPressedThisDynamicUpdate())
        {
            dashVis.color = visButtonColours[2];
        }
        else if (dashAction.IsPressed() ||
            dashAction2.IsPressed())
        {
            dashVis.color = visButtonColours[0];
        }
        else
        {
            dashVis.color = visButtonColours[1];
        }

        // The move axis is scaled by 6 into a local offset, so an input of length 1 puts the dial
        // 6 units from its parent's origin.
        moveVisDial.transform.localPosition = player.MoveAxis * 6;

    }

    [SerializeField]
    private Movement player;
    [SerializeField]
    private Transform moveVisDial;
    [SerializeField]
    private Image jumpVis;
    [SerializeField]
    private Image dashVis;
    [SerializeField]
    private Color[] visButtonColours;
    InputAction jumpAction;
    InputAction dashAction;
    InputAction jumpAction2;
    InputAction dashAction2;

}
