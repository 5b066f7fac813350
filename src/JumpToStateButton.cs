/*
 * Starts a fresh run from a chosen place. It sets the difficulty, deletes that difficulty's save
 * folder and its backup, stores the start place, and triggers the scene-change animation.
 */
using UnityEngine;

public class JumpToStateButton : MonoBehaviour
{
    [SerializeField]
    private Movement.placesToStart placeToStart;

    //the animator responsible for controlling the scene change animation.
    [SerializeField]
    private Animator sceneChangeAnim;
    [SerializeField]
    private int difficultyLevel;

    public void OnPressed()
    {
        globalStats.difficultyLevel = 0;
        string stateToClear = "/Savedata";
        if (difficultyLevel == 1)
        {
            globalStats.difficultyLevel = 1;
            stateToClear += "hard";
        }
        try
        {
            // The folders are "/Savedata" or "/Savedatahard", each with a "backup" twin. Any
            // exception is ignored, and if the first delete throws, the backup delete is skipped.
            System.IO.Directory.Delete(Application.persistentDataPath + stateToClear, true);
            System.IO.Directory.Delete(Application.persistentDataPath + stateToClear + "backup", true);
        }
        catch
        {

        }
        globalStats.placesToStartOverride = placeToStart;
        sceneChangeAnim.SetTrigger("ChangeScene");
    }

    
}
