/*
 * Hides its object at start once the saved demo-completion key exists.
 */
using UnityEngine;

public class codeUnHider : MonoBehaviour
{
    void Start()
    {
        if (PlayerPrefs.HasKey("snfDemoCompleted"))
        {
            gameObject.SetActive(false);
        }
    }
}
