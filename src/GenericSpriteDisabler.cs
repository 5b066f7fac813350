/*
 * Hides the listed sprite renderers while an object tagged "Player" is inside this object's 2D
 * trigger, and shows them again when it leaves.
 */
using UnityEngine;

/// <summary>
/// The trigger callbacks need a 2D collider on this object, set as a trigger.
/// </summary>
[RequireComponent(typeof(Collider2D))]
public class GenericSpriteDisabler : MonoBehaviour
{
    [SerializeField] private SpriteRenderer[] toDisable;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            foreach (SpriteRenderer s in toDisable)
            {
                s.enabled = false;
            }
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            foreach (SpriteRenderer s in toDisable)
            {
                s.enabled = true;
            }
        }
    }
}
