/*
 * When the player enters, stores this checkpoint's position minus the current floating-origin
 * offset as the respawn point, along with whether blue blocks start active.
 */
using UnityEngine;

public class checkpointScript : MonoBehaviour
{
    public bool PlayerRespawnsWithBlueBlocksActive = true;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
            collision.gameObject.GetComponent<Movement>().respawnPoint = transform.position - FloatingOrigin.Instance.currentOrigin;
            collision.gameObject.GetComponent<Movement>().isBlueActiveOnRespawn = PlayerRespawnsWithBlueBlocksActive;
        }
    }
}
