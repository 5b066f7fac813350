/*
 * Launches a Player-tagged body that stays in this trigger by calling hitSpring with the spring's
 * forces and its up direction. It then blocks further launches for 0.15 s, since OnTriggerStay2D
 * fires on every physics step.
 */
using UnityEngine;
using static UnityEngine.GraphicsBuffer;

public class SpringScript : MonoBehaviour
{
    [SerializeField]
    float strength;
    [SerializeField]
    float upForce;
    [SerializeField]
    float movementLock;
    [SerializeField]
    Animator anim;

    bool cooldown;

    private void OnEnable()
    {
        if(anim != null)
        {
            // Jumps the animator to the end of its current state when enabled.
            anim.ForceStateNormalizedTime(1);
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player") && !cooldown)
        {
            collision.GetComponent<Movement>().hitSpring(upForce, strength, movementLock, transform.up);
            cooldown = true;
            Invoke("endCooldown", 0.15f);
            if (anim != null)
            {
                anim.SetTrigger("Trigger");
                // The sound plays only for springs that have an animator.
                Audio.Instance.PlayAudio(Audio.AUDIO_ID.Spring, 1f, 0.15f);
            }
        }
    }

    void endCooldown()
    {
        cooldown = false;
    }

}
