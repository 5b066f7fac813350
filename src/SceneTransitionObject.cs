/*
 * Fires the StartScene animator trigger on start; loadScene replaces the open scenes with the one
 * named in sceneToLoad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransitionObject : MonoBehaviour
{
    [SerializeField] public string sceneToLoad;
    [SerializeField] public Animator anim;
    private void Start()
    {
        anim.SetTrigger("StartScene");
    }

    public void loadScene()
    {
        SceneManager.LoadScene(sceneToLoad);
    }
}
