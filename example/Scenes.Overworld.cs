// The Overworld: zone 1 (spawn, two courses with their upgrade boxes, the global and movement boxes,
// hazards, spring, refresh orb, moving platform, door, tree, trip breaker, VMAN box, teleporter, the
// pit down) and zone 2 below it (atom collider, teleporter, zone 2 to 1 path, endings), with the
// singletons, camera rig, player, HUD and pause menu around them.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.Rendering.Universal;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using LU = localUpgrades.localUpgradeSet;
using GU = globalStats.globalUpgradeSet;
using MU = upgradeBox.movementUpgrades;
using Cur = globalStats.Currencies;

public static partial class Scenes
{
    /// <summary>
    /// Builds the Overworld in dependency order, since each step reads objects that earlier steps
    /// registered. Cam must exist before the player's "cam" field is set, the player before the HUD
    /// and pause menu, and the HUD's InputVisualiser before the pause menu's settings panel. Zone
    /// 1's courses must exist before zone 2's atom boxes and the trip breaker. Moving a step above
    /// what it reads leaves a field null or fails on a missing Named or Boxes key.
    /// </summary>
    public static void BuildOverworld()
    {
        Clear();
        Camera camera = MainCamera(600);
        EventSystemAndInput();
        // Kept in Transition because the pause menu's two scene-change animations and the Vman's
        // sceneChanger read it further down.
        Transition = SceneTransition("SceneTransition", "MainMenu");
        GameObject prefabs = Obj("Prefabs");           // prefab assets: inactive, never woken, only copied
        prefabs.SetActive(false);
        // Registered so BuildCourse can reach it through Named["Prefabs"] and put each course's
        // clone template under it.
        Named["Prefabs"] = prefabs;

        // ---- singletons ----
        Transform m = Obj("Managers").transform;
        Obj("GlobalStats", m).AddComponent<globalStats>();
        Obj("Utilities", m).AddComponent<Utilities>();
        // Gives one AudioRef per value of Audio.AUDIO_ID, each holding a single silent clip named
        // after its id. This way every id the game can ask for has an entry, and adding an enum
        // value adds an entry by itself.
        Add<Audio>(Obj("Audio", m), "audioLibrary",
            System.Enum.GetValues(typeof(Audio.AUDIO_ID)).Cast<Audio.AUDIO_ID>()
                .Select(id => Struct(typeof(Audio), "AudioRef", "id", id, "clips", new[] { Clip(id.ToString()) })).ToArray());
        GameObject music = Obj("MusicPlayer", m);
        // Uses the same pattern for the music enum, with clips named "Music " plus the id. The two
        // AudioSources are children of the player object, one passed as the current source and one
        // as the old source.
        Add<MusicPlayer>(music,
            "audioLibrary", System.Enum.GetValues(typeof(MusicPlayer.AUDIO_ID)).Cast<MusicPlayer.AUDIO_ID>()
                .Select(id => Struct(typeof(MusicPlayer), "AudioRef", "id", id, "clips", new[] { Clip("Music " + id) })).ToArray(),
            "currentAudioPlayer", Obj("MusicSourceA", music.transform).AddComponent<AudioSource>(),
            "oldAudioPlayer", Obj("MusicSourceB", music.transform).AddComponent<AudioSource>());
        // The floating-number template sits under the inactive Prefabs object, so it never wakes.
        // FloatingNumbers gets it as floatingTextPrefab with a base lifetime of 1.5.
        GameObject floatingText = Obj("FloatingText", prefabs.transform);
        floatingText.AddComponent<TextMeshPro>();
        Add<FloatingNumberScript>(Obj("FloatingNumbers", m), "floatingTextPrefab", floatingText, "baseTextLifetime", 1.5f);
        Obj("FloatingOrigin", m).AddComponent<FloatingOrigin>();
        // The swapper is kept because it goes to the player and to zone 1. Its orange and blue
        // lists can only be filled after BuildZone1 has created the coloured tilemaps.
        var swapper = Obj("BlockSwapper", m).AddComponent<colouredBlockSwapper>();
        Obj("ButtonToGlyphDict", m).AddComponent<ButtonToGlyphDict>();
        // Reads Named["PlayerInput"], so that entry must already be registered by the input setup
        // at the top of the build, or this lookup throws.
        Add<PlayerinputBugWorkaround>(Obj("PlayerinputBugWorkaround", m), "shittyFuckingBuggedThing", Named["PlayerInput"].GetComponent<UnityEngine.InputSystem.PlayerInput>());
        GameObject globalLight = Obj("GlobalLight", m);
        var gl = globalLight.AddComponent<Light2D>(); gl.lightType = Light2D.LightType.Global; gl.intensity = 1;
        // The same global light object is passed on to BuildPlayer for the player's "globalLight"
        // field and to BuildZone1 for the trip breaker.
        Named["GlobalLight"] = globalLight;

        // ---- camera rig ----
        Cam = camera.gameObject.AddComponent<cameraMover>();
        camera.gameObject.AddComponent<CamShake>();
        camera.gameObject.AddComponent<AspectRatioHandler>();
        // camSize 600 matches MainCamera(600) and the "CamSize Normal" trigger, which returns the
        // camera to this size after the pit's 900. The default offset keeps the view 150 units
        // above its target.
        Set(Cam, "camSize", 600f); Set(Cam, "defaultoffset", new Vector3(0, 150, 0));
        Set(Cam, "lerpSpeed", 5f); Set(Cam, "flatFollowSpeed", 150f);
        GameObject background = Obj("Background");
        // The parallax sprite is parented under Background, which zone 1's ZoneDisableLoadList
        // lists in its toLoad array. The far background below has no parent and so belongs to
        // neither zone.
        Add<ParallaxController>(Sprite("Parallax", background.transform), "cam", camera.gameObject, "parallaxEffect", new Vector2(0.5f, 0.3f));
        GameObject far = Sprite("FarBackground", null, 0, 0);
        far.transform.position = new Vector3(0, 0, 50);
        // backgroundScroller receives the camera's transform, where ParallaxController receives
        // its GameObject. Both factors are 0.9.
        Add<backgroundScroller>(far, "cam", camera.transform, "parallaxFactorX", 0.9f, "parallaxFactorY", 0.9f);

        // ---- player ----
        BuildPlayer(swapper, globalLight);
        // The camera's player field can only be set here, after BuildPlayer has assigned Player.
        Set(Cam, "player", Player.transform);

        // ---- HUD, pause menu (the player's pauseMenu) ----
        BuildHud(prefabs);
        // This must follow BuildHud, because the settings panel inside the pause menu reads
        // Named["InputVisualiser"]. The player's pauseMenu field is set right after it, once
        // PauseMenu exists.
        BuildPauseMenu();
        Set(Player, "pauseMenu", PauseMenu);

        // ---- zones ----
        Zone1 = Obj("Zone1");
        Zone2 = Obj("Zone2");
        // Zone 1 lists the Background object in toLoad, while zone 2 gets an empty array, not
        // null.
        Add<ZoneDisableLoadList>(Zone1, "toLoad", new[] { background });
        Add<ZoneDisableLoadList>(Zone2, "toLoad", new GameObject[0]);
        GameObject loading = UiText("LoadingText", Named["HUD"].transform, "Loading...");
        // ZoneLoader starts with zone 1 as activeZone. Its loadingText is the HUD's "Loading..."
        // object, which the pit's LoadingPopup also finds through Named["LoadingText"].
        Add<ZoneLoader>(Obj("ZoneLoader", m), "allZones", new[] { Zone1, Zone2 }, "loadingText", loading, "activeZone", 1);
        // The loads read the singletons above; the Vman wakes after them and pays clones from loaded courses.
        Add<Saveloader>(Obj("Saveloader", m), "player", Player);
        // The Vman scene changer is the transition object created at the top of the build.
        Add<VmanScript>(Obj("Vman", m), "sceneChanger", Transition.gameObject);
        BuildZone1(prefabs, swapper, globalLight);
        BuildZone2(prefabs);
        // Filled only now, because BuildZone1 registers OrangeBlocks and BlueBlocks in Named.
        Set(swapper, "orange", new[] { Named["OrangeBlocks"] });
        Set(swapper, "blue", new[] { Named["BlueBlocks"] });
        // Uses the MiniDisplay and FullDisplay entries registered by BuildHud. Program.Status
        // reads the currentCourse of this singleton for its course column.
        Add<CurrencyDisplayController>(Obj("CurrencyDisplayController", m),
            "miniDisplay", Named["MiniDisplay"].transform, "fullDisplay", Named["FullDisplay"].transform, "lerpRate", 4f);
        // Reads Boxes["RP atom box"], which BuildZone2 creates, and Courses, which BuildZone1
        // fills, so this must stay after both zone builds.
        Add<OvergrowthLoadScript>(Zone1, "overgrowthEnable", new[] { Named["Overgrowth"] }, "overgrowthDisable", new[] { Named["NormalDecor"] },
            "rpAtomBox", Boxes["RP atom box"], "courses", Courses, "boxesToEnable", new upgradeBox[0]);
    }

    /// <summary>The clone fade: cloneShaderScript on the player writes it, the clone prefabs' renderers draw with it.</summary>
    static Material CloneFade;

    // =====================================================================================
    static void BuildPlayer(colouredBlockSwapper swapper, GameObject globalLight)
    {
        // PlayerRoot holds the player together with objects that must not move with it, such as
        // the afterimages and the jump-indicator parent.
        GameObject root = Obj("PlayerRoot");
        // The player starts at (0, 50), the same point as respawnPoint below. With a collider half
        // height of 38, its bottom edge sits 12 units above the ground top at y 0.
        GameObject p = Obj("Player", root.transform, 0, 50, "Player");
        var body = p.AddComponent<Rigidbody2D>();
        // Built-in physics gravity is off and rotation is frozen. Movement is given its own
        // "gravity" value of 36 among the fields below.
        body.gravityScale = 0; body.constraints = RigidbodyConstraints2D.FreezeRotation;
        var col = p.AddComponent<BoxCollider2D>();
        // The 52 by 76 box spans ±26 by ±38 around the player. Movement gets the same size and
        // offset as its default collider values.
        col.size = new Vector2(52, 76); col.offset = new Vector2(0, 0);
        var audio = p.AddComponent<AudioSource>();
        var light = p.AddComponent<Light2D>();
        light.intensity = 1; light.pointLightOuterRadius = 600;
        GameObject sprite = Sprite("Sprite", p.transform);
        sprite.AddComponent<Animator>().AddLoopEvent("Animation", 1, "RelayFootstep", 0.3f);   // the run clip's footstep
        var stepUp = sprite.AddComponent<StepUpAnimationScript>();
        GameObject afterimages = Obj("Afterimages", root.transform);
        // The twenty afterimage sprites hang under the root, not the player, so moving the player
        // does not carry them along.
        for (int i = 0; i < 20; i++) Sprite("Afterimage " + i, afterimages.transform);

        // Player is assigned before the animation-event proxy and the big field list, because both
        // read it.
        Player = p.AddComponent<Movement>();
        Add<PlayerAnimationEventProxy>(sprite, "player", Player);
        AudioClip[] Clips(string n) => new[] { Clip(n) };
        // The dash collider of 52 by 64 at offset -6 keeps the bottom edge where it was (-6 - 32 =
        // -38, the same as 0 - 38) and lowers only the top, from 38 to 26. The land particles at y
        // -38 sit on that shared bottom edge. "cam" reads Cam, which BuildOverworld set before
        // calling this method.
        With(Player,
            "runSpeed", 50f, "jumpForce", 900f, "maxCoyoteFrames", 4f, "gravity", 36f, "maxDownwardsSpeed", 150f,
            "wallJumpMovementLockFrames", 10f, "wallJumpForce", 800f, "dashFrames", 10f, "defaultDashCooldown", 0.1f,
            "respawnPoint", new Vector2(0, 50), "DEBUG_startingCourse", Movement.placesToStart.NORMAL,
            "personalLight", light, "globalLight", globalLight, "framesToReachTopSpeed", 4f,
            "maxWallCoyoteFrames", 4f, "PostMaxDownwardsSpeedDrag", 0.1f,
            "maxWallJumps", 3, "wallJumpsLeft", 3, "maxWallSlideSpeed", 250, "wallSlideFriction", 30, "finalWallClingTime", 0.4f,
            "airJumpForce", 750f, "dashSpeed", 130f, "dashTimeStopTime", 0.03f,
            "dashBoostMin", 2f, "dashBoostMax", 8f, "dashBoostUpwards", 50f,
            "audioSource", audio, "bigJumpSFX", Clips("Big jump"), "smallJumpSFX", Clips("Small jump"), "dashSFX", Clips("Dash"),
            "airJumpSFX", Clips("Air jump"), "deathSFX", Clips("Death"), "MetalSlideSFX", Clip("Metal slide"), "GrassSlideSFX", Clip("Grass slide"),
            "normalCollider", col, "defaultColliderSize", new Vector2(52, 76), "defaultColliderOffset", new Vector2(0, 0),
            "dashColliderSize", new Vector2(52, 64), "dashColliderOffset", new Vector2(0, -6),
            "dashJumpMagnitude", 30f, "hyperJumpMagnitude", 60f, "hyperJumpHeightMod", 0.6f,
            "momentumDecay", 5f, "MovingOppositeMomentumDecay", 40f, "flatMomentumDecay", 5f,
            "wallBounceMagnitude", new Vector2(40, 60), "wallBounceMovementLock", 1f, "dashBounceMagnitude", 50f,
            "afterimageMomentumMagnitudeRequired", 200f, "afterimageFrequency", 40f, "afterimageLifetime", 0.3f,
            "afterimageColors", new[] { new Color(1, 1, 1, 0.6f), new Color(1, 1, 1, 0) },
            "jumpApexSpeedBonus", 3f, "jumpApexAntiGrav", 12f, "fastFallMod", 1.3f,
            "blockSwapper", swapper, "isBlueActiveOnRespawn", true, "longfallMult", 1f,
            "groundRaycastLayer", (LayerMask)LayerMask.GetMask("Ground"), "blockingGroundRaycastLayer", (LayerMask)0,
            "lightRadius", 600f,
            "sweatParticles", Particles("SweatParticles", p.transform, 0, 30),
            "metalLandParticles", Particles("MetalLandParticles", p.transform, 0, -38),
            "grassLandParticles", Particles("GrassLandParticles", p.transform, 0, -38),
            "metalWallParticles", Particles("MetalWallParticles", p.transform, 18, 0),
            "grassWallParticles", Particles("GrassWallParticles", p.transform, 18, 0),
            "maxPlatformMomentumInherited", 2000f, "squishDistance", -8f, "SquishGraceFrames", 3,
            "stepUpAnim", stepUp, "cam", Cam);
        // Adds the playerLightFlickerVariant component to the player with no fields set.
        p.AddComponent<playerLightFlickerVariant>();
        // CloneFade is assigned inside this array. Every BuildCourse call gives its clone template
        // this same material, so the player must be built before any course or those templates get
        // a null material.
        Add<cloneShaderScript>(p, "cloneShaders", new[] { CloneFade = Mat("Clone") });

        // The dash and jump charges shown around the player.
        GameObject ind = Obj("AbilityIndicators", p.transform, 0, 60);
        // Each call makes count pips under the indicator object, named n plus an index, each with
        // a child "Pip" sprite carrying an Animator. Four are made for dashes and three for jumps.
        Transform[] Pips(string n, int count) => Enumerable.Range(0, count).Select(i =>
        {
            GameObject pip = Obj(n + " " + i, ind.transform);
            Sprite("Pip", pip.transform).AddComponent<Animator>();
            return pip.transform;
        }).ToArray();
        // The jump indicators' parent hangs under PlayerRoot, outside the player, while their
        // target hangs under the player 50 units down. They are given a lerp rate and a turn rate,
        // both 0.3.
        Add<PlayerAbilityIndicatorController>(ind, "dashIndicators", Pips("Dash", 4), "jumpIndicators", Pips("Jump", 3),
            "jumpIndicatorParent", Obj("JumpIndicatorParent", root.transform).transform,
            "jumpIndicatorTargetPos", Obj("JumpIndicatorTarget", p.transform, 0, -50).transform,
            "jumpIndicatorLerpRate", 0.3f, "jumpIndicatorTurnRate", 0.3f, "player", Player);
    }

    // =====================================================================================
    static void BuildHud(GameObject prefabs)
    {
        // The HUD canvas is registered so later builders can parent to it: the loading text, the
        // demo end panel and the credits.
        GameObject hud = Obj("HUD");
        hud.AddComponent<Canvas>();
        Named["HUD"] = hud;
        // Currency panels slide between InPos and OutPos markers beside them.
        GameObject panels = Obj("CurrencyPanels", hud.transform);
        // Each marker is a plain object. InPos is at the panel origin and OutPos is 400 units up.
        Obj("InPos", panels.transform, 0, 0); Obj("OutPos", panels.transform, 0, 400);
        // Both displays start at y 400, the OutPos marker, so they begin slid out.
        GameObject mini = Obj("MiniDisplay", panels.transform, 0, 400);
        GameObject full = Obj("FullDisplay", panels.transform, 0, 400);
        Named["MiniDisplay"] = mini; Named["FullDisplay"] = full;
        GameObject cash = UiText("CashText", mini.transform, "");
        // The cash readout writes to the TMP_Text that UiText created on the same object, with a
        // lerp rate of 6.
        Add<CashDisplay>(cash, "display", cash.GetComponent<TMP_Text>(), "lerpRate", 6f);
        GameObject timerText = UiText("TimerText", hud.transform, "");
        Add<timer>(timerText, "display", timerText.GetComponent<TMP_Text>());
        // Input visualiser (hidden unless turned on in the settings).
        GameObject vis = Obj("InputVisualiser", hud.transform);
        // Three button colours are passed: white, a 30 percent white, and yellow.
        Add<InputVisualiser>(vis, "player", Player, "moveVisDial", Obj("MoveDial", vis.transform).transform,
            "jumpVis", Obj("JumpVis", vis.transform).AddComponent<Image>(), "dashVis", Obj("DashVis", vis.transform).AddComponent<Image>(),
            "visButtonColours", new[] { Color.white, new Color(1, 1, 1, 0.3f), Color.yellow });
        Named["InputVisualiser"] = vis;
        // TimerText and CashText are registered by name for lookups later in the build.
        Named["TimerText"] = timerText; Named["CashText"] = cash;
    }

    // =====================================================================================
    static void BuildPauseMenu()
    {
        GameObject menu = Obj("PauseMenu");
        var canvas = menu.AddComponent<Canvas>();
        GameObject mainBit = Obj("MainBit", menu.transform);
        // Each of the four buttons is a UiText whose text is its own name. The pause menu's
        // firstButton below reads Named["ResumeButton"].
        foreach (string b in new[] { "ResumeButton", "SettingsButton", "BackToMenuButton", "QuitButton" }) UiText(b, mainBit.transform, b).AddComponent<Button>();
        GameObject checkpoints = UiText("CheckpointToggle", mainBit.transform, "Checkpoints: on");
        // The localized key is the same CHECKPOINTS_ON that is passed as checkpointOnString, so
        // the label starts in its "on" state.
        checkpoints.AddComponent<LocalizeStringEvent>().StringReference = L("CHECKPOINTS_ON", "Checkpoints: on");
        checkpoints.AddComponent<Button>();
        GameObject deleteSave = UiText("DeleteSaveButton", mainBit.transform, "");
        GameObject settingsBit = Obj("SettingsBit", menu.transform);
        // firstButtonSettings below reads Named["FullscreenDropdown"], which must exist once
        // SettingsPanel returns.
        SettingsPanel(settingsBit, Named["InputVisualiser"]);
        // The normal and hard scene-change animations are the same Transition.anim. The
        // delete-save button's text starts empty, and deleteSaveMessages supplies its texts.
        PauseMenu = Add<pauseMenuScript>(menu,
            "deleteSaveButton", deleteSave.GetComponent<TMP_Text>(), "deleteSaveMessages", DeleteSaveMessages(),
            "isPausingGame", true, "player", Player,
            "firstButton", Named["ResumeButton"], "firstButtonSettings", Named["FullscreenDropdown"],
            "sceneChangeAnim", Transition.anim, "sceneChangeHardAnim", Transition.anim,
            "CheckpointToggle", checkpoints.GetComponent<TMP_Text>(),
            "checkpointOnString", L("CHECKPOINTS_ON", "Checkpoints: on"),
            "checkpointOffString", L("CHECKPOINTS_OFF", "Checkpoints: off"),
            "menuCanvas", canvas, "mainBit", mainBit, "settingsBit", settingsBit);
    }

    // =====================================================================================
    // Zone 1: everything on the ground line y = 0, from the left wall at x = -1600 to the pit at 10000..10400.
    // =====================================================================================
    static void BuildZone1(GameObject prefabs, colouredBlockSwapper swapper, GameObject globalLight)
    {
        Transform z = Zone1.transform;
        // Blocks are placed by centre and size. A centre of 4200 with width 11600 spans x -1600 to
        // 10000, and a centre y of -200 with height 400 puts the top at 0.
        Block("Ground", z, 4200, -200, 11600, 400);           // x -1600 .. 10000, top y = 0
        // Spans x -1700 to -1600 and y 0 to 1400, the height the door below matches.
        Block("LeftWall", z, -1650, 700, 100, 1400);
        // Spans x -1150 to -850 and y 480 to 520.
        Block("MossLedge", z, -1000, 500, 300, 40, "Moss");  // moss ground: does not refill charges
        Block("ClimbWall", z, -700, 240, 60, 480);            // a wall to slide on and climb by wall jumps and an air jump (x -730 .. -670)
        // Spans x 10400 to 10500 and y -400 to 40. Its top is 40 above the east ground's top at 0,
        // and its west face ends the pit that starts where Ground ends at 10000.
        Block("RightWall", z, 10450, -180, 100, 440);         // the pit's east side, a step up from the east ground: the zone 2 to 1 path jumps the pit from it
        Block("EastGround", z, 15750, -200, 10500, 400);      // x 10500 .. 21000: where far start presets land
        Named["Overgrowth"] = Sprite("Overgrowth", z, 0, 200);
        Named["NormalDecor"] = Sprite("NormalDecor", z, 0, 200);
        // Only the normal decor shows at first. OvergrowthLoadScript gets both objects, as its
        // enable and disable lists.
        Named["Overgrowth"].SetActive(false);

        // Coloured blocks: one set solid at a time.
        Named["OrangeBlocks"] = Tiles("OrangeBlocks", z, -1200, 250, 120, 40);
        Named["BlueBlocks"] = Tiles("BlueBlocks", z, -1200, 350, 120, 40);

        // Music, the two courses and the tutorial.
        Add<MusicController>(TriggerObj("MusicZone Area1", z, 0, 300, 800, 800), "CourseTrack", MusicPlayer.AUDIO_ID.Area1Track1,
            "IsArea1", true, "transitionDurationMult", 0.05f, "isLooping", true);

        // Each tuple is (upgrade, cost, scale, cap). Both courses get one box per tuple, with cost
        // as the box's upgradeCost and baseUpgradeCost, scale as upgradeScaleFactor and cap as
        // Cap.
        var locals = new[]
        {
            (LU.cloneCount, 5.0, 1.5, 10), (LU.cashPerLoop, 8.0, 1.6, 20), (LU.fastCloneChance, 40.0, 1.8, 10),
            (LU.bigCloneChance, 40.0, 1.8, 10), (LU.cloneMult, 80.0, 2.0, 10),
        };
        // With start 300 and length 1000, the finish root is at x 1300 and the start gate at 300.
        // Its upgrade row runs from x 1500 to 2580. It starts with 1 clone and has no prestige
        // box.
        Course1 = BuildCourse("Course1", z, 300, 1, 1000, locals, MU.wallJump, null, 1);
        // Course 2's finish is at 4900 and its boxes start at 5100. It starts with 0 clones, and
        // its prestige box lists course 1 as the course it resets.
        Course2 = BuildCourse("Course2", z, 3900, 2, 1000, locals, MU.dash, new[] { Course1 }, 0);
        Courses = new[] { Course1, Course2 };
        var tut = Obj("TutorialText", z, 150, 250);
        // The tutorial trigger at x 250 sits just before course 1's start gate at 300.
        Add<TutorialTextTrigger>(TriggerObj("TutorialTrigger", z, 250, 100, 40, 200), "obj", tut,
            "texts", new[] { Text("Line1", tut.transform, 0, 0, "Run right: ->"), Text("Line2", tut.transform, 0, -40, "Jump: Space") }, "c1", Course1);
        // The second course's prestige box shows up when its enabler is crossed.
        Add<prestigeEnabler>(TriggerObj("PrestigeEnabler", z, 5000, 100, 40, 200), "box", Boxes["C2 prestige"]);

        // Standalone global and movement boxes between the courses (the zip movers box is a secret one).
        Box("Double jump box", z, 2900, 150, LU.Movement, 40, 1, 1, move: MU.doubleJump, prompt: "Jump");
        Box("Refresh orbs box", z, 3080, 150, LU.GLOBAL, 60, 1, 1, global: GU.unlockJiggleDrops);
        // SetRef returns the box, so extra fields can be chained onto Box's result.
        Box("Zip movers box", z, 3260, 150, LU.GLOBAL, 80, 1, 1, global: GU.zipMoversUnlocked).SetRef("isSecret", true, "achievement", "SECRET_ZIP_MOVERS_BOX");
        // tpBox is kept so its ObjectReference can point at Teleporter1 once that exists.
        var tpBox = Box("Teleporters box", z, 3440, 150, LU.GLOBAL, 100, 1, 1, global: GU.unlockTeleporters);
        Box("Global watts box", z, 3620, 150, LU.GLOBAL, 30, 1.5, 25, global: GU.cashPerLoop);
        // West of the spawn: green clones (they pay green power) and the completion boost.
        Box("Green clones box", z, -200, 150, LU.GLOBAL, 50, 1.5, 10, global: GU.greenCloneClance, effectMult: 10);
        Box("Completion boost box", z, -380, 150, LU.GLOBAL, 150, 1, 1, global: GU.compBoostUnlocked);

        // The alcove behind the door at the left wall, with the VMAN box; the door opens from its box. It is as high as the
        // left wall, so nothing gets over it from the moss ledge; open, it leaves a 300 high way in.
        Door = Mover("Door", z, new[] { new Vector2(-1300, 700), new Vector2(-1300, 1000) }, 40, 1400, 1f, false, false);
        // doorToOpen hands this box the mover created just above.
        Box("Door box", z, -1150, 150, LU.GLOBAL, 25, 1, 1, global: GU.area2DoorOpen).SetRef("doorToOpen", Door);
        Box("Block swap box", z, -1000, 150, LU.Movement, 60, 1, 1, move: MU.unlockBlockSwap, prompt: "Dash");
        // The only box priced in green power here, besides the VMAN time box and the omni dash
        // box, is this one, with cap 1000. Its duration text and format string are added by the
        // SetRef on the next line.
        var vman = Box("VMAN box", z, -1450, 150, LU.GLOBAL, 100, 1, 1000, global: GU.startVmanSpeedrun, currency: Cur.GreenPower, effectMult: 1);
        vman.SetRef("statuePrestigeText", Text("VmanDuration", vman.transform, 0, 80).gameObject, "durationString", L("VMAN_DURATION", "Duration: {0}s"));
        // Stacked 250 above the VMAN box at the same x, also paid in green power.
        Box("VMAN time box", z, -1450, 400, LU.GLOBAL, 50, 2, 10, global: GU.vmanTime, currency: Cur.GreenPower, effectMult: 1);
        GameObject vmanStats = Sprite("VmanStats", z, -1450, 600);
        Add<VmanStatsDisplayer>(vmanStats,
            "durationText", Text("Duration", vmanStats.transform, 0, 0), "scoreText", Text("Score", vmanStats.transform, 0, -30),
            "multText", Text("MultLabel", vmanStats.transform, 0, -60), "multDisplay", Text("Mult", vmanStats.transform, 100, -60),
            "durationString", L("VMAN_STATS_DURATION", "Run length: {0}s"), "scoreString", L("VMAN_STATS_SCORE", "Best: {0} courses"),
            "multString", L("VMAN_STATS_MULT", "NP and RP cap boost:"));
        // The camera zone covers the alcove (x -1600 to -1300) with targetPlayer false and an
        // offset of 100 up.
        Add<camZoneScript>(TriggerObj("CamZone VMAN", z, -1450, 300, 300, 600), "targetPlayer", false, "offset", new Vector3(0, 100, 0));

        // Hazards and movers past the second course.
        float h = 6800;
        // Hazards are laid out from h = 6800. The checkpoint spans y -50 to 150 there.
        Named["Checkpoint"] = TriggerObj("Checkpoint", z, h, 50, 60, 200);
        Named["Checkpoint"].AddComponent<checkpointScript>();
        // The spikes at x 6950 are 80 by 20, centred at y 10, so they lie on the ground from 0 to
        // 20.
        Named["Spikes"] = TriggerObj("Spikes", z, h + 150, 10, 80, 20);
        Add<spikeScript>(Named["Spikes"], "graceFrames", 1, "killPlayerOnDash", true);
        GameObject spring = TriggerObj("Spring", z, h + 350, 15, 60, 30);
        // The spring at x 7150 spans y 0 to 30 and animates through the Animator added on the same
        // object.
        Add<SpringScript>(spring, "strength", 60f, "upForce", 110f, "movementLock", 0.3f, "anim", spring.AddComponent<Animator>());
        Named["Spring"] = spring;
        // The orb floats at (7300, 300). Its own renderer gets a 60-unit sprite, separate from the
        // full and ghost child sprites.
        GameObject orb = TriggerObj("RefreshOrb", z, h + 500, 300, 60, 60);
        orb.AddComponent<SpriteRenderer>().sprite = Spr(60);
        GameObject full = Sprite("Orb", orb.transform), ghost = Sprite("OrbGhost", orb.transform);
        // There is one full sprite, one dotted ghost and one animator. The orb refreshes both dash
        // and jump, and gets a cooldown of 2 seconds.
        Add<JiggleDropScript>(orb, "refreshDash", true, "refreshJump", true, "timeStopDuration", 0.05f, "cooldownOnUse", 2f,
            "srs", new[] { full.GetComponent<SpriteRenderer>() }, "dottedSrs", new[] { ghost.GetComponent<SpriteRenderer>() },
            "firstRegrowSprite", new[] { Spr() }, "anims", new[] { full.AddComponent<Animator>() },
            "ActivationSequence", 0, "visibleAtSequence0", true);
        Named["RefreshOrb"] = orb;
        // auto is true, so both points auto-start the next phase and the first also advances on
        // enter. The platform goes back and forth between x 7500 and 7900 at y 250, 2 seconds per
        // leg.
        MovingPlatform = Mover("MovingPlatform", z, new[] { new Vector2(h + 700, 250), new Vector2(h + 1100, 250) }, 200, 30, 2f, true, false);
        // With zip set, the first point only advances on enter and the second auto-starts. That
        // gives a 0.6 second rise from y 400 to 800 at x 8100, with the end boom played at each
        // point.
        Mover("ZipMover", z, new[] { new Vector2(h + 1300, 400), new Vector2(h + 1300, 800) }, 150, 30, 0.6f, false, true);
        // The long-fall trigger fills the pit width (x 10000 to 10400) from y -2900 to -100, with
        // a fall multiplier of 1.5.
        Add<longFallColliderController>(TriggerObj("LongFallZone", z, 10200, -1500, 400, 2800), "NewCutsceneMode", Movement.cutsceneModes.longfall, "longFallMult", 1.5f);
        Add<zoneChanger>(TriggerObj("ZoneChanger to 2", z, 10200, -2700, 400, 500), "zoneToLoad", 2);   // down over zone 2's landing checkpoint
        // The popup spans y -2350 to -2250, above the zone changer's top at -2450, so a falling
        // player crosses it first.
        Add<LoadingPopupScript>(TriggerObj("LoadingPopup", z, 10200, -2300, 400, 100), "LoadingText", Named["LoadingText"]);
        // Over the pit the camera widens to 900. The narrow trigger at 9600 sets it back to 600 on
        // the way out.
        Add<camSizeTrigger>(TriggerObj("CamSize Pit", z, 10200, 100, 400, 200), "size", 900f);
        Add<camSizeTrigger>(TriggerObj("CamSize Normal", z, 9600, 100, 40, 200), "size", 600f);

        // Tree, trip breaker, teleporter, VMAN and the visual helpers.
        BuildTree(z, 8400);
        BuildBreaker(z, globalLight);
        // Teleporter 1 is zone 1, ID 1, at x 9000 on the ground. Its downTeleporter is only set in
        // BuildZone2, once teleporter 2 exists.
        Teleporter1 = TeleporterAt("Teleporter1", z, 9000, 0, 1);
        Teleporter1.gameObject.AddComponent<checkpointScript>();   // a teleport's arrival is a checkpoint of the zone it lands in
        // The teleporters box gets teleporter 1 as its object, along with an achievement to
        // trigger.
        tpBox.SetRef("ObjectReference", Teleporter1.gameObject, "triggerAchievement", true, "achievement", "ACH_TELEPORTERS");
        // The zone 2 to 1 path (its zone 1 end, east of the pit): shown closed until omni dash is bought, then the
        // trunks grow it open. It walls no one in: the way west is the jump over the pit from the RightWall step.
        // The omni dash box resets the area 1 courses, so it stands in zone 1 with them.
        GameObject path = Obj("Zone2to1Path", z, 11000, 0);
        TriggerObj("Checkpoint East", z, 11185, 50, 230, 200).AddComponent<checkpointScript>();   // where the path from zone 2 comes up, over the lift's top
        GameObject closed = Sprite("PathClosed", path.transform, 0, 300);
        GameObject open = Obj("PathOpen", path.transform);
        // The blocker tiles stand at world (11000, 600). Zone2to1TransitionController gets their
        // Tilemap as the one whose renderer it holds.
        GameObject blocker = Tiles("PathBlockerTiles", path.transform, 0, 600, 100, 40);
        Add<Zone2to1TransitionController>(path, "trunks", new[] { Sprite("Trunk0", path.transform, 0, 200), Sprite("Trunk1", path.transform, 0, 400) },
            "closedObject", closed, "openObject", open, "ps", Particles("GrowPS", path.transform), "DisableTilemapRenderer", blocker.GetComponent<Tilemap>());
        // The transition2to1script component is added to the path root with no fields set.
        path.AddComponent<transition2to1script>();
        // The most expensive box in zone 1 is this one: 1000 green power, cap 1000. Its SetRef
        // below sets ObjectReference to the path, which replaces the key-prompt object that Box
        // stored there for its "Dash" prompt.
        var omni = Box("Omni dash box", z, 9800, 150, LU.Movement, 1000, 1, 1000, move: MU.OmniDash, currency: Cur.GreenPower, prompt: "Dash");
        // upgradeAddFactor 5.0 overrides the 0.0 that Box sets for every box.
        omni.SetRef("ObjectReference", path, "statuePrestigeText", Text("OmniState", omni.transform, 0, 80).gameObject,
            "onString", L("OMNI_ON", "Omni dash: on"), "offString", L("OMNI_OFF", "Omni dash: off"), "upgradeAddFactor", 5.0);
        // Costs 0, at x 9950, just west of the pit's edge at 10000.
        Box("Free VMAN omni dash", z, 9950, 150, LU.Movement, 0, 1, 1, move: MU.freeVmanOmnidash);
        // The demo's end: its box (between course 2's boxes and the checkpoint) opens the demo end panel.
        GameObject demoEnd = Obj("DemoEndPanel", Named["HUD"].transform);
        // The button's object is renamed "Button" after UiText has created it under its first
        // name.
        UiText("DemoEndButton", demoEnd.transform, "Wishlist").name = "Button";
        demoEnd.SetActive(false);
        Named["DemoEndPanel"] = demoEnd;
        // At x 6690 it stands past course 2's last boxes (prestige at 6360, breaker at 6540) and
        // before the checkpoint at 6800.
        Box("End demo box", z, 6690, 150, LU.Movement, 0, 1, 1, move: MU.endDemo).SetRef("ObjectReference", demoEnd);
        // The state trigger at x -1550 stands just inside the left wall and sets area 1 to its
        // normal state.
        Add<a1Statesetter>(TriggerObj("A1StateNormal", z, -1550, 100, 40, 200), "state", globalStats.area1states.normal);
        BuildDecor(z);
        // The ability sign at (2400, 500) writes the player's dash, air jump and wall jump counts
        // through the three format strings.
        var tracker = Sprite("AbilitySign", z, 2400, 500);
        Add<InworldAbilityTracker>(tracker, "dash", Text("Dash", tracker.transform, 0, 0), "doubleJump", Text("DoubleJump", tracker.transform, 0, -30),
            "wallJump", Text("WallJump", tracker.transform, 0, -60), "player", Player,
            "dashString", L("ABILITY_DASH", "Dashes: {0}/{1}"), "doubleJumpString", L("ABILITY_DOUBLE_JUMP", "Air jumps: {0}/{1}"),
            "wallJumpString", L("ABILITY_WALL_JUMP", "Wall jumps: {0}/{1}"));
    }

    // =====================================================================================
    // Zone 2: the lower section under the pit, floor top at y = -3000 from x 7500 to 21000.
    // =====================================================================================
    static void BuildZone2(GameObject prefabs)
    {
        // Every zone 2 height below is an offset from g, the floor top.
        Transform z = Zone2.transform;
        float g = Zone2GroundY;
        // With centre 14250 and width 13500, the floor spans x 7500 to 21000. A centre of g - 200
        // with height 400 puts its top at g.
        Block("Ground2", z, 14250, g - 200, 13500, 400);           // x 7500 .. 21000
        // The two walls span x 7400 to 7500 and 21000 to 21100, each from g up to g + 1400.
        Block("LeftWall2", z, 7450, g + 700, 100, 1400);
        Block("RightWall2", z, 21050, g + 700, 100, 1400);
        // This trigger sits under the pit's landing. It sets the area 2 track and jumpToNextTrack.
        Add<MusicController>(TriggerObj("MusicZone Area2", z, 10200, g + 300, 400, 600), "CourseTrack", MusicPlayer.AUDIO_ID.Area2Track1,
            "IsArea1", false, "jumpToNextTrack", true);
        // Spans g + 10 to g + 110 under the pit. It sets the cutscene mode back to none and the
        // fall multiplier back to 1, undoing zone 1's LongFallZone.
        Add<longFallColliderController>(TriggerObj("LongFallEnd", z, 10200, g + 60, 400, 100), "NewCutsceneMode", Movement.cutsceneModes.none, "longFallMult", 1f);
        TriggerObj("Checkpoint2", z, 10200, g + 100, 400, 200).AddComponent<checkpointScript>();   // where the long fall lands
        // Teleporter 2 stands on zone 2's floor at x 9600, as zone 2, ID 2.
        Teleporter2 = TeleporterAt("Teleporter2", z, 9600, g, 2);
        Teleporter2.gameObject.AddComponent<checkpointScript>();
        // The two teleporters point at each other. These sets need both to exist, which is why
        // they happen here and not in BuildZone1.
        Set(Teleporter1, "downTeleporter", Teleporter2);
        Set(Teleporter2, "upTeleporter", Teleporter1);

        // Atom collider with its boxes and NP display, in zone 1 with the courses its box resets.
        Transform z1 = Zone1.transform;
        // The atom template lives under the inactive Prefabs object and gets a TrailRenderer.
        GameObject atomPrefab = Sprite("Atom", prefabs.transform);
        atomPrefab.AddComponent<TrailRenderer>();
        GameObject np = Obj("NPDisplay", z1, 9300, 800);
        var npDisplay = Add<NPperSecDisplay>(np, "displayText", Text("NPperSec", np.transform, 0, 0), "capText", Text("NPCap", np.transform, 0, -30),
            "untilNextTierText", Text("NextTier", np.transform, 0, -60),
            "capString", L("NP_CAP", "Cap: {0}"), "untilNextTierString", L("NP_NEXT_TIER", "{0} atoms to the next tier"));
        GameObject atoms = Obj("AtomCollider", z1, 9300, 550);
        AtomCollider = atoms.AddComponent<AtomColliderSystem>();
        // The atom box costs 1000 cash with a scale of 10 and resets both courses. The red power
        // box on the next lines does the same job, starts hidden and is the one
        // OvergrowthLoadScript receives.
        var atomBox = Box("Atom box", z1, 9150, 150, LU.GLOBAL, 1000, 10, 1000, global: GU.spawnNewAtom);
        atomBox.SetRef("atomColliderScript", AtomCollider, "coursesToReset", Courses);
        var rpAtomBox = Box("RP atom box", z1, 9300, 150, LU.GLOBAL, 100, 10, 1000, global: GU.spawnNewAtom, currency: Cur.RedPower, visible: false);
        rpAtomBox.SetRef("atomColliderScript", AtomCollider, "coursesToReset", Courses);
        // The atom level box and the NP box are paid in atomic power. Only the atom level box is
        // wired to the atom collider.
        Box("Atom level box", z1, 9450, 150, LU.GLOBAL, 10, 5, 10, global: GU.atomLevelChance, currency: Cur.AtomicPower).SetRef("atomColliderScript", AtomCollider);
        Box("NP box", z1, 9600, 150, LU.GLOBAL, 20, 3, 20, global: GU.increasedNuclearPower, currency: Cur.AtomicPower);
        // The exemption box at x 8550 targets Course2, and its course number is passed as the
        // string "2".
        Box("Atom exemption box", z1, 8550, 150, LU.GLOBAL, 500, 1, 1, global: GU.exemptCourseFromAtomPrestige)
            .SetRef("courseToExemptReference", Course2, "NumberOfCourseToAffect", "2");
        Set(AtomCollider, "spritePrefab", atomPrefab); Set(AtomCollider, "baseRingSize", 60f); Set(AtomCollider, "ringSize", 40f);
        Set(AtomCollider, "atomSpawnPoint", new Vector3(0, -200, 0)); Set(AtomCollider, "lerpRate", 4f);
        Set(AtomCollider, "craftPS", Particles("CraftPS", atoms.transform));
        Set(AtomCollider, "craftingProgressPerStep", 2f); Set(AtomCollider, "craftingProgressPerStepPerTier", 0.5f);
        Set(AtomCollider, "craftingStartPoint", 1f); Set(AtomCollider, "startPointPerTier", 0f); Set(AtomCollider, "craftingEndValue", 8f);
        Set(AtomCollider, "craftingLerpRateMod", 1f); Set(AtomCollider, "craftLerpAccel", 0.2f);
        // There are twelve tier colours, each channel i times a fixed step, mod 1. For i = 3 that
        // gives (1.11, 1.83, 2.49) mod 1 = (0.11, 0.83, 0.49).
        Set(AtomCollider, "tierColors", Enumerable.Range(0, 12).Select(i => new Color((i * 0.37f) % 1f, (i * 0.61f) % 1f, (i * 0.83f) % 1f)).ToArray());
        Set(AtomCollider, "baseAtomInterval", 0.4f);
        // Links the collider back to the atom box and to the NP display that Add returned above.
        Set(AtomCollider, "newAtomUpgradeBox", atomBox); Set(AtomCollider, "npDisplay", npDisplay);

        // The clone dust readout, a sign in the world (it refreshes while on screen).
        GameObject rubble = Sprite("RubbleDisplay", z, 9000, g + 600);
        Add<RubbleDisplayScript>(rubble,
            "rubbleReadout", Text("RubbleReadout", rubble.transform, 0, 0),
            "rubbleGpEffectCalc", Text("RubbleGpEffect", rubble.transform, 0, -30),
            "rubbleNpEffectCalc", Text("RubbleNpEffect", rubble.transform, 0, -60),
            "rubbleReadoutString", L("RUBBLE_READOUT", "{0} clone dust"),
            "rubbleGpEffectCalctString", L("RUBBLE_GP_EFFECT", "x{0} green power and clone dust"),
            "rubbleNpEffectString", L("RUBBLE_NP_EFFECT", "x{0} nuclear power"));

        // A second area 1 normal-state trigger, this one in zone 2 at x 11450, east of the lift.
        Add<a1Statesetter>(TriggerObj("A1StateSetter", z, 11450, g + 100, 40, 200), "state", globalStats.area1states.normal);
        // The zone 2 to 1 path: a lift up to the east ground, where a zone changer loads zone 1 (past the path's gate).
        // The lift is under a root of its own, so a zone change never stops it mid-move.
        Mover("PathLift", Obj("PathLiftRoot").transform, new[] { new Vector2(11200, g + 15), new Vector2(11200, -15) }, 200, 30, 4f, true, false);
        // Spans y 50 to 150 above the lift's top position, at the same x, so riding up enters it
        // and loads zone 1.
        Add<zoneChanger>(TriggerObj("ZoneChanger to 1", z, 11200, 100, 200, 100), "zoneToLoad", 1);

        // Endings: the fake credits, then the real credits, and the end credits trigger.
        GameObject fake = TriggerObj("FakeCredits", z, 7700, g + 100, 60, 200);
        // The credits light also drives a LightFlicker with minimum intensity 1 and minimum radius
        // 400, the same values it starts with.
        var flicker = Light("CreditsLight", fake.transform, 0, 300, 1, 400);
        Add<LightFlicker>(flicker.gameObject, "minIntensity", 1f, "minRadius", 400f);
        GameObject credits = Obj("Credits", Named["HUD"].transform);
        GameObject scroll = Obj("CreditsScroll", credits.transform);
        // The roll moves the scroll object from -600 to 600 at 400 per second.
        Add<CreditsScrollerScript>(credits, "scrollObject", scroll.transform, "startHeight", -600f, "endHeight", 600f, "scrollRate", 400f,
            "endMessage", new[] { UiText("CreditsEnd", Named["HUD"].transform, "Thanks for playing").GetComponent<TMP_Text>() });
        Named["CreditsEnd"].GetComponent<TMP_Text>().alpha = 0;   // fades in once the roll ends, and stays: the credits object hides itself
        // The real credits start inactive. FakeCreditsControlScript holds them as realCredits.
        credits.SetActive(false);
        Add<FakeCreditsControlScript>(fake, "EndingMessage", new[] { Text("Ending1", fake.transform, 0, 200, "The end?"), Text("Ending2", fake.transform, 0, 160, "...") },
            "Light", flicker, "VmanEndingMessage", new[] { Text("VmanEnding1", fake.transform, 0, 120, "Run complete") }, "realCredits", credits);
        // The end credits panel starts inactive under the HUD. The trigger at x 7550 gets it
        // together with its logo text.
        GameObject endCredits = Obj("EndCredits", Named["HUD"].transform);
        endCredits.SetActive(false);
        Add<EndCreditsTrigger>(TriggerObj("EndCreditsTrigger", z, 7550, g + 100, 60, 200), "credits", endCredits,
            "logo", new[] { Text("Logo", endCredits.transform, 0, 0, "LOGO") });
        Named["FakeCredits"] = fake; Named["Credits"] = credits; Named["EndCredits"] = endCredits;
    }

    // =====================================================================================
    // A course: root with courseScript, start gate, finish, clones (with LoD trigger), upgrades.
    // Boxes: the local upgrades given, the movement box, a global box and, past the first course, a prestige box.
    // =====================================================================================
    static courseScript BuildCourse(string name, Transform zone, float start, int number, float length,
        (LU up, double cost, double scale, int cap)[] locals, MU movement, courseScript[] oldCourses, int clonesAtStart)
    {
        // The root stands at the finish: its own trigger collider is the finish line.
        GameObject root = Obj(name, zone, start + length, 0);
        // The finish trigger is 40 by 200, raised by 100, so it spans y 0 to 200 on the ground at
        // the finish.
        Trigger(root, 40, 200).offset = new Vector2(0, 100);
        var course = root.AddComponent<courseScript>();
        // The tag prefixes this course's box names and LoD trigger, for example "C2 " gives "C2
        // prestige".
        string tag = "C" + number + " ";
        // The reset point sits 80 before the start gate, 50 up. For course 1 that is world x 220.
        GameObject reset = Obj("ResetPoint", root.transform, -length - 80, 50);
        Add<startGate>(TriggerObj("StartGate", root.transform, -length, 100, 40, 200), "resetPoint", reset);
        // Clones: a pooled prefab running the recorded path; the LoD trigger covers the course.
        GameObject clonesGo = Obj("Clones", root.transform, -length, 0);
        // Each course makes its own clone template under Prefabs, drawn with the shared CloneFade
        // material.
        GameObject clonePrefab = Sprite("Clone", Named["Prefabs"].transform);
        clonePrefab.GetComponent<SpriteRenderer>().sharedMaterial = CloneFade;
        clonePrefab.AddComponent<ParticleSystem>();
        GameObject killPs = Obj("CloneKillPS", clonesGo.transform);
        killPs.AddComponent<ParticleSystem>();
        // The kill effect's body is kinematic.
        var killRb = killPs.AddComponent<Rigidbody2D>(); killRb.bodyType = RigidbodyType2D.Kinematic;
        GameObject upgradesGo = Obj("Upgrades", root.transform, 200, 0);
        var ups = upgradesGo.AddComponent<localUpgrades>();
        // clonesAtStart becomes cloneCount. The five fastness colours are given in order, plus
        // separate green, red and blue clone colours.
        var clones = Add<clonesScript>(clonesGo, "clone", clonePrefab, "course", course, "upgrades", ups, "cloneCount", clonesAtStart,
            "cloneKillPs", killPs.GetComponent<ParticleSystem>(), "cloneKillPsRb", killRb,
            "cloneFastnessFxColors", new[] { new Color(0, 1, 1), Color.blue, new Color(1, 0, 1), Color.red, Color.yellow },
            "greenCloneColor", Color.green, "redCloneColor", Color.red, "blueCloneColor", Color.blue);
        // The LoD trigger is centred length/2 + 300 past the clones' origin, width length + 1400.
        // For course 1 the centre is at world 300 + 800 = 1100, covering x -100 to 2300 around the
        // 300 to 1300 run, and y -150 to 750.
        Add<clonesLoD>(TriggerObj(tag + "CloneLoD", clonesGo.transform, length / 2 + 300, 300, length + 1400, 900));

        // bx is the next box slot on the upgrade row. B advances it by 180 after each box.
        float bx = 0;
        // Boxes made through B get the course and its clones. The g and mv parameters default to
        // the enums' zero values when not passed.
        upgradeBox B(string n, LU up, double cost, double scale, int cap, GU g = default, MU mv = default, string prompt = null, bool visible = true)
        {
            var b = Box(tag + n, upgradesGo.transform, bx, 150, up, cost, scale, cap, course, clones, g, mv, prompt: prompt, visible: visible);
            bx += 180;
            return b;
        }
        // The five local tuples take slots 0 to 720, with names like "C1 cloneCount".
        foreach (var l in locals) B(l.up.ToString(), l.up, l.cost, l.scale, l.cap);
        // The name comes from the enum's ToString. Course 1's movement box is therefore "C1
        // movement wallJump", the key BuildBreaker looks up. The dash box gets the "Dash" prompt
        // and every other movement box gets "Jump".
        var moveBox = B("movement " + movement, LU.Movement, 30, 1, 1, mv: movement, prompt: movement == MU.dash ? "Dash" : "Jump");
        B("global cloneMult", LU.GLOBAL, 100, 3, 10, g: GU.cloneMult);
        // Only courses numbered above 1 get the hidden prestige box, at slot 1260. oldCourses is
        // null for course 1, but that value is used only here.
        if (number > 1) B("prestige", LU.prestige, 2000, 10, 10, visible: false).SetRef("oldCourses", oldCourses);
        // The course's localUpgrades is pointed at the movement box made above.
        Set(ups, "MovementBox", moveBox);

        // The displays the course writes its reward, clone bonus and time to.
        With(course, "courseNumber", number, "area", 1, "tier", (double)(number - 1), "rewardTier", (double)(number - 1),
            "RewardPrestigeMod", 0.5, "localUpgradesScript", ups, "clones", clones,
            "baseReward", 50.0, "baseRpReward", 1.0, "baseGpReward", 1.0, "baseCdReward", 1.0,
            "rewardDisplay", Text("RewardDisplay", root.transform, -length / 2, 450),
            "personalBonusDisplay", Text("PersonalBonusDisplay", root.transform, -length / 2, 410),
            "currentTimeDisplay", Text("CurrentTimeDisplay", root.transform, -length / 2, 370));
        // TriggerObj already registered a plain "StartGate", which the next course overwrites.
        // This course-prefixed key keeps each gate reachable.
        Named[name + " StartGate"] = root.transform.Find("StartGate").gameObject;
        Named[name + " Finish"] = root;
        return course;
    }

    // =====================================================================================
    /// <summary>An upgrade box: a trigger hit from below, its sprites, texts, button and particles.</summary>
    static upgradeBox Box(string name, Transform parent, float x, float y, LU up, double cost, double scale, int cap,
        courseScript course = null, clonesScript clones = null, GU global = default, MU move = default,
        Cur currency = Cur.Cash, bool visible = true, double effectMult = 1, string prompt = null)
    {
        GameObject g = Obj(name, parent, x, y);
        var sr = g.AddComponent<SpriteRenderer>(); sr.sprite = Spr();
        // The box's trigger is 120 by 80 around its centre, with the button sprite 50 below.
        Trigger(g, 120, 80);
        GameObject button = Sprite("Button", g.transform, 0, -50);
        GameObject keyprompt = null;
        // Only boxes given a prompt get a Keyprompt object with a KeypromptSetter for that input
        // action. Otherwise ObjectReference stays null.
        if (prompt != null)
        {
            keyprompt = Obj("Keyprompt", g.transform, 0, -100);
            keyprompt.AddComponent<TextMeshPro>();
            Add<KeypromptSetter>(keyprompt, "actionToPrompt", ActionRef(prompt), "fonts", new[] { Font("Regular"), Font("Glyphs") });
        }
        // upgradeCost and baseUpgradeCost both start at cost. upgradeAddFactor starts at 0 and
        // upgradePowerScaleFactor at 1, and a later SetRef can overwrite any of these fields. Each
        // box gets a fresh BoxStrings array.
        var box = Add<upgradeBox>(g, "upgrade", up, "globalUpgrade", global, "movementUpgrade", move,
            "visible", visible, "upgradeCurrency", currency, "upgradeCost", cost, "baseUpgradeCost", cost, "upgradeScaleFactor", scale,
            "upgradeAddFactor", 0.0, "upgradePowerScaleFactor", 1.0, "Cap", cap, "effectMult", effectMult,
            "upgradeCostDisplay", Text("Cost", g.transform, 0, -20), "upgradeNameDisplay", Text("Name", g.transform, 0, 60),
            "tierEffectDisplay", Text("Effect", g.transform, 0, 20), "buyMaxNumDisplay", Text("BuyMax", g.transform, 0, -80),
            "buttonSprite", button.GetComponent<SpriteRenderer>(), "boxSprite", sr, "course", course, "clones", clones,
            "buttonAnim", button.AddComponent<Animator>(), "Sprites", new[] { Spr(), Spr() },
            "onUsePS", Particles("UsePS", g.transform), "onUseDebrisPS", Particles("DebrisPS", g.transform, 0, -40),
            "boxStrings", BoxStrings, "ObjectReference", keyprompt);
        // Registered by name, so a later box with the same name takes this entry.
        Boxes[name] = box;
        return box;
    }

    /// <summary>Sets more serialized fields on a box: box.SetRef("field", value, ...).</summary>
    static upgradeBox SetRef(this upgradeBox box, params object[] fields)
    {
        // Reads the fields as name and value pairs. An odd count runs past the array's end and
        // throws, and a non-string name fails the cast.
        for (int i = 0; i < fields.Length; i += 2) Set(box, (string)fields[i], fields[i + 1]);
        return box;
    }

    /// <summary>
    /// Because this is an expression-bodied property, every read builds a new array of new
    /// LocalizedStrings.
    /// </summary>
    static LocalizedString[] BoxStrings => new[]
    {
        L("BOX_EFFECT", "{0} per level"), L("BOX_DASH", "Unlock dash"), L("BOX_WALL_JUMP", "Unlock wall jump"),
        L("BOX_DOUBLE_JUMP", "+1 air jump"), L("BOX_END_DEMO", "End of the demo"), L("BOX_SWAP_ONCE", "Swap the coloured blocks"),
        L("BOX_UNLOCK_SWAP", "Dashing swaps the coloured blocks"), L("BOX_MAXED", "MAX"), L("BOX_BUY", "Buy"),
        L("BOX_OMNI_DASH", "Toggle omnidirectional dash"), L("BOX_FREE_OMNI", "Free omnidirectional dash"),
    };

    // =====================================================================================
    static PlatformMover Mover(string name, Transform parent, Vector2[] points, float w, float h, float time, bool auto, bool zip)
    {
        // The mover's block starts at the first point.
        GameObject g = Block(name, parent, points[0].x, points[0].y, w, h);
        var body = g.AddComponent<Rigidbody2D>(); body.bodyType = RigidbodyType2D.Kinematic;
        // Each point becomes a PositionData with the same travel time and a 0.5 second wait.
        // Without auto or zip, as for the door, nothing auto-starts and nothing advances on enter.
        // The point check compares values, so a later point equal to the first is treated as the
        // first.
        var positions = points.Select(p => Struct(typeof(PlatformMover), "PositionData", "position", p, "timeToReachFromPrevious", time,
            "wayToTweenTo", zip ? 1 : 0, "autoStartNextPhase", auto || (zip && p != points[0]), "nextPhaseOnEnter", p == points[0] && (auto || zip), "waitOnPhaseEnd", 0.5f,
            "sound", Clip(name + " move"), "playBoomOnEnd", zip)).ToArray();
        var gear = Sprite("Gear", g.transform, 0, 0).AddComponent<Animator>();
        // PlatformType and the tween are 1 for zip movers and 0 otherwise. One gear animator spins
        // at a normal velocity of 300.
        var mover = Add<PlatformMover>(g, "Positions", positions, "body", body, "PlatformType", zip ? 1 : 0,
            "gears", new[] { gear }, "GearSpinNormalVelocity", 300f, "audioPlayer", g.AddComponent<AudioSource>());
        Named[name] = g;
        return mover;
    }

    static TeleporterScript TeleporterAt(string name, Transform zone, float x, float groundY, int id)
    {
        // The trigger is 120 by 200, centred 100 above groundY, so it stands on the ground. Its
        // arrival point is 50 up.
        GameObject g = TriggerObj(name, zone, x, groundY + 100, 120, 200);
        g.AddComponent<SpriteRenderer>().sprite = Spr(120);
        GameObject glow = Sprite("Glow", g.transform);
        var tp = Add<TeleporterScript>(g, "teleportPosition", Obj("TeleportPosition", g.transform, 0, -50).transform,
            "zone", id, "ID", id, "prompts", new[] { Sprite("PromptUp", g.transform, 0, 150).GetComponent<SpriteRenderer>(), Sprite("PromptDown", g.transform, 0, -150).GetComponent<SpriteRenderer>() },
            "objectsToDeactivateIfDisabled", new[] { glow });
        Named[name] = g;
        return tp;
    }

    static void BuildTree(Transform z, float x)
    {
        GameObject tree = Obj("Tree", z, x, 0);
        // Segment i sits 200 + 300·i up the tree, so 200 and 500. Each has a land tilemap 150
        // above it, a light and, optionally, a box reparented into it.
        TreeSegmentActivationComponent Segment(int i, upgradeBox box)
        {
            GameObject s = Obj("Segment" + i, tree.transform, 0, 200 + 300 * i);
            GameObject land = Tiles("Land", s.transform, 0, 150, 200, 30);
            GameObject lights = Obj("Lights", s.transform);
            Sprite("Light", lights.transform, 0, 50);
            // SetParent with false keeps the box's local (0, 250), so the tree box ends up at
            // world (x, 450) inside segment 0.
            if (box != null) box.transform.SetParent(s.transform, false);
            return Add<TreeSegmentActivationComponent>(s, "trunks", new[] { Sprite("Trunk", s.transform, 0, 0) }, "landPart", land,
                "box", box != null ? box.gameObject : null, "lights", lights);
        }
        // The tree box is created without a parent and moved into segment 0 by Segment. Its name
        // is still registered in Boxes.
        var segBox = Box("Tree box", null, 0, 250, LU.GLOBAL, 500, 2, 10, global: GU.increasedWatts);
        Light("BoxLight", segBox.transform, 0, 0, 1, 200).enabled = false;
        // Segment 0 carries the tree box and segment 1 has none.
        var segments = new[] { Segment(0, segBox), Segment(1, null) };
        var plant = Box("Plant tree box", z, x - 150, 150, LU.GLOBAL, 200, 1, 1, global: GU.treeGrowth);
        Tree = Add<TreeController>(tree, "TreeSegments", segments, "plantTreeBox", plant, "treeNumber", 0);
        // Planting triggers segment 0, and the tree box it reveals triggers segment 1.
        plant.SetRef("upgradeTree", Tree, "SegmentsToTrigger", new[] { 0 });
        segBox.SetRef("upgradeTree", Tree, "SegmentsToTrigger", new[] { 1 });
    }

    static void BuildBreaker(Transform z, GameObject globalLight)
    {
        GameObject lights = Obj("AreaLights", z);
        // Three area light groups stand at x 0, 3000 and 6000, y 300, each inactive under the
        // inactive AreaLights.
        GameObject[] areas = Enumerable.Range(0, 3).Select(i =>
        {
            GameObject a = Obj("Area" + i + "Lights", lights.transform, i * 3000, 300);
            Light("Light", a.transform, 0, 0, 0.5f, 800);
            a.SetActive(false);
            return a;
        }).ToArray();
        lights.SetActive(false);
        // Under course 2's upgrades (x 8700 in the world), as the breaker box is: the course's save keeps both shown or hidden.
        var restart = Box("Emergency lights box", Course2.transform.Find("Upgrades"), 3600, 400, LU.GLOBAL, 50, 2, 10, global: GU.increasedWatts, visible: false);
        // Slot 8 (8 · 180 = 1440, world 6540) is the first free one after course 2's prestige box
        // in slot 7. It gets course 2's clones from the children of the course.
        var breakerBox = Box("C2 trip breaker", Course2.transform.Find("Upgrades"), 8 * 180, 150, LU.prestige, 5000, 1, 1,
            course: Course2, clones: Course2.GetComponentInChildren<clonesScript>());
        // activeLights and fixedAreas have one entry per area group, three each.
        Breaker = Add<tripBreakerScript>(Obj("TripBreaker", z, 8700, 300),
            "playerLight", Player.personalLight, "player", Player, "allLights", lights, "globalLight", globalLight,
            "areaLights", areas, "activeLights", new bool[3], "fixedAreas", new bool[3],
            "boxToDeactivate", breakerBox, "boxToActivate", restart);
        // Resetting both courses, the breaker box points at course 2's prestige box object and
        // gets an empty oldCourses array.
        breakerBox.SetRef("tripBreaker", true, "tripBreakerScript", Breaker, "coursesToReset", Courses,
            "ObjectReference", Boxes["C2 prestige"].gameObject, "oldCourses", new courseScript[0]);
        // The breaker turns each course's movement box into its emergency-lights box, which fixes areas through the breaker.
        foreach (string n in new[] { "C1 movement wallJump", "C2 movement dash" }) Boxes[n].SetRef("tripBreakerScript", Breaker);
    }

    /// <summary>The visual helpers: flickering and lerped lights, bobbing, animator speed, culling,
    /// sprite toggles, the player sprite copy and lookup.</summary>
    static void BuildDecor(Transform z)
    {
        GameObject d = Obj("Decor", z, 0, 0);
        // The lamp flicker keeps the lamp's own 300 radius as its minimum, with intensity down to
        // 0.8.
        var lamp = Light("Lamp", d.transform, -400, 400, 1, 300);
        Add<LightFlicker>(lamp.gameObject, "minIntensity", 0.8f, "minRadius", 300f);
        Add<LightLerper>(Obj("LightLerper", d.transform), "playerLight", Player.personalLight, "player", Player);
        GameObject bob = Sprite("BobbingSign", d.transform, -300, 300);
        Add<ObjectBobber>(bob, "objectToBob", bob.transform, "bobMultiplier", 2f, "bobRate", 2f);
        // Add returns the component, so the Animator lands on the same Fan object.
        Add<RandomAnimSpeedComponent>(Sprite("Fan", d.transform, -200, 500), "lowerSpeed", 0.8f, "HigherSpeed", 1.2f, "isBroken", false)
            .gameObject.AddComponent<Animator>();
        var fly = Sprite("Flywheel", d.transform, -100, 500);
        fly.AddComponent<Animator>();
        Add<FlywheelAnimController>(fly, "animSpeed", 0.5f);
        var culled = Sprite("CulledMachine", d.transform, 100, 600);
        culled.AddComponent<Animator>();
        culled.AddComponent<CullAnimatorComponent>();
        GameObject hide = TriggerObj("HideForeground", d.transform, 2500, 100, 200, 200);
        // The foreground sprite and the trigger that hides it share the same position, (2500,
        // 100).
        Add<GenericSpriteDisabler>(hide, "toDisable", new[] { Sprite("Foreground", d.transform, 2500, 100).GetComponent<SpriteRenderer>() });
        GameObject mirror = Sprite("Mirror", d.transform, 2200, 100);
        GameObject reflection = Sprite("Reflection", mirror.transform);
        // The mirror copies the player's child "Sprite" renderer, found by name, onto its
        // reflection 40 units off.
        Add<PlayerSpriteCopier>(mirror, "playerSprite", Player.transform.Find("Sprite").GetComponent<SpriteRenderer>(),
            "sr", reflection.GetComponent<SpriteRenderer>(), "spriteOffset", 40f);
        Add<playerSpriteLookup>(Obj("PlayerSpriteLookup", d.transform), "playerSprites", new[] { Spr(), Spr(), Spr() });
    }

    static GameObject TriggerObj(string name, Transform parent, float x, float y, float w, float h)
    {
        // Registers the trigger by name, so a later trigger with the same name replaces the entry.
        GameObject g = Obj(name, parent, x, y);
        Trigger(g, w, h);
        Named[name] = g;
        return g;
    }

    /// <summary>A tilemap block (Tilemap, TilemapRenderer, TilemapCollider2D) on layer Ground.</summary>
    static GameObject Tiles(string name, Transform parent, float x, float y, float w, float h)
    {
        // The tilemap block sits on the Ground layer that the player's groundRaycastLayer mask
        // selects. Its extent comes from localBounds and is centred on the object.
        GameObject g = Obj(name, parent, x, y, "Ground", "Ground");
        g.AddComponent<Tilemap>().localBounds = new Bounds(Vector3.zero, new Vector3(w, h, 0));
        g.AddComponent<TilemapRenderer>();
        g.AddComponent<TilemapCollider2D>();
        Named[name] = g;
        return g;
    }
}
