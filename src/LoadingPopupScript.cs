/*
 * Shows the loading text when a 2D collider enters this trigger and hides it on any exit, even if
 * others remain.
 */
using UnityEngine;

public class LoadingPopupScript : MonoBehaviour
{
    [SerializeField]
    private GameObject LoadingText;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        LoadingText.SetActive(true);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        LoadingText.SetActive(false);
    }
}
