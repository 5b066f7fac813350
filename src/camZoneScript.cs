/*
 * A trigger area that redirects the player's camera while the player stays inside. In focus mode
 * the camera blends toward this area by a ratio; otherwise it targets the player or the area with
 * a fixed offset. On exit it restores the player as target with the default offset, but only if
 * this area still appears to be in control, so overlapping areas don't undo each other.
 */
using UnityEngine;

public class camZoneScript : MonoBehaviour
{
    [SerializeField]
    private bool targetPlayer;//otherwise the area targets itself
    [SerializeField]
    private Vector3 offset;
    [SerializeField]
    private bool FocusMode;
    [SerializeField]
    private Vector2 FocusRatio;

    [SerializeField]
    private bool isIgnoringPlayerFallingLookahead;
    
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            if (FocusMode)
            {
                collision.gameObject.GetComponent<Movement>().cam.newTarget(this.gameObject, offset, false, FocusRatio, isIgnoringPlayerFallingLookahead);
                return;
            }
            if (targetPlayer)
                collision.gameObject.GetComponent<Movement>().cam.newTarget(collision.gameObject, offset, false,Vector2.zero);
            else
                collision.gameObject.GetComponent<Movement>().cam.newTarget(this.gameObject, offset, false, Vector2.zero);
            
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            if (targetPlayer || FocusMode)
            {
                // For player-target and focus modes, control is judged by whether the offset still
                // matches; in the other mode it is judged by the target object.
                if (collision.gameObject.GetComponent<Movement>().cam.cameraOffset == offset)
                    collision.gameObject.GetComponent<Movement>().cam.newTarget(collision.gameObject,collision.gameObject.GetComponent<Movement>().cam.defaultoffset, true, Vector2.zero);
            }
            else
            {
                if(collision.gameObject.GetComponent<Movement>().cam.target == this.gameObject)
                    collision.gameObject.GetComponent<Movement>().cam.newTarget(collision.gameObject, collision.gameObject.GetComponent<Movement>().cam.defaultoffset, true, Vector2.zero);
            }
        }
    }
}
