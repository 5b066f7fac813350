/*
 * Shows obj at start only if the course's init flag is set, and fades every listed text to
 * transparent over one second when any collider enters.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class TutorialTextTrigger : MonoBehaviour
{
    [SerializeField] GameObject obj;
    [SerializeField] TMP_Text[] texts;
    [SerializeField] courseScript c1;

    private void Start()
    {
        if (c1.init)
        {
            obj.SetActive(true);
        } else
        {
            obj.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        foreach (var item in texts)
        {
            item.DOColor(new Color(1, 1, 1, 0), 1);
        }
    }

}
