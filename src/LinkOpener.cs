/*
 * Opens the serialized URL through Application.OpenURL when openLink is called.
 */
using UnityEngine;

public class LinkOpener : MonoBehaviour
{
    [SerializeField]
    private string link;
    public void openLink()
    {
        Application.OpenURL(link);
    }
}
