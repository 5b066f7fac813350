/*
 * Loads every SaveableObject in the scene at Awake and saves them every 30 s or on request, using
 * "/Savedata", or "/Savedatahard" at difficulty level 1, with a sibling "backup" folder as the
 * load fallback. Loading runs only when a save file exists in either folder or saving is off, and
 * each object that throws is retried from the backup folder. Both kinds of save are skipped while
 * courseResetPoint is non-zero. The isCurrentlyVman flag turns off both loading and saving.
 */
using System;
using System.IO;
using UnityEngine;

// Only for objects that should be created and cannot be undone
// Stuff like cosmetics should not be stored this way

public abstract class SaveableObject : MonoBehaviour
{
    /// <summary>
    /// Implementations receive only the folder suffix, such as "/Savedata", with no persistent data
    /// path in front.
    /// </summary>
    public abstract void save(string folder);
    public abstract void load(string folder);
}

public class Saveloader : Singleton<Saveloader>
{
    [SerializeField]
    Movement player;
    [SerializeField]
    bool IsSaving = true;
    bool isLoading = true;

    void Awake()
    {
        base.Awake();
        if(VmanScript.isCurrentlyVman)
        {
            Debug.Log("Its vman time!");
            IsSaving = false;
            isLoading = false;
        }

        // Check if there's a save folder and make one if not
        string  folder = "/Savedata";
        if (globalStats.difficultyLevel == 1)
        {
            folder = folder + "hard";
        }
        // The backup folder is created on every start, before the primary folder is checked.
        if (!Directory.Exists(Application.persistentDataPath + folder + "backup"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + folder + "backup");
        }
        if (File.Exists(Application.persistentDataPath + folder + "/playerdata.txt") || File.Exists(Application.persistentDataPath + folder + "backup/playerdata.txt") || !IsSaving)
        {
            // Returning here also skips scheduling the autosave.
            if (!isLoading)
            {
                return;
            }
            // Call all the script's load Functions
            foreach (SaveableObject saveable in FindObjectsByType<SaveableObject>(FindObjectsSortMode.None))
            {
                Debug.Log("Loading");
                try
                {
                    saveable.load(folder);
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                    try
                    {
                        // A failed primary load is retried once from the backup folder, and a
                        // second failure is only logged.
                        saveable.load(folder + "backup");
                    }
                    catch (Exception f)
                    {
                        Debug.Log("Loading failed!: " + f);
                    }
                }

            }
        }
        else
        {
            // Save directory does not exist yet
            Directory.CreateDirectory(Application.persistentDataPath);
            Directory.CreateDirectory(Application.persistentDataPath + folder);
        }
        if (IsSaving)
        {
            // The first autosave runs 30 s after Awake and then every 30 s. Because autosave does
            // not check IsSaving itself, this gate is what keeps it off.
            InvokeRepeating("autosave", 30, 30);
        }
    }

    void autosave()
    {
        if (player.courseResetPoint != Vector2.zero)
        {
            // Dont save while a run is in progress
            return;
        }
        try
        {
            Debug.Log("Autosaving");
            SaveableObject[] saveables = FindObjectsByType<SaveableObject>(FindObjectsSortMode.None);
            string folder = "/Savedata";
            if (globalStats.difficultyLevel == 1)
            {
                folder += "hard";
            }
            // The try wraps the whole loop, so a throw from one saveable stops the remaining ones
            // from saving until the next round.
            foreach (SaveableObject saveable in saveables)
            {
                saveable.save(folder);
            }
        }
        catch (Exception e)
        {
            Debug.Log("Autosave failed! " + e);
        }
    }

    public void delayedManualSave()
    {
        // Saves one second later through manualSave, which first checks IsSaving and whether a
        // course is running.
        Invoke("manualSave", 1f);
    }

    public void manualSave()
    {
        if (!IsSaving)
        {
            return;
        }
        if (player.courseResetPoint != Vector2.zero)
        {
            // Dont save while a run is in progress
            return;
        }

        try
        {
            Debug.Log("Saving");
            SaveableObject[] saveables = FindObjectsByType<SaveableObject>(FindObjectsSortMode.None);
            string folder = "/Savedata";
            if (globalStats.difficultyLevel == 1)
            {
                folder += "hard";
            }
            foreach (SaveableObject saveable in saveables)
            {
                saveable.save(folder);
            }
        }
        catch (Exception e)
        {
            Debug.Log("Manual save failed! " + e);
        }
    }
}
