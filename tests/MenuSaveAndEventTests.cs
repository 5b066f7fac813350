/*
 * Drives the game through the GameTest helpers to check saving and loading, the pause and main
 * menus, settings and key rebinding, music, the VMAN timed run, endings, achievements, the
 * demo-end panel and decorative helpers. Each test starts a game, steers the player with script
 * lines of the form "frames inputs", sets global state such as the currency table directly, then
 * asserts on scene objects found through Scenes.Named, on files under Data and on PlayerPrefs.
 * Tests that call Restart, NewRun or Program.Start check the values read back afterwards, so files
 * written earlier in the same test are what carry state across. The static helpers at the top wrap
 * the common lookups, waits and moves that the tests share.
 */
using System.IO;
using System.Linq;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Cur = globalStats.Currencies;
using GU = globalStats.globalUpgradeSet;

/// <summary>Saves, pause menu, settings, keybinds, music, VMAN, endings, Steam, demo end, visual helpers.</summary>
public class MenuSaveAndEventTests : GameTest
{
    /// <summary>
    /// Reads and writes the Cash entry of the static currency table, so an assignment here changes
    /// the live game value that saves and shops use.
    /// </summary>
    static double Cash { get => globalStats.currencyLookup[Cur.Cash]; set => globalStats.currencyLookup[Cur.Cash] = value; }
    /// <summary>
    /// Returns the displayed string of a named object's TMP_Text; the tests use it to read labels
    /// after a click.
    /// </summary>
    static string Text(string name) => Scenes.Named[name].GetComponent<TMP_Text>().text;
    static T On<T>(string name) => Scenes.Named[name].GetComponent<T>();
    /// <summary>
    /// The default folder is the normal-difficulty save; hard mode writes into its own folders,
    /// such as "Savedatahardbackup".
    /// </summary>
    string SaveFile(string folder = "Savedata") => Path.Combine(Data, folder, "playerdata.txt");
    /// <summary>Game time passing at 10 frames a second or the given frame time (cheap long waits).</summary>
    static void Wait(float seconds, float frame = 0.1f) => Engine.Run((int)(seconds / frame), frame);
    /// <summary>
    /// Moves the player without running a frame; the default y is the player's height 38 above
    /// Scenes.GroundY, the standing height the movement tests check.
    /// </summary>
    static void Put(float x, float y = Scenes.GroundY + 38) => Scenes.Player.transform.position = new Vector3(x, y);
    static MusicPlayer Music => MusicPlayer.Instance;
    /// <summary>
    /// Single throws unless exactly one child source holds a clip named "Music " plus the given
    /// name, so a missing or doubled track fails the test here.
    /// </summary>
    static AudioSource Source(string clip) => Music.GetComponentsInChildren<AudioSource>().Single(a => a.clip != null && a.clip.name == "Music " + clip);
    static void Back()
    {
        // changeScene on the pause menu starts the return to the main menu, which takes several
        // frames; the loop below allows at most 20 batches of 10 frames.
        Program.Click("PauseMenu", "changeScene");
        for (int i = 0; i < 20 && SceneManager.GetActiveScene().name != Scenes.MainMenu; i++) Run("10");
        Assert.Equal(Scenes.MainMenu, SceneManager.GetActiveScene().name);
    }
    /// <summary>Into the pit east of zone 1, landing in zone 2 at x = 10200.</summary>
    static void FallToZone2()
    {
        // 9900 is just west of the pit edge; 20 frames of walking right carry the player over it.
        Put(9900);
        Run("20 Move=1,0");
        // Compares against Scenes.Zone2GroundY + 100, so landing on anything in zone 1 does not
        // count.
        bool Landed() => Scenes.Player.onGround && Scenes.Player.transform.position.y < Scenes.Zone2GroundY + 100;
        // At most 30 batches of 5 frames (150 frames) for the fall before the assert below fails.
        for (int i = 0; i < 30 && !Landed(); i++) Run("5");
        Assert.True(Landed());
    }

    // ---- save, load, autosave, backups, hard mode, play timer ----

    [Fact]
    public void Autosave_after_30_seconds_is_loaded_by_a_new_start()
    {
        NewGame();
        FallToZone2();
        Cash = 1234;
        globalStats.Instance.UpdateVmanScore(2);
        // 100 frames of 0.25 s; with no save file yet, the autosave has not fired within 25 s of
        // game time.
        Wait(25, 0.25f);
        Assert.False(File.Exists(SaveFile()));
        // Six more seconds (31 in all) must produce the autosave.
        Wait(6, 0.25f);
        Assert.True(File.Exists(SaveFile()));
        // Zone 2's checkpoint (10200, -2900) is past the world shift's threshold: the world shifts it to the origin at once.
        Assert.StartsWith("[Overworld] pos=(0.0,-61.5) vel=(0.0,0.0) ground | Cash=1234 ", NewRun("20", "click MenuCanvas changeScene", "100")[^1] + " ");
        // Restart reloads the same save in this process, so the values below come from the file,
        // not from the session above.
        Restart();
        Assert.Equal(1234, Cash);
        // The VMAN score of 2 set above must come back as a multiplier of 25.
        Assert.Equal(25, globalStats.Instance.vmanMult);
        // The play timer is saved too; about 31 s had passed at the save, and the window allows
        // for boot frames.
        Assert.InRange(Object.FindAnyObjectByType<timer>().time, 30, 40);
    }

    /// <summary>
    /// The first save comes 40 frames into the walk right, inside course 1, and must write nothing;
    /// the second comes 130 frames later, after the course.
    /// </summary>
    [Fact]
    public void Manual_save_skips_a_running_course_and_a_damaged_file_loads_its_backup()
    {
        NewGame();
        Run("40 Move=1,0");
        Saveloader.Instance.manualSave();
        Assert.False(File.Exists(SaveFile()));
        Run("130 Move=1,0");
        Cash = 100;
        // Two saves in a row: 100, then 200. Damaging the main file afterwards shows that the
        // loader falls back to the backup, which still holds 100, the save before the latest.
        Saveloader.Instance.manualSave();
        Cash = 200;
        Saveloader.Instance.manualSave();
        File.WriteAllText(SaveFile(), "{ damaged");
        Restart();
        Assert.Equal(100, Cash);
    }

    [Fact]
    public void Hard_mode_saves_twice_into_its_own_folders_and_loads_only_in_hard_mode()
    {
        // HardButton starts a hard-mode game, which saves into folders separate from the normal
        // ones.
        NewGame("HardButton");
        Cash = 50;
        Saveloader.Instance.manualSave();
        Cash = 70;
        // The second save is what fills the hard-mode backup folder, and the normal folder must
        // stay untouched.
        Saveloader.Instance.manualSave();
        Assert.True(File.Exists(SaveFile("Savedatahardbackup")));
        Assert.False(File.Exists(SaveFile()));
        // changeSceneHard loads the hard save (70), while changeScene finds no normal save and
        // starts with Cash=0.
        Assert.EndsWith("| Cash=70", NewRun("20", "click MenuCanvas changeSceneHard", "100")[^1]);
        Assert.EndsWith("| Cash=0", NewRun("20", "click MenuCanvas changeScene", "100")[^1]);
    }

    // ---- pause menu ----

    [Fact]
    public void Pause_stops_time_toggles_checkpoints_and_goes_back_to_the_menu()
    {
        NewGame();
        // Pausing sets timeScale to 0, so the 20 frames of walking right below must leave x at 0.
        Run("1 Pause");
        Assert.True(Scenes.PauseMenu.menuOpen);
        Assert.Equal("Checkpoints: on", Text("CheckpointToggle"));
        Assert.Equal(0, Time.timeScale);
        Run("20 Move=1,0");
        Assert.Equal(0, Scenes.Player.transform.position.x, 1);
        // The toggle flips the player's checkpoint respawning and rewrites the label at once,
        // without a frame in between.
        Program.Click("PauseMenu", "ToggleCheckpointsPressed");
        Assert.False(Scenes.Player.isRespawningAtCheckpoints);
        Assert.Equal("Checkpoints: off", Text("CheckpointToggle"));
        Run("1 Pause");
        Assert.False(Scenes.PauseMenu.menuOpen);
        Run("20 Move=1,0");
        Assert.True(Scenes.Player.transform.position.x > 100);
        Run("1 Pause");
        // QuitGame only raises Application.quitRequested here; the process goes on, so Back can
        // still return to the menu, which saves.
        Program.Click("PauseMenu", "QuitGame");
        Assert.True(Application.quitRequested);
        Back();
        Assert.True(File.Exists(SaveFile()));
        // With a save present, the start button reads Continue; the checkpoint setting turned off
        // above must survive the Restart.
        Assert.Equal("Continue", Text("StartButtonText"));
        Restart();
        Assert.False(Scenes.Player.isRespawningAtCheckpoints);
    }

    /// <summary>
    /// The boot writes one status line and each script line writes one more, up to and including
    /// the Quit line, which ends the run: 1 + 5 = 6 lines. The final "10" is never run.
    /// </summary>
    [Fact]
    public void Quit_in_the_pause_menu_ends_the_program()
    {
        // The boot's status line and one for each line up to the Quit; the last line is not run.
        Assert.Equal(6, NewRun("20", "click NormalButton OnPressed", "100", "1 Pause", "click PauseMenu QuitGame", "10").Length);
    }

    [Fact]
    public void Delete_save_wipes_only_on_the_fourth_press_of_its_own_button()
    {
        // A game is played and saved (through Back) so that a normal save exists for the presses
        // below.
        NewGame();
        Run("1 Pause");
        Program.Click("PauseMenu", "ToggleCheckpointsPressed");
        Back();
        Assert.Equal("Delete save", Text("DeleteSaveHardButton"));
        // An empty hard-mode folder is created so that deleting it can be checked.
        Directory.CreateDirectory(Path.Combine(Data, "Savedatahard"));
        // Four presses of the hard button remove the hard folder; presses on one button do not
        // count toward the other, since the normal button below starts again at its first prompt.
        for (int i = 0; i < 4; i++) Program.Click("MenuCanvas", "DeleteSavePressedHard");
        Run("5");
        Assert.False(Directory.Exists(Path.Combine(Data, "Savedatahard")));
        // Three presses on the normal button give three confirmation texts in order while the save
        // stays on disk.
        string[] shown = Enumerable.Range(0, 3).Select(_ => { Program.Click("MenuCanvas", "DeleteSavePressed"); return Text("DeleteSaveButton"); }).ToArray();
        Assert.Equal(new[] { "Are you sure?", "Really sure? This cannot be undone", "Press once more to delete" }, shown);
        Assert.True(File.Exists(SaveFile()));
        // The fourth press deletes the Savedata folder, resets the UsingCheckpoints pref to 0, and
        // sets both labels back to their first wording.
        Program.Click("MenuCanvas", "DeleteSavePressed");
        Run("20");
        Assert.False(Directory.Exists(Path.Combine(Data, "Savedata")));
        Assert.Equal(0, PlayerPrefs.GetInt("UsingCheckpoints"));
        Assert.Equal("New game", Text("StartButtonText"));
        Assert.Equal("Delete save", Text("DeleteSaveButton"));
    }

    // ---- settings ----

    [Fact]
    public void Settings_apply_and_come_back_from_player_prefs()
    {
        NewGame();
        Run("1 Pause");
        Program.Click("PauseMenu", "settingsButtonPressed");
        Run("1");
        // Set writes the value straight into the control and then calls the named handler on
        // SettingsBit by hand, the way the UI's change event would.
        void Set(string control, System.Action<GameObject> change, string handler) { change(Scenes.Named[control]); Program.Click("SettingsBit", handler); }
        // Dropdown index 1 must leave the game windowed; the FPS index 2 must give 120 fps and the
        // language index 2 the "es" locale.
        Set("FullscreenDropdown", g => g.GetComponent<TMP_Dropdown>().value = 1, "onFullscreenModeChanged");
        Set("LanguageDropdown", g => g.GetComponent<TMP_Dropdown>().value = 2, "onLanguageChanged");
        Set("InputVisToggle", g => g.GetComponent<Toggle>().isOn = true, "onInputVisChanged");
        Set("CloneFadeSlider", g => g.GetComponent<Slider>().value = 1.5f, "updateCloneHideArea");
        // A music level of 0.001 counts as music off and must unlock ACH_MUSIC_OFF.
        Set("MusicSlider", g => g.GetComponent<Slider>().value = 0.001f, "updateLevels");
        // With vsync on, the FPS dropdown is hidden, as the assert below checks.
        Set("VsyncToggle", g => g.GetComponent<Toggle>().isOn = true, "onVsyncChanged");
        Set("FPSDropdown", g => g.GetComponent<TMP_Dropdown>().value = 2, "onFPSChanged");
        Assert.False(Screen.fullScreen);
        Assert.Equal(120, Application.targetFrameRate);
        Assert.Equal("es", LocalizationSettings.SelectedLocale.Identifier.Code);
        Assert.True(Scenes.Named["InputVisualiser"].activeSelf);
        Assert.False(Scenes.Named["FPSDropdown"].activeSelf);
        Assert.Contains("ACH_MUSIC_OFF", SteamStandIn.StoredAchievements);
        Run("1");
        var clone = Scenes.Course1.GetComponentsInChildren<SpriteRenderer>(true).First(r => r.name == "Clone(Clone)");
        // After a frame, the clone material's _CamSize must equal the camera's orthographic size /
        // 550 × 0.5.
        Assert.Equal(Camera.main.orthographicSize / 550 * 0.5f, clone.sharedMaterial.GetFloat("_CamSize"), 3);
        Program.Click("PauseMenu", "CloseSettingsButtonPressed");
        // Closing the settings writes the prefs file, which must hold an int entry FPS with value
        // 2.
        Assert.Contains("i\tFPS\t2", File.ReadAllLines(Path.Combine(Data, PlayerPrefs.FileName)));
        // The live values are reset by hand so that the checks after Restart can only pass if they
        // are read back from the prefs.
        Application.targetFrameRate = -1; cloneShaderScript.cloneFadeScalar = 1; QualitySettings.vSyncCount = 0;
        LocalizationSettings.SelectedLocale = LocalizationSettings.ProjectLocale;
        Restart();
        Assert.Equal(120, Application.targetFrameRate);
        // The clone fade slider's 1.5 must come back as a cloneFadeScalar of 0.5.
        Assert.Equal(0.5f, cloneShaderScript.cloneFadeScalar, 3);
        Assert.Equal(1, QualitySettings.vSyncCount);
        Assert.Equal("es", LocalizationSettings.SelectedLocale.Identifier.Code);
        Assert.True(Scenes.Named["InputVisualiser"].activeSelf);
        Assert.Equal(0.001f, On<Slider>("MusicSlider").value);
    }

    [Fact]
    public void A_setting_stored_without_an_explicit_save_is_kept_when_the_program_ends()
    {
        // SetIsOnWithoutNotify changes the toggle without its event, and the handler is then
        // called explicitly; the program ends with no settings close and no save.
        NewRun("20", "click MenuCanvas settingsButtonPressed", "1", "click InputVisToggle SetIsOnWithoutNotify true", "click SettingsBit onInputVisChanged");
        // The InputVis entry still has to reach the prefs file when the run ends.
        Assert.Contains("i\tInputVis\t1", File.ReadAllLines(Path.Combine(Data, PlayerPrefs.FileName)));
    }

    // ---- key rebinding and key prompts ----

    [Fact]
    public void Rebound_jump_key_is_saved_to_keybinds_and_shown_in_prompts()
    {
        NewGame();
        Run("1 Pause");
        Program.Click("PauseMenu", "settingsButtonPressed");
        Run("1");
        // Pressing the jump row's keyboard button opens the waiting popup; the next key press both
        // closes it and becomes the binding.
        Program.Click("KeybindJump", "setNewKeyboardBind");
        Assert.True(Scenes.Named["WaitingForInputPopup"].activeSelf);
        InputSystem.SetControl("<Keyboard>/l", 1);
        Assert.False(Scenes.Named["WaitingForInputPopup"].activeSelf);
        // Key labels are shown as full-width letters, so L appears as "Ｌ".
        Assert.Equal("Ｌ", Scenes.Named["KeybindJump"].transform.Find("Key").GetComponent<TMP_Text>().text);
        Program.Click("PauseMenu", "CloseSettingsButtonPressed");
        Run("1 Pause");
        // The new path must be in Keybinds.txt after the settings close and the game pauses.
        Assert.Contains("<Keyboard>/l", File.ReadAllText(Path.Combine(Data, "Keybinds.txt")));
        Restart();
        Assert.Equal("Ｌ", Scenes.Boxes["Double jump box"].transform.Find("Keyprompt").GetComponent<TMP_Text>().text);
        // After the Restart the scripted Jump input must no longer lift the player; only the
        // rebound L key does.
        Run("10 Jump");
        Assert.True(Scenes.Player.onGround);
        InputSystem.SetControl("<Keyboard>/l", 1);
        // Engine.Run advances frames without a script line, so the L key set just above stays
        // held.
        Engine.Run(10);
        Assert.True(Scenes.Player.transform.position.y > 100);
    }

    [Fact]
    public void Rebinding_follows_the_control_scheme_and_composite_part()
    {
        NewGame();
        // Moving the stick makes the gamepad scheme current, so a keyboard rebind request is then
        // ignored and opens no popup.
        Run("1 Move=0,1"); // the stick: the gamepad scheme
        // Opens the pause menu through its button instead of the Pause input.
        Program.Click("PauseMenu", "menuButtonPressed");
        Program.Click("PauseMenu", "settingsButtonPressed");
        Run("1");
        Program.Click("KeybindJump", "setNewKeyboardBind");
        Assert.False(Scenes.Named["WaitingForInputPopup"].activeSelf);
        Program.Click("KeybindDash", "setNewControllerBind");
        InputSystem.SetControl("<Gamepad>/buttonNorth", 1);
        // buttonNorth is labelled "↥" on the dash row's controller slot.
        Assert.Equal("↥", Scenes.Named["KeybindDash"].transform.Find("Button").GetComponent<TMP_Text>().text);
        Run("1 Jump"); // a key: the keyboard scheme
        // After the keyboard Jump press switches the scheme back, the third part of the move
        // composite takes Q.
        Program.Click("KeybindMove3", "setNewKeyboardBind");
        InputSystem.SetControl("<Keyboard>/q", 1);
        Assert.Equal("Ｑ", Scenes.Named["KeybindMove3"].transform.Find("Key").GetComponent<TMP_Text>().text);
    }

    // ---- music and sound effects ----

    [Fact]
    public void Area_music_crossfades_at_the_zone_2_trigger_and_effects_play()
    {
        NewGame();
        Assert.Equal(MusicPlayer.AUDIO_ID.Area1Track1, Music.currentTrackId);
        // The first area track starts at full level 0.5.
        Assert.Equal(0.5f, Source("Area1Track1").volume);
        Run("30");
        // Standing still plays no footsteps; walking left onto metal does.
        Assert.DoesNotContain(Audio.Instance.GetComponentsInChildren<AudioSource>(), a => a.name == "MetalFootstep");
        Run("40 Move=-1,0");
        Assert.Contains(Audio.Instance.GetComponentsInChildren<AudioSource>(), a => a.name == "MetalFootstep" && a.isPlaying);
        Run("2 Jump");
        Assert.Equal("Big jump", Scenes.Player.audioSource.clip.name);
        FallToZone2();
        Assert.Equal(MusicPlayer.AUDIO_ID.Area2Track1, Music.currentTrackId);
        // At the zone 2 trigger the crossfade must be complete: the new track at 0.5, the old one
        // at 0.
        Assert.Equal((0.5f, 0f), (Source("Area2Track1").volume, Source("Area1Track1").volume));
        // The game stores the current music choice in the ActiveMusic pref, which must read 3
        // here.
        Assert.Equal(3, PlayerPrefs.GetInt("ActiveMusic"));
        Assert.Contains(Audio.Instance.GetComponentsInChildren<AudioSource>(), a => a.name == "MetalLand" && a.isPlaying);
    }

    [Fact]
    public void Area_1_trigger_plays_its_track_only_while_area_1_is_normal()
    {
        NewGame();
        // Each Put to 1000 and back to 0 leaves the area 1 trigger and enters it again, so it
        // fires anew.
        Put(1000);
        Music.JumpToNewMusic(MusicPlayer.AUDIO_ID.Area2Track1);
        Run("5");
        globalStats.Instance.currentA1State = globalStats.area1states.Overgrown;
        Put(0);
        Run("5");
        // While area 1 is Overgrown, entering the trigger keeps the zone 2 track.
        Assert.Equal(MusicPlayer.AUDIO_ID.Area2Track1, Music.currentTrackId);
        Put(1000);
        Run("5");
        globalStats.Instance.currentA1State = globalStats.area1states.normal;
        Put(0);
        Run("60");
        Assert.Equal(MusicPlayer.AUDIO_ID.Area1Track1, Music.currentTrackId);
        // After 60 frames the area 1 track is current but only part-way through its fade-in, while
        // the other track is fading out.
        Assert.InRange(Source("Area1Track1").volume, 0.03f, 0.1f);
        Assert.InRange(Source("Area2Track1").volume, 0.4f, 0.47f);
        // JumpToNewMusic switches tracks and, within 30 frames, brings the new track to 0.5 and
        // the old to 0.
        Music.JumpToNewMusic(MusicPlayer.AUDIO_ID.Area2Track1);
        Run("30");
        Assert.Equal((0.5f, 0f), (Source("Area2Track1").volume, Source("Area1Track1").volume));
    }

    // ---- VMAN speedrun ----

    /// <summary>Climbs from the spawn over the wall to the alcove (wall jumps and an air jump), opens its door and
    /// buys the VMAN box with a 3 s time upgrade: a 4 s run.</summary>
    void StartVman(double vmanTime = 3, bool runCourse1 = false)
    {
        // With runCourse1, course 1 is run once and quick-reset first, so its clones already exist
        // when the VMAN run starts.
        NewGame();
        if (runCourse1) { Run("200 Move=1,0"); Run("1 QuickReset"); Run("30"); }
        // Gives enough green power and 25 cash to buy the VMAN box, and unlocks wall jumps with
        // one air jump for the climb.
        globalStats.currencyLookup[Cur.GreenPower] = 100;
        globalStats.globalUpgradeDict[GU.vmanTime] = vmanTime;
        Cash = 25;
        Scenes.Player.wallJumpUnlocked = Scenes.Player.doubleJumpUnlocked = true;
        Scenes.Player.maxAirJumps = 1;
        // Each script line is a frame count plus held inputs; together they walk west, climb the
        // wall with wall jumps and an air jump, open the alcove door and reach the VMAN box.
        foreach (string line in new[] { "80 Move=-1,0", "30", "1 Move=-1,0 Jump", "1 Move=-1,0", "10 Move=-1,0 Jump", "3 Move=-1,0",
            "1 Move=-1,0 Jump", "17 Move=-1,0", "1 Move=-1,0 Jump", "10 Move=-1,0", "1 Move=-1,0 Jump", "17 Move=-1,0",
            "1 Move=-1,0 Jump", "12 Move=-1,0", "10", "40 Move=-1,0", "40", "25 Move=-1,0", "5", "30 Jump", "90", "38 Move=-1,0", "5" })
            Run(line);
        // The jump buys the box; the loop then waits up to 200 frames for the run's countdown to
        // start.
        Run("20 Jump");
        for (int i = 0; i < 20 && VmanScript.vmanTimeLeft == 0; i++) Run("10");
    }

    [Fact]
    public void Vman_run_starts_with_its_time_counts_down_scores_courses_ends_and_pays_its_score()
    {
        StartVman();
        Assert.True(VmanScript.isCurrentlyVman);
        // With a vmanTime of 3, the run starts at 4 s and has counted down a little by now.
        Assert.InRange(VmanScript.vmanTimeLeft, 3.5, 4);
        Assert.Equal(MusicPlayer.AUDIO_ID.Vman, Music.currentTrackId);
        Run("30 Move=1,0");
        // During a run the cash label shows the time left with two decimals and an "s".
        Assert.Equal(VmanScript.vmanTimeLeft.ToString("0.00") + "s", Text("CashText"));
        Run("140 Move=1,0");
        // Crossing course 1 during the run scores one point.
        Assert.Equal(1, VmanScript.vmanScore);
        for (int i = 0; i < 20 && VmanScript.isCurrentlyVman; i++) Run("5");
        // The countdown may overshoot zero by one frame's time before the run ends.
        Assert.InRange(VmanScript.vmanTimeLeft, -0.1, 0);
        Assert.False(VmanScript.isCurrentlyVman);
        for (int i = 0; i < 20 && VmanScript.vmanScore != 0; i++) Run("10");
        // Once paid out, VmanScript's score falls to 0, and the global score of 1 must set the
        // multiplier to 5.
        Assert.Equal(1, globalStats.Instance.vmanScore);
        Assert.Equal(5, globalStats.Instance.vmanMult);
    }

    [Fact]
    public void Clones_of_the_loaded_courses_pay_a_finite_amount_at_the_run_end_and_keep_paying()
    {
        StartVman(runCourse1: true);
        // Crosses course 1 again during the run, then waits until the score has been paid out.
        Run("170 Move=1,0");
        for (int i = 0; i < 20 && VmanScript.vmanScore != 0; i++) Run("10");
        double paid = Cash;
        // The payout must be a finite positive amount; the message shows the value on failure.
        Assert.True(double.IsFinite(paid) && paid > 0, "Cash " + paid);
        Run("200");
        // The clones go on earning after the run, so cash keeps rising.
        Assert.True(Cash > paid, "Cash " + Cash);
    }

    [Fact]
    public void Pause_during_a_vman_run_exits_it_and_vman_does_not_save()
    {
        StartVman(30);
        // VMAN is started with a 30 s run, and the save file must be byte for byte the same after
        // a manual save during it.
        string saved = File.ReadAllText(SaveFile());
        Saveloader.Instance.manualSave();
        Assert.Equal(saved, File.ReadAllText(SaveFile()));
        // Pause during a run ends the run instead of opening the menu.
        Run("1 Pause");
        Assert.False(VmanScript.isCurrentlyVman);
        Assert.False(Scenes.PauseMenu.menuOpen);
    }

    // ---- endings and credits ----

    [Fact]
    public void Fake_and_end_credits_roll_and_set_their_achievements()
    {
        NewGame();
        FallToZone2();
        // One step west from the zone 2 landing starts the fake-ending sequence.
        Run("1 Move=-1,0");
        // Wait uses 0.1 s frames, so each achievement and credits step below is checked at fixed
        // game-time points: 10, 12, 14 and 18 s.
        Wait(10);
        Assert.Contains("ACH_ENDING_1", SteamStandIn.StoredAchievements);
        Wait(2);
        Assert.Contains("ACH_ENDING_2", SteamStandIn.StoredAchievements);
        Wait(2);
        Assert.True(Scenes.Named["Credits"].activeSelf);
        // The credits have scrolled up from their starting place.
        Assert.True(Scenes.Named["Credits"].transform.Find("CreditsScroll").localPosition.y > -600);
        Wait(4);
        Assert.False(Scenes.Named["Credits"].activeSelf);
        Assert.Equal(1, On<TMP_Text>("CreditsEnd").alpha);
        Assert.True(Scenes.Named["CreditsEnd"].activeInHierarchy);
        // Seeing the fake credits is stored in prefs.
        Assert.Equal(1, PlayerPrefs.GetInt("SeenFakeCreditsCutscene"));
    }

    [Fact]
    public void Vman_ending_cuts_the_music_and_holds_the_run_open()
    {
        StartVman(30);
        FallToZone2();
        Vector3 origin = FloatingOrigin.Instance.currentOrigin;
        // Positions placed in the scene move by the world shift's origin, so the target x = 7800
        // in zone 2 is offset by it.
        Put(7800 + origin.x, Scenes.Zone2GroundY + 38 + origin.y);
        Run("20 Move=-1,0");
        // The VMAN ending stops the music: no current track and the VMAN source silent.
        Assert.Equal(MusicPlayer.AUDIO_ID.none, Music.currentTrackId);
        Assert.True(Source("Vman").volume <= 0);
        // BlockEnding stays set, so the run is not closed by the ending.
        Assert.True(VmanScript.Instance.BlockEnding);
        Assert.True(Scenes.Named["FakeCredits"].transform.Find("VmanEnding1").gameObject.activeSelf);
    }

    // ---- Steam achievements and stats ----

    [Fact]
    public void Teleporters_box_sends_its_achievement_and_the_secret_zip_movers_box_counts_a_secret()
    {
        NewGame();
        // 180 cash pays for both boxes bought below.
        Cash = 180;
        // Each box is bought by walking to it, jumping into it and waiting 45 frames.
        Run("415 Move=1,0");
        Run("1 Jump"); Run("45");
        Assert.Contains("ACH_TELEPORTERS", SteamStandIn.StoredAchievements);
        Run("23 Move=-1,0");
        Run("1 Jump"); Run("45");
        Assert.Contains("ACH_SECRET_1", SteamStandIn.StoredAchievements);
        // The secret box adds to the Secrets stat and marks itself in prefs.
        Assert.Equal(1, SteamStandIn.StoredStats["Secrets"]);
        Assert.Equal(1, PlayerPrefs.GetInt("SECRET_ZIP_MOVERS_BOX"));
    }

    [Fact]
    public void Deaths_are_counted_by_the_steam_client_with_the_100th_death_achievement()
    {
        NewGame();
        // Starts at 0, so the secret count above does not carry into a new game.
        Assert.Equal(0, SteamStandIn.StoredStats["Secrets"]);
        // The Deaths stat starts at 98, so two deaths reach 100.
        SteamUserStats.SetStat("Deaths", 98);
        // Each loop puts the player at 6850 and walks right into the spikes, then waits for the
        // respawn.
        for (int i = 0; i < 2; i++) { Put(6850); Run("40 Move=1,0"); Run("40"); }
        Assert.Equal(100, SteamStandIn.StoredStats["Deaths"]);
        Assert.Contains("ACH_DIE", SteamStandIn.StoredAchievements);
        // Both the first-death and the hundredth-death achievements are set, the latter at exactly
        // 100.
        Assert.Contains("ACH_DIE_100", SteamStandIn.StoredAchievements);
    }

    // ---- demo end, unique code, demo-completed objects ----

    [Fact]
    public void End_demo_box_sets_the_flag_and_the_menu_code_comes_from_the_account()
    {
        NewGame();
        // The long walk east and the jump reach and buy the demo's end box.
        Run("804 Move=1,0");
        Run("10");
        Run("15 Jump");
        Assert.True(Scenes.Named["DemoEndPanel"].activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("snfDemoCompleted"));
        // The demo end must log no engine errors before the program is started again.
        Assert.Empty(Engine.Errors);
        // Restarting the program shows the demo-completed menu: code panel uncovered and the
        // B-side button shown.
        Program.Start(Data);
        Run("20");
        Transform menu = Scenes.Named["NormalButton"].transform.parent;
        GameObject panel = menu.Find("CodePanel").gameObject;
        Assert.True(panel.activeSelf);
        Assert.False(menu.Find("CodePanel/CodeCover").gameObject.activeSelf);
        Assert.True(menu.Find("BsideButton").gameObject.activeSelf);
        static void Checked(string code)
        {
            // Two groups of five digits separated by one space.
            Assert.Matches(@"^\d{5} \d{5}$", code);
            int[] d = code.Take(5).Select(c => c - '0').ToArray();
            // The product of one plus each first-group digit except the middle one, minus one,
            // must equal the number from index 7 on. Example: 12345 gives 2·3·5·6 − 1 = 179, read
            // from "0179"; Substring(7) skips the sixth digit, and the largest product,
            // 10·10·10·10 − 1 = 9999, fits in four digits.
            Assert.Equal((1 + d[0]) * (1 + d[1]) * (1 + d[3]) * (1 + d[4]) - 1, int.Parse(code.Substring(7)));
        }
        string code = Text("UniqueCode");
        Checked(code);
        // With ClientRunning off, turning the panel off and on makes it build a new code that
        // differs from the first and still passes the check.
        SteamStandIn.ClientRunning = false;
        panel.SetActive(false);
        panel.SetActive(true);
        Assert.NotEqual(code, Text("UniqueCode"));
        Checked(Text("UniqueCode"));
        // The wishlist button opens the store address, read back from Application.lastOpenedURL.
        Program.Click("WishlistButton", "openLink");
        Assert.Equal("https://example.invalid/store", Application.lastOpenedURL);
    }

    // ---- visual helpers ----

    [Fact]
    public void Visual_helpers_flicker_bob_animate_and_toggle_sprites()
    {
        NewGame();
        GameObject decor = Scenes.Zone1.transform.Find("Decor").gameObject;
        Transform bob = decor.transform.Find("BobbingSign");
        var lamp = decor.transform.Find("Lamp").GetComponent<UnityEngine.Rendering.Universal.Light2D>();
        var playerLight = Scenes.Player.personalLight;
        // Runs a few frames so that each helper has updated at least once.
        Run("7");
        // The lamp's radius rises with its intensity (one noise sample: 0.8·(1 + 3n) and 300·(1 + 0.15n)).
        Assert.Equal(300 * (1 + (lamp.intensity / 0.8f - 1) / 20), lamp.pointLightOuterRadius, 2);
        // The player's light must lie within its flicker range and differ from 1, which shows that
        // it was changed.
        Assert.True(playerLight.intensity >= 0.9f && playerLight.intensity <= 2.25f && playerLight.intensity != 1);
        // Setting flickerSpeed to 0 freezes the lamp; the frame in between lets that take effect
        // before the value is sampled.
        Scenes.Set(lamp.GetComponent<LightFlicker>(), "flickerSpeed", 0f);
        Run("1");
        float still = lamp.intensity;
        Run("5");
        Assert.Equal(still, lamp.intensity);   // no speed, no flicker
        // The sign moves around its base height of 300 by less than 0.25.
        Assert.True(bob.localPosition.y != 300 && Mathf.Abs(bob.localPosition.y - 300) < 0.25f);
        float fan = decor.transform.Find("Fan").GetComponent<Animator>().speed;
        // The fan gets a random speed in 0.8–1.2, while the flywheel is fixed at 0.5.
        Assert.True(fan >= 0.8f && fan <= 1.2f && fan != 1);
        Assert.Equal(0.5f, decor.transform.Find("Flywheel").GetComponent<Animator>().speed);
        var lookup = decor.GetComponentInChildren<playerSpriteLookup>();
        // The lookup maps each player sprite to its index in playerSprites.
        Assert.Equal(2, lookup.lookup[lookup.playerSprites[2]]);
        decor.GetComponentInChildren<LightLerper>().activateLight();
        Run("5");
        // Activating the lerper grows the player's light past its normal radius, but not to 7999
        // within 5 frames.
        Assert.InRange(playerLight.pointLightOuterRadius, Scenes.Player.lightRadius + 1, 7999);
        Put(2300);
        Run("10 Move=1,0");
        // Walking past the mirror, the reflection shows the same sprite object as the player.
        Assert.Same(Scenes.Player.transform.Find("Sprite").GetComponent<SpriteRenderer>().sprite,
            decor.transform.Find("Mirror/Reflection").GetComponent<SpriteRenderer>().sprite);
        SpriteRenderer foreground = decor.transform.Find("Foreground").GetComponent<SpriteRenderer>();
        Run("15 Move=1,0");
        // The foreground sprite is hidden while the player is behind it and shown again once they
        // have passed.
        Assert.False(foreground.enabled);
        Run("30 Move=1,0");
        Assert.True(foreground.enabled);
        // The far machine's animator is switched off.
        Assert.False(decor.transform.Find("CulledMachine").GetComponent<Animator>().enabled);
    }
}
