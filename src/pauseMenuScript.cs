/*
 * Drives a menu canvas that can pause the game, switch to a settings panel, change scene, toggle
 * checkpoints and delete saves. Awake hides the canvas, hooks control-scheme changes, loads saved
 * keybinds and restores the checkpoint choice. Update toggles the menu through menuButtonPressed
 * when the Pause action fires. Opening a pausing menu stops time and mutes the player; closing it
 * restores both and relocks the cursor. Either scene change sets changingSceneNow, after which the
 * menu no longer toggles, and deleting a save takes four presses that step through warning
 * messages.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.SceneManagement;
using System.Linq;
using System.IO;

using static globalStats;
using UnityEngine.Rendering;

public class pauseMenuScript : MonoBehaviour
{
    [SerializeField] private LocalizeStringEvent startButtonText;
    [SerializeField] private LocalizedString startButtonNewGame;
    [SerializeField] private LocalizedString startButtonContinueGame;

    [SerializeField] private TMP_Text deleteSaveButton;
    [SerializeField] private TMP_Text deleteSaveButtonHard;

    [SerializeField] private LocalizedString[] deleteSaveMessages;
    /// <summary>
    /// Press counts for the two delete-save buttons, kept apart so each button has its own
    /// sequence; the count picks the message from deleteSaveMessages.
    /// </summary>
    private int deleteSaveCounter = 0;
    private int deleteSaveCounterHard = 0;

    /// <summary>
    /// When false, the menu never stops time or mutes audio, and menuButtonPressed can open it but
    /// never close it, since the closing branch requires this flag.
    /// </summary>
    [SerializeField] private bool isPausingGame = true;
    [SerializeField] private Movement player;
    [SerializeField] private GameObject firstButton;
    [SerializeField] private GameObject firstButtonSettings;
    [SerializeField] private Animator sceneChangeAnim;
    [SerializeField] private Animator sceneChangeHardAnim;
    [SerializeField] private TMP_Text CheckpointToggle;
    [SerializeField] private LocalizedString checkpointOnString;
    [SerializeField] private LocalizedString checkpointOffString;

    public bool menuOpen;
    public bool settingsMenuOpen;
    [SerializeField] private Canvas menuCanvas;
    private PlayerInput _playerInput;
    private bool isUsingController;
    [SerializeField] private GameObject mainBit;
    [SerializeField] private GameObject settingsBit;
    private InputAction pauseAction;
    /// <summary>
    /// Set by either scene change; once true, menuButtonPressed returns at once, so the menu cannot
    /// reopen or alter time during the transition.
    /// </summary>
    private bool changingSceneNow;
    /// <summary>
    /// Becomes true in Start; the delete-text update methods do nothing before then.
    /// </summary>
    private bool startHasRun;
     
    void Awake()
    {

        menuCanvas.enabled = false;
        _playerInput = FindFirstObjectByType<PlayerInput>();
        _playerInput.controlsChangedEvent.AddListener(updateControlMode);
        EventSystem.current.SetSelectedGameObject(firstButtonSettings);
        pauseAction = InputSystem.actions.FindAction("Pause");
        // A menu marked open in the inspector is reset to closed and then toggled, so the full
        // opening path runs: time stops if pausing, the canvas shows and the cursor is freed.
        if (menuOpen)
        {
            menuOpen = false;
            menuButtonPressed();
        }

        // Any failure, such as a missing Keybinds.txt, is only logged, and the rest of Awake still
        // runs.
        try
        {
            loadKeybinds();
        }
        catch(System.Exception e)
        {
            Debug.Log("Keybinds failed: " + e);
        }

        //Load checkpoint status
        if(PlayerPrefs.GetInt("UsingCheckpoints") == 1) {
            ToggleCheckpointsPressed();
        }

        if (deleteSaveButton != null)
        {
            deleteSaveButton.text = deleteSaveMessages[0].GetLocalizedString();
        }

        // For a pausing menu the cursor is locked and hidden when the Fullscreen preference is 1
        // or absent; any other stored value leaves the cursor as it is.
        if (isPausingGame)
        {
            if (PlayerPrefs.HasKey("Fullscreen"))
            {
                if (PlayerPrefs.GetInt("Fullscreen") == 1)
                {
                    Cursor.lockState = CursorLockMode.Locked;
                    Cursor.visible = false;
                }
            }
            else
            {
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
        }

        if(startButtonText != null)
        {
            // Either the main save or its backup copy is enough to label the start button as
            // continuing.
            if (File.Exists(Application.persistentDataPath + "/Savedata/playerdata.txt") || File.Exists(Application.persistentDataPath + "/Savedatabackup/playerdata.txt"))
            {
                startButtonText.StringReference = startButtonContinueGame;
            }
            else
            {
                startButtonText.StringReference = startButtonNewGame;
            }
        }
    }

    private void Start()
    {
        startHasRun = true;
    }

    /// <summary>
    /// Applies the same override JSON to this PlayerInput's actions and to the project-wide
    /// InputSystem.actions. Throws if the file is missing, which Awake catches.
    /// </summary>
    private void loadKeybinds()
    {
        string rebinds = File.ReadAllText(Application.persistentDataPath + "/Keybinds.txt");
        _playerInput.actions.LoadBindingOverridesFromJson(rebinds);
        InputSystem.actions.LoadBindingOverridesFromJson(rebinds);
    }

    private void Update()
    {
        // While a Vman speedrun is running, Pause ends that run instead of toggling the menu.
        if (pauseAction.WasPressedThisDynamicUpdate())
        {
            if (VmanScript.isCurrentlyVman)
            {
                Singleton<VmanScript>.Instance.ExitVmanSpeedrun();
            }
            else
            {
                menuButtonPressed();
            }
        }
    }
    public void changeScene()
    {
        // Outside the main menu, the game is saved and the player disabled before the transition
        // starts.
        if (SceneManager.GetActiveScene().name != "MainMenu")
        {
            Singleton<Saveloader>.Instance.manualSave();
            player.gameObject.SetActive(false);
        }
        // Time is set back to 1 because opening the menu sets it to 0.
        Time.timeScale = 1.0f;
        sceneChangeAnim.SetTrigger("ChangeScene");
        changingSceneNow = true;
        globalStats.difficultyLevel = 0;
    }
    /// <summary>
    /// Works like changeScene but uses the hard transition animator and difficulty level 1; here
    /// the player is disabled before the save rather than after.
    /// </summary>
    public void changeSceneHard()
    {
        if (SceneManager.GetActiveScene().name != "MainMenu")
        {
            player.gameObject.SetActive(false);
            Singleton<Saveloader>.Instance.manualSave();
        }
        Time.timeScale = 1.0f;
        sceneChangeHardAnim.SetTrigger("ChangeScene");
        changingSceneNow = true;
        globalStats.difficultyLevel = 1;
    }

    /// <summary>
    /// Called by PlayerInput whenever the control scheme changes. Keyboard and mouse clear the UI
    /// selection so no button stays highlighted. Any other scheme selects the first button of
    /// whichever panel is showing, giving navigation a starting point.
    /// </summary>
    public void updateControlMode(PlayerInput input)
    {
        if(input.currentControlScheme == "Keyboard&Mouse")
        {
            isUsingController = false;
            if (menuOpen)
            {
                EventSystem.current.SetSelectedGameObject(null);
            }
        }
        else
        {
            isUsingController = true;
            if (menuOpen)
            {
                if (settingsMenuOpen)
                {
                    EventSystem.current.SetSelectedGameObject(firstButtonSettings);
                }
                else
                {
                    EventSystem.current.SetSelectedGameObject(firstButton);
                }
            }
        }
    }

    /// <summary>
    /// Swaps the main panel for the settings panel; for a controller user, the first settings
    /// button is selected.
    /// </summary>
    public void settingsButtonPressed()
    {
        mainBit.SetActive(false);
        settingsBit.SetActive(true);
        settingsMenuOpen = true;
        if (isUsingController)
        {
            EventSystem.current.SetSelectedGameObject(firstButtonSettings);
        }
    }

    /// <summary>
    /// Returning to the main panel also persists settings: PlayerPrefs are flushed, player input is
    /// refreshed and the current binding overrides are written out.
    /// </summary>
    public void CloseSettingsButtonPressed()
    {
        mainBit.SetActive(true);
        settingsBit.SetActive(false);
        settingsMenuOpen = false;
        if (isUsingController)
        {
            EventSystem.current.SetSelectedGameObject(firstButton);
        }

        PlayerPrefs.Save();

        Singleton<PlayerinputBugWorkaround>.Instance.refreshPlayerInput();
        // The overrides are written to a temp file first; Keybinds.txt is then deleted and the
        // temp file moved into its place, because File.Move throws when the destination already
        // exists.
        string rebinds = InputSystem.actions.SaveBindingOverridesAsJson();
        File.WriteAllText(Application.persistentDataPath + "/tempKeybinds.txt", rebinds);
        File.Delete(Application.persistentDataPath + "/Keybinds.txt");
        File.Move(Application.persistentDataPath + "/tempKeybinds.txt", Application.persistentDataPath + "/Keybinds.txt");
    }

    public void menuButtonPressed()
    {
        if (changingSceneNow)
            return;
        // Closes only a pausing menu; in every other case the else branch runs and the menu is
        // opened, or stays open.
        if (menuOpen && isPausingGame)
        {
            Time.timeScale = 1;
            // An open settings panel is closed through CloseSettingsButtonPressed, so its settings
            // and keybinds are saved as well.
            if (settingsMenuOpen)
            {
                CloseSettingsButtonPressed();
            }
            player.audioSource.volume = 1.0f;
            menuOpen = false;
            menuCanvas.enabled = false;
            player.GamePaused = true;
            EventSystem.current.SetSelectedGameObject(null);

            if (PlayerPrefs.HasKey("Fullscreen"))
            {
                if (PlayerPrefs.GetInt("Fullscreen") == 1)
                {
                    Cursor.lockState = CursorLockMode.Locked;
                    Cursor.visible = false;
                }
            }
            else
            {
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
        }
        else
        {
            // Only a pausing menu stops time and mutes the player's audio source, but either kind
            // of menu is shown.
            if (isPausingGame)
            {
                Time.timeScale = 0;
                player.audioSource.volume = 0;
            }

            menuOpen = true;
            menuCanvas.enabled = true;
            // Reopening always starts on the main panel, even if the settings panel was left open.
            if (settingsMenuOpen)
            {
                mainBit.SetActive(true);
                settingsBit.SetActive(false);
                settingsMenuOpen = false;
                if (isUsingController)
                {
                    EventSystem.current.SetSelectedGameObject(firstButton);
                }
            }
            if (isUsingController)
            {
                EventSystem.current.SetSelectedGameObject(firstButton);
            }
            // The cursor is freed for any open menu, whatever the fullscreen setting.
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }

    /// <summary>
    /// Rewrites the normal delete button with the message for its current press count; calls made
    /// before Start are ignored.
    /// </summary>
    public void updateDeleteSaveText()
    {
        if (startHasRun)
        {
            deleteSaveButton.text = deleteSaveMessages[deleteSaveCounter].GetLocalizedString();
        }
    }

    public void updateHardDeleteSaveText()
    {
        if (startHasRun)
        {
            deleteSaveButtonHard.text = deleteSaveMessages[deleteSaveCounterHard].GetLocalizedString();
        }
    }

    public void DeleteSavePressed()
    {
        deleteSaveFunction("/Savedata", deleteSaveButton, false);
    }

    public void DeleteSavePressedHard()
    {
        deleteSaveFunction("/Savedatahard", deleteSaveButtonHard, true);
    }

    /// <summary>
    /// Each call advances the chosen counter: presses 1 to 3 show messages 1 to 3, and press 4
    /// wipes the save. Only the normal counter is reset at press 4, and a count above 4 matches no
    /// branch.
    /// </summary>
    private void deleteSaveFunction(string folder, TMP_Text text, bool isHard)
    {
        int counter;
        if (isHard)
        {
            deleteSaveCounterHard++;
            counter = deleteSaveCounterHard;
        }
        else
        {
            deleteSaveCounter++;
            counter = deleteSaveCounter;
        }

        if (counter == 1)
        {
            text.text = deleteSaveMessages[1].GetLocalizedString();
        }
        else if (counter == 2)
        {
            text.text = deleteSaveMessages[2].GetLocalizedString();
        }
        else if (counter == 3)
        {
            text.text = deleteSaveMessages[3].GetLocalizedString();
        }
        else if (counter == 4)
        {
            PlayerPrefs.SetInt("UsingCheckpoints", 0);
            PlayerPrefs.DeleteKey("OpenA2Door");
            PlayerPrefs.Save();
            deleteSaveCounter = 0;
            // Time.timeScale is global and outlives the scene load, so it is set to 1 to keep the
            // reloaded scene from starting frozen.
            Time.timeScale = 1;
            // The save folder and its sibling folder named with a "backup" suffix are deleted
            // recursively; errors such as a missing folder are swallowed so the reset carries on.
            try
            {
                Directory.Delete(Application.persistentDataPath + folder, true);
            }
            catch { }
            try
            {
                Directory.Delete(Application.persistentDataPath + folder + "backup", true);
            }
            catch { }


            // A non-async LoadScene finishes on a later frame, so the currency and upgrade resets
            // below still run in this call.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);

            // The keys are copied into a list first, so dictionary values can be set while
            // looping.
            foreach (Currencies c in globalStats.currencyLookup.Keys.ToList<Currencies>())
            {
               globalStats.currencyLookup[c] = 0;
            }

            foreach(globalUpgradeSet u in globalStats.globalUpgradeDict.Keys.ToList<globalUpgradeSet>())
            {
                globalStats.globalUpgradeDict[u] = 0;
            }
            if (SteamManager.Initialized) //Dont crash on other platforms
            {
                Steamworks.SteamUserStats.SetStat("Secrets", 0);
            }
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Flips the player's checkpoint setting, stores the preference and sets the label to the on or
    /// off string for the new value; with no player assigned, nothing changes.
    /// </summary>
    public void ToggleCheckpointsPressed()
    {
        if (player == null)
            return;
        // For keyboard and mouse, the clicked button is deselected so it does not stay
        // highlighted.
        if (!isUsingController)
            EventSystem.current.SetSelectedGameObject(null);
        var newVal = player.ToggleCheckpointUse();
        PlayerPrefs.SetInt("UsingCheckpoints", newVal?0:1);
        PlayerPrefs.Save();
        if (newVal == true)
        {
            CheckpointToggle.GetComponent<LocalizeStringEvent>().StringReference = checkpointOnString;
        }
        else
        {
            CheckpointToggle.GetComponent<LocalizeStringEvent>().StringReference = checkpointOffString;
        }
    }
}
