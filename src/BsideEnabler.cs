using UnityEngine;

public class BsideEnabler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The object is hidden unless the "snfDemoCompleted" key exists; its stored value is never
        // checked.
        if(!PlayerPrefs.HasKey("snfDemoCompleted"))
        {
            gameObject.SetActive(false);
        }
    }
}
