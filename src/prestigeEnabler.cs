/*
 * Any collider entering the trigger, player or not, activates the assigned upgrade box and marks
 * it visible.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;

public class prestigeEnabler : MonoBehaviour
{
    [SerializeField] private upgradeBox box;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        box.gameObject.SetActive(true);
        box.visible= true;
    }
}
