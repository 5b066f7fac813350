/*
 * While the player stays in this trigger and is not dashing, each physics step overwrites the
 * player's cutscene mode and long-fall multiplier with this object's values.
 */
using UnityEngine;

public class longFallColliderController : MonoBehaviour
{
    [SerializeField] private Movement.cutsceneModes NewCutsceneMode;
    [SerializeField] private float longFallMult;
    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.CompareTag("Player")  && collision.GetComponent<Movement>().cutsceneMode != Movement.cutsceneModes.dash) 
        { 
            collision.GetComponent<Movement>().cutsceneMode = NewCutsceneMode;
            collision.GetComponent<Movement>().longfallMult = longFallMult;
        }
    }
}
