/*
 * Forwards the RelayFootstep animation event to the referenced Movement's PlayFootstep.
 */
using UnityEngine;

public class PlayerAnimationEventProxy : MonoBehaviour
{
    [SerializeField] Movement player;

    public void RelayFootstep()
    {
        player.PlayFootstep();
    }
}
