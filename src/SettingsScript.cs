/*
 * Restores saved display, audio, frame-rate, input-display, language and clone-fade settings from
 * PlayerPrefs in Awake, writing each into both its UI control and the engine setting. Start then
 * applies the language and hides its own panel. The public handlers do the reverse: they read a
 * control, store it under the same key and apply it. A key's stored format must therefore stay the
 * same on both sides.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

public class SettingsScript : MonoBehaviour
{

    [SerializeField]
    TMPro.TMP_Dropdown fullscreenDropdown;
    [SerializeField]
    TMPro.TMP_Dropdown languageDropdown;
    [SerializeField]
    Toggle VsyncMode;
    [SerializeField]
    Toggle inputVis;
    [SerializeField]
    GameObject inputVisObject;
    [SerializeField]
    TMPro.TMP_Dropdown FPS;
    [SerializeField]
    Slider cloneFadeArea;

    [Header("Sound")]
    [SerializeField]
    UnityEngine.UI.Slider effectsSlider;
    [SerializeField]
    UnityEngine.UI.Slider musicSlider;
    [SerializeField]
    AudioMixer effectsMixer;
    [SerializeField]
    AudioMixer musicMixer;

    private void Awake()
    {
        if (PlayerPrefs.HasKey("Fullscreen"))
        {
            if (PlayerPrefs.GetInt("Fullscreen") == 1)
            {
                Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
                fullscreenDropdown.value = 0;
            }
            else if (Screen.fullScreen)
            {
                // Windowed mode uses two thirds of the current resolution, so 1920×1080 becomes
                // 1280×720. Here it is applied only when the saved mode is windowed and the screen
                // is still fullscreen.
                Screen.SetResolution((int)(Screen.currentResolution.width / 1.5), (int)(Screen.currentResolution.height / 1.5), false);
                fullscreenDropdown.value = 1;
            }
        }
        if (PlayerPrefs.HasKey("SFXvolume"))
        {
            float effectsVol = PlayerPrefs.GetFloat("SFXvolume");
            // Both volumes are guarded by the SFX key alone, since updateLevels always stores them
            // together.
            float musicVol = PlayerPrefs.GetFloat("MusicVolume");
            effectsSlider.value = effectsVol;
            // Converts the linear slider value to decibels: 1 gives 0 dB and 0.5 gives about −6
            // dB.
            effectsMixer.SetFloat("Volume", Mathf.Log10(effectsVol) * 20);
            musicSlider.value = musicVol;
            musicMixer.SetFloat("Volume", Mathf.Log10(musicVol) * 20);
        }
        if (PlayerPrefs.HasKey("FPS"))
        {
            // The pref holds the dropdown index, and the frame rate is parsed from that option's
            // label, so labels must be plain integers.
            FPS.value = PlayerPrefs.GetInt("FPS");
            Application.targetFrameRate = int.Parse(FPS.options[FPS.value].text);
        }
        else
        {
            // Selects the option labelled 60, the rate applied below.
            FPS.value = FPS.options.FindIndex(option => option.text == "60");
            Application.targetFrameRate = 60;
        }
        if (PlayerPrefs.HasKey("Vsync"))
        {
            QualitySettings.vSyncCount = PlayerPrefs.GetInt("Vsync");
            VsyncMode.isOn = PlayerPrefs.GetInt("Vsync") == 1;
        }
        // This check runs even without a saved Vsync key, so the toggle's default state also
        // decides whether the FPS dropdown shows. Unity ignores targetFrameRate while vSyncCount
        // is above zero.
        if (VsyncMode.isOn)
        {
            FPS.gameObject.SetActive(false);
        }
        if (PlayerPrefs.HasKey("InputVis"))
        {
            inputVis.isOn = PlayerPrefs.GetInt("InputVis") == 1;
            if (inputVisObject != null)
            {
                inputVisObject.SetActive(inputVis.isOn);
            }
        }
        if (PlayerPrefs.HasKey("CloneFadeArea"))
        {
            float cloneFadeScalar = PlayerPrefs.GetFloat("CloneFadeArea");
            // The slider works in three times the stored scalar, so a stored 0.5 shows as 1.5;
            // updateCloneHideArea divides by 3 again.
            cloneFadeArea.value = cloneFadeScalar * 3;
            cloneShaderScript.cloneFadeScalar = cloneFadeScalar;
        }
    }

    void Start()
    {
        updateLanguage();
        gameObject.SetActive(false);
    }

    public void onFullscreenModeChanged()
    {
        switch (fullscreenDropdown.value)
        {
            case 0: // Fullscreen
                // The fullscreen case first applies the windowed size and then switches to
                // fullscreen at the current resolution.
                Screen.SetResolution((int)(Screen.currentResolution.width / 1.5), (int)(Screen.currentResolution.height / 1.5), false);
                Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
                PlayerPrefs.SetInt("Fullscreen", 1);
                break;

            case 1: // Windowed
                Screen.SetResolution((int)(Screen.currentResolution.width / 1.5), (int)(Screen.currentResolution.height / 1.5), false);
                PlayerPrefs.SetInt("Fullscreen", 0);
                break;

            default:
                break;
        }
        // Unlike the Vsync, FPS and input-display handlers, this one writes prefs to disk at once.
        PlayerPrefs.Save();
    }

    public void onVsyncChanged()
    {
        PlayerPrefs.SetInt("Vsync", VsyncMode.isOn ? 1 : 0);
        QualitySettings.vSyncCount = VsyncMode.isOn ? 1 : 0;
        if (VsyncMode.isOn)
        {
            FPS.gameObject.SetActive(false);
        }
        else
        {
            FPS.gameObject.SetActive(true);
        }
    }

    public void onFPSChanged()
    {
        PlayerPrefs.SetInt("FPS", FPS.value);
        Application.targetFrameRate = int.Parse(FPS.options[FPS.value].text);
    }

    public void onLanguageChanged()
    {
        int newLanguage = languageDropdown.value;
        PlayerPrefs.SetInt("Language", newLanguage);
        PlayerPrefs.Save();
        updateLanguage();
    }

    public void onInputVisChanged()
    {
        PlayerPrefs.SetInt("InputVis", inputVis.isOn ? 1 : 0);
        if (inputVisObject != null)
        {
            inputVisObject.SetActive(inputVis.isOn);
        }
    }

    void updateLanguage()
    {
        int languageId;
        if (PlayerPrefs.HasKey("Language"))
        {
            languageId = PlayerPrefs.GetInt("Language");
        }
        else
        {
            languageId = 0;
        }

        languageDropdown.value = languageId;

        // The stored id indexes AvailableLocales directly, so the dropdown's order must match that
        // list. With no saved key, the first locale is used.
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[languageId];
    }

    public void updateCloneHideArea()
    {
        float value = cloneFadeArea.value / 3;
        PlayerPrefs.SetFloat("CloneFadeArea", value);
        PlayerPrefs.Save();
        cloneShaderScript.cloneFadeScalar = value;
    }

    public void updateLevels()
    {
        effectsMixer.SetFloat("Volume", Mathf.Log10(effectsSlider.value) * 20);
        musicMixer.SetFloat("Volume", Mathf.Log10(musicSlider.value) * 20);
        PlayerPrefs.SetFloat("SFXvolume", effectsSlider.value);
        PlayerPrefs.SetFloat("MusicVolume", musicSlider.value);
        // Setting music to 0.01 or below unlocks the achievement when Steam is running, and
        // StoreStats sends it.
        if(musicSlider.value <= 0.01 && SteamManager.Initialized)
        {
            SteamUserStats.SetAchievement("ACH_MUSIC_OFF");
            SteamUserStats.StoreStats();
        }
    }
}
