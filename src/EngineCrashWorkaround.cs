using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EngineCrashWorkaround : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Loads the main menu 0.1 s after this scene starts, not within Start. The name must match
        // a scene in the build.
        Invoke("changeScene", 0.1f);
    }

    private void changeScene()
    {
        SceneManager.LoadSceneAsync("MainMenu");
    }
}
