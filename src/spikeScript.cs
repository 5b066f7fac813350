/*
 * Kills the player after it stays in the spike trigger for more physics steps than graceFrames, or
 * at once when it is dashing and killPlayerOnDash is set.
 */
using UnityEngine;

public class spikeScript : MonoBehaviour
{
    [SerializeField] private int graceFrames = 1;
    private int counter = 0;

    [SerializeField] private bool killPlayerOnDash = true;
    private bool playerKilled;

    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("Player") &&  !playerKilled)
        {
            counter += 1;
            // With graceFrames at 1, a player who is not dashing dies on the second step inside;
            // playerKilled then blocks further onDeath calls.
            if(killPlayerOnDash && collision.GetComponent<Movement>().dashActive)
            {
                collision.gameObject.GetComponent<Movement>().onDeath();
                //Rotate player to spike rotation
                collision.transform.rotation = transform.rotation;
                playerKilled = true;
            }
            else if (counter > graceFrames)
            {
                collision.gameObject.GetComponent<Movement>().onDeath();
                //Rotate player to spike rotation
                collision.transform.rotation = transform.rotation;
                playerKilled= true;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Any collider leaving resets the count and the kill flag, not only the player.
        counter = 0;
        playerKilled= false;
        Debug.Log("Exeted spike!");
    }
}
