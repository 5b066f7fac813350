/*
 * Tells the parent clonesScript whether the player is inside this trigger: on at enter, off at
 * exit. overrideLOD turns it on at start.
 */
using UnityEngine;
using UnityEngine.Localization;

public class clonesLoD : MonoBehaviour
{
    [SerializeField]
    private bool overrideLOD;

    void Start()
    {
        if (overrideLOD)
            GetComponentInParent<clonesScript>().isOnScreen(true);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            GetComponentInParent<clonesScript>().isOnScreen(true);
            // Entering also asks the course script above the parent for a full update.
            transform.parent.GetComponentInParent<courseScript>().fullUpdate();
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            GetComponentInParent<clonesScript>().isOnScreen(false);
        }
    }
}
