// The scenes the scripts name, built as Unity would load them from their files: GameObjects with the
// game's components, serialized fields set (private ones by reflection, as the scene file does), the
// hierarchy, names, tags and layers the scripts look for, blank placeholder sprites and sounds, and
// the localized strings the scripts read, with their English text. Tests start through Program.Start
// and the menu, as the player does, and reach the objects through the public fields below.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using LU = localUpgrades.localUpgradeSet;
using GU = globalStats.globalUpgradeSet;
using MU = upgradeBox.movementUpgrades;
using Cur = globalStats.Currencies;

public static partial class Scenes
{
    /// <summary>
    /// Scene names that RegisterAll pairs with their build methods; the builders and tests refer to
    /// scenes only through these constants.
    /// </summary>
    public const string Boot = "EngineCrashWorkaround", MainMenu = "MainMenu", Overworld = "Overworld";

    // ---- handles (refilled by each build) ----
    public static Movement Player;
    /// <summary>
    /// Handles to the built scene's key objects, filled in as a build creates them and reset by
    /// Clear at the start of every build, so a test reads them after the scene it wants has been
    /// built.
    /// </summary>
    public static cameraMover Cam;
    public static courseScript Course1, Course2;
    public static courseScript[] Courses;
    /// <summary>Every upgrade box by its object name, e.g. "C1 cloneCount", "Double jump box".</summary>
    public static readonly Dictionary<string, upgradeBox> Boxes = new Dictionary<string, upgradeBox>();
    /// <summary>Other notable objects by name (checkpoints, spikes, spring, orb, triggers, panels ...).</summary>
    public static readonly Dictionary<string, GameObject> Named = new Dictionary<string, GameObject>();
    public static GameObject Zone1, Zone2;
    public static pauseMenuScript PauseMenu;
    public static PlatformMover MovingPlatform, Door;
    public static TeleporterScript Teleporter1, Teleporter2;
    public static AtomColliderSystem AtomCollider;
    public static TreeController Tree;
    public static tripBreakerScript Breaker;
    public static SceneTransitionObject Transition;

    /// <summary>Ground top in zone 1 is y = 0, the player's centre rests 38 above it.</summary>
    public const float GroundY = 0f, Zone2GroundY = -3000f;

    /// <summary>
    /// Locales are registered before any scene builder is paired with its name, so that the L(...)
    /// strings and the language dropdown can see them when a scene is built.
    /// </summary>
    public static void RegisterAll()
    {
        RegisterLocales();
        SceneManager.Register(Boot, BuildBoot);
        SceneManager.Register(MainMenu, BuildMainMenu);
        SceneManager.Register(Overworld, BuildOverworld);
    }

    /// <summary>
    /// These handles and dictionaries are static and outlive a build, so each Build method calls
    /// this first; otherwise lookups could return objects from the previously built scene.
    /// </summary>
    static void Clear()
    {
        Player = null; Cam = null; Course1 = Course2 = null; Courses = null; Zone1 = Zone2 = null;
        PauseMenu = null; MovingPlatform = Door = null; Teleporter1 = Teleporter2 = null;
        AtomCollider = null; Tree = null; Breaker = null; Transition = null;
        Boxes.Clear(); Named.Clear();
    }

    // =====================================================================================
    // Boot scene: only the crash workaround, which loads the main menu 0.1 s after it starts.
    // =====================================================================================
    public static void BuildBoot()
    {
        // Clear runs first because MainCamera writes into Named right after it.
        Clear();
        // 600 is the orthographic half-height, so the camera shows 1200 units vertically.
        MainCamera(600);
        Obj("EngineCrashWorkaround").AddComponent<EngineCrashWorkaround>();
    }

    // =====================================================================================
    // Main menu
    // =====================================================================================
    public static void BuildMainMenu()
    {
        Clear();
        MainCamera(600);
        EventSystemAndInput();
        // Obj does not add "Managers" to Named, so tests reach these manager objects only through
        // the hierarchy.
        GameObject managers = Obj("Managers");
        Obj("GlobalStats", managers.transform).AddComponent<globalStats>();
        var swapper = Obj("BlockSwapper", managers.transform).AddComponent<colouredBlockSwapper>();
        // Both colour lists are set to empty arrays; an empty array is already a GameObject[], so
        // To hands it back unchanged.
        Set(swapper, "orange", new GameObject[0]); Set(swapper, "blue", new GameObject[0]);
        Obj("ButtonToGlyphDict", managers.transform).AddComponent<ButtonToGlyphDict>();
        // Named["PlayerInput"] only exists because EventSystemAndInput ran above; with the two
        // calls swapped, this lookup throws KeyNotFoundException.
        Add<PlayerinputBugWorkaround>(Obj("PlayerinputBugWorkaround", managers.transform), "shittyFuckingBuggedThing", Named["PlayerInput"].GetComponent<PlayerInput>());

        // The player seen behind the menu: Movement on the menu hides its parent at Start.
        GameObject root = Obj("MenuPlayerRoot", null, 0, 38);
        // Positions given to Obj are local, so this Player sits at world y = 38 under a root at y
        // = 38, which is the resting height above GroundY.
        GameObject p = Obj("Player", root.transform, 0, 0, "Player");
        // A gravity scale of zero keeps the menu player's rigidbody from being pulled by gravity.
        p.AddComponent<Rigidbody2D>().gravityScale = 0;
        p.AddComponent<BoxCollider2D>();
        GameObject sprite = Obj("Sprite", p.transform);
        sprite.AddComponent<SpriteRenderer>().sprite = Spr();
        sprite.AddComponent<Animator>();
        // Its serialized fields are set by reflection, as the scene file would set them, including
        // the private menu flag and the swapper created above.
        var menuPlayer = p.AddComponent<Movement>();
        Set(menuPlayer, "isOnMainMenu", true);
        Set(menuPlayer, "blockSwapper", swapper);
        // The afterimage holder is a sibling of Player under the same root, not a child of it.
        Obj("Afterimages", root.transform);

        // A single transition object to the Overworld serves the whole menu: every start button
        // and both of the pause menu's scene-change slots get this one Animator.
        Transition = SceneTransition("SceneTransition", "Overworld");
        Animator change = Transition.anim;

        GameObject canvas = Obj("MenuCanvas");
        var menuCanvas = canvas.AddComponent<Canvas>();
        GameObject mainBit = Obj("MainBit", canvas.transform);
        // The start text gets a LocalizeStringEvent that the pause menu receives as
        // startButtonText, along with the "New game" and "Continue" strings it chooses between.
        GameObject startText = UiText("StartButtonText", mainBit.transform, "New game");
        var startEvent = startText.AddComponent<LocalizeStringEvent>();
        // Normal and Hard start in the same place and differ only in difficultyLevel, 0 against 1;
        // the Course2 and Area2 buttons use difficulty 0.
        MenuButton("NormalButton", mainBit.transform, Movement.placesToStart.NORMAL, change, 0);
        MenuButton("HardButton", mainBit.transform, Movement.placesToStart.NORMAL, change, 1);
        MenuButton("Course2Button", mainBit.transform, Movement.placesToStart.Course2, change, 0);
        MenuButton("Area2Button", mainBit.transform, Movement.placesToStart.Area2, change, 0);
        // The normal delete button starts with empty text, while the hard one starts with "Delete
        // save"; both TMP_Text components go to the pause menu.
        GameObject delNormal = UiText("DeleteSaveButton", mainBit.transform, "");
        GameObject delHard = UiText("DeleteSaveHardButton", mainBit.transform, "Delete save");
        Add<LinkOpener>(Obj("WishlistButton", mainBit.transform), "link", "https://example.invalid/store");
        // Demo-completed extras: the cover over the code hides once the demo is done, the B-side shows only then.
        GameObject codePanel = Obj("CodePanel", mainBit.transform);
        GameObject code = UiText("UniqueCode", codePanel.transform, "");
        // The generator writes into the TMP_Text of the same object it sits on.
        Add<UniqueCodeGenerator>(code, "display", code.GetComponent<TMP_Text>());
        GameObject cover = Obj("CodeCover", codePanel.transform);
        cover.AddComponent<Image>();
        cover.AddComponent<codeUnHider>();
        Obj("BsideButton", mainBit.transform).AddComponent<BsideEnabler>();

        GameObject settingsBit = Obj("SettingsBit", canvas.transform);
        // The menu has no input visualiser, so the settings panel's inputVisObject field is set to
        // null.
        SettingsPanel(settingsBit, null);

        // This has to run after SettingsPanel and the MenuButton calls, because it reads
        // "NormalButton" and "FullscreenDropdown" from Named, which those calls fill.
        PauseMenu = Add<pauseMenuScript>(canvas,
            "startButtonText", startEvent,
            "startButtonNewGame", L("MENU_NEW_GAME", "New game"),
            "startButtonContinueGame", L("MENU_CONTINUE", "Continue"),
            "deleteSaveButton", delNormal.GetComponent<TMP_Text>(),
            "deleteSaveButtonHard", delHard.GetComponent<TMP_Text>(),
            "deleteSaveMessages", DeleteSaveMessages(),
            "isPausingGame", false, "menuOpen", true,
            "firstButton", Named["NormalButton"], "firstButtonSettings", Named["FullscreenDropdown"],
            "sceneChangeAnim", change, "sceneChangeHardAnim", change,
            "checkpointOnString", L("CHECKPOINTS_ON", "Checkpoints: on"),
            "checkpointOffString", L("CHECKPOINTS_OFF", "Checkpoints: off"),
            "menuCanvas", menuCanvas, "mainBit", mainBit, "settingsBit", settingsBit);
        // Obj never registers anything in Named, so the canvas is added here by hand.
        Named["MenuCanvas"] = canvas;
    }

    /// <summary>
    /// The button's label text is its own object name, and UiText registers it in Named under that
    /// name; the Button and the JumpToStateButton are placed on that same text object.
    /// </summary>
    static void MenuButton(string name, Transform parent, Movement.placesToStart place, Animator change, int difficulty)
    {
        GameObject b = UiText(name, parent, name);
        b.AddComponent<Button>();
        Add<JumpToStateButton>(b, "placeToStart", place, "sceneChangeAnim", change, "difficultyLevel", difficulty);
    }

    /// <summary>
    /// The four messages are in array order, index 0 first and index 3 last.
    /// </summary>
    static LocalizedString[] DeleteSaveMessages() => new[]
    {
        L("DELETE_SAVE_0", "Delete save"), L("DELETE_SAVE_1", "Are you sure?"),
        L("DELETE_SAVE_2", "Really sure? This cannot be undone"), L("DELETE_SAVE_3", "Press once more to delete"),
    };

    /// <summary>The settings panel (SettingsScript hides it at Start) with its keybind rows.</summary>
    static SettingsScript SettingsPanel(GameObject panel, GameObject inputVisObject)
    {
        // The local helpers all capture panel, so every control they make is a direct child of the
        // panel object.
        TMP_Dropdown Dropdown(string name, params string[] options)
        {
            GameObject g = UiText(name, panel.transform, "");
            var d = g.AddComponent<TMP_Dropdown>();
            foreach (string o in options) d.options.Add(new TMP_Dropdown.OptionData(o));
            return d;
        }
        Toggle Tog(string name) => Obj(name, panel.transform).AddComponent<Toggle>();
        Slider Sli(string name, float value)
        {
            var s = Obj(name, panel.transform).AddComponent<Slider>();
            // Each volume slider runs from 0.0001 to 1 and starts at the value passed in; both
            // callers pass 1.
            s.minValue = 0.0001f; s.maxValue = 1; s.value = value;
            return s;
        }
        var fullscreen = Dropdown("FullscreenDropdown", "Fullscreen", "Windowed");
        // One option per available locale, in the same order as the locale list, using each
        // locale's name as the label.
        var language = Dropdown("LanguageDropdown", UnityEngine.Localization.Settings.LocalizationSettings.AvailableLocales.Locales.Select(l => l.LocaleName).ToArray());
        var fps = Dropdown("FPSDropdown", "30", "60", "120", "144", "240");
        // The clone-fade slider has its own range, 0 to 3, and starts at its maximum of 3.
        var cloneFade = Obj("CloneFadeSlider", panel.transform).AddComponent<Slider>();
        cloneFade.minValue = 0; cloneFade.maxValue = 3; cloneFade.value = 3;
        var s = Add<SettingsScript>(panel,
            "fullscreenDropdown", fullscreen, "languageDropdown", language,
            "VsyncMode", Tog("VsyncToggle"), "inputVis", Tog("InputVisToggle"), "inputVisObject", inputVisObject,
            "FPS", fps, "cloneFadeArea", cloneFade,
            "effectsSlider", Sli("EffectsSlider", 1), "musicSlider", Sli("MusicSlider", 1),
            "effectsMixer", Mixer("Effects"), "musicMixer", Mixer("Music"));
        // Find looks only at direct children, which works because every control was created under
        // panel. The dropdowns are already in Named through UiText, but the toggles and sliders,
        // which were made with Obj, are not.
        foreach (string n in new[] { "FullscreenDropdown", "LanguageDropdown", "FPSDropdown", "VsyncToggle", "InputVisToggle", "EffectsSlider", "MusicSlider", "CloneFadeSlider" })
            Named[n] = panel.transform.Find(n).gameObject;
        // Key rebinding rows: one per action (and one per part of the Move composite).
        GameObject popup = UiText("WaitingForInputPopup", panel.transform, "Press a key...");
        // A single popup is hidden at the start and shared by every keybind row.
        popup.SetActive(false);
        // Row names join the action name and the part number, and leave the number out when it is
        // 0: "KeybindJump", "KeybindMove3". Each row's "Key" and "Button" children also go into
        // Named, so those two entries end up pointing at the last row built.
        void Row(string action, int part)
        {
            GameObject row = Obj("Keybind" + action + (part > 0 ? part.ToString() : ""), panel.transform);
            // ActionRef throws when the action name is missing from the project actions, so a
            // misspelled row fails the build.
            Add<KeybindSetterItemScript>(row, "action", ActionRef(action), "compositeActionPart", part,
                "keyboardButtonDisplay", UiText("Key", row.transform, "").GetComponent<TMP_Text>(),
                "controllerButtonDisplay", UiText("Button", row.transform, "").GetComponent<TMP_Text>(),
                "waitingForInputPopup", popup);
            Named[row.name] = row;
        }
        // This makes seven rows: Jump, Dash and QuickReset, plus parts 1 to 4 of the Move
        // composite.
        Row("Jump", 0); Row("Dash", 0); Row("QuickReset", 0); Row("Move", 1); Row("Move", 2); Row("Move", 3); Row("Move", 4);
        return s;
    }

    // =====================================================================================
    // Shared pieces
    // =====================================================================================
    static Camera MainCamera(float size)
    {
        // The MainCamera tag lets Camera.main find this camera.
        GameObject g = Obj("Main Camera", null, 0, 0, "MainCamera");
        // The camera sits at z = -100, in front of the objects that Obj places at z = 0, which it
        // looks toward along +z.
        g.transform.position = new Vector3(0, 0, -100);
        var cam = g.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = size;
        Named["Main Camera"] = g;
        return cam;
    }

    static void EventSystemAndInput()
    {
        Obj("EventSystem").AddComponent<EventSystem>();
        var input = Obj("PlayerInput").AddComponent<PlayerInput>();
        // The PlayerInput uses the project-wide action asset, the same one ActionRef searches.
        input.actions = InputSystem.actions;
        Named["PlayerInput"] = input.gameObject;
    }

    /// <summary>The scene change object: its Animator runs loadScene when the ChangeScene animation ends.</summary>
    static SceneTransitionObject SceneTransition(string name, string scene)
    {
        GameObject g = Obj(name);
        var anim = g.AddComponent<Animator>();
        anim.AddClipEvent("ChangeScene", "loadScene", 1f);
        // The scene name and the Animator are written into the transition's serialized fields.
        var t = Add<SceneTransitionObject>(g, "sceneToLoad", scene, "anim", anim);
        Named[name] = g;
        return t;
    }

    // =====================================================================================
    // Helpers
    // =====================================================================================
    /// <summary>A GameObject at a local position under parent, with tag and layer.</summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, string tag = null, string layer = null)
    {
        // SetParent with false keeps the local values, and the position is set as local after
        // parenting, so x and y are always relative to parent; with no parent they are world
        // coordinates.
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        if (tag != null) g.tag = tag;
        // NameToLayer returns -1 for an unknown layer name, and that case throws here instead of
        // silently leaving the object on the default layer.
        if (layer != null) g.layer = LayerMask.NameToLayer(layer) is int l && l >= 0 ? l : throw new ArgumentException("no layer " + layer);
        return g;
    }

    /// <summary>Adds a component and sets its fields: Add&lt;T&gt;(go, "field", value, "field2", value2 ...).</summary>
    public static T Add<T>(GameObject g, params object[] fields) where T : Component
    {
        // Components that are not MonoBehaviours, such as a Rigidbody2D or collider already added,
        // are reused when present instead of being added again. Game scripts are always added
        // fresh.
        T c = !typeof(MonoBehaviour).IsAssignableFrom(typeof(T)) && g.GetComponent<T>() is T existing && existing != null ? existing : g.AddComponent<T>();
        // Arguments come in name/value pairs. An odd count throws IndexOutOfRangeException, and a
        // name that is not a string fails the cast.
        for (int i = 0; i < fields.Length; i += 2) Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    /// <summary>Sets more fields on a component already added: With(c, "field", value, ...).</summary>
    public static T With<T>(T c, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2) Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    /// <summary>Sets a field (public or private, declared anywhere up the class chain) or a property, as a
    /// scene file sets serialized fields; numbers, enums and arrays are converted to the field's type.</summary>
    public static void Set(object target, string name, object value)
    {
        // DeclaredOnly makes each lookup see just one class, so the loop climbs from the concrete
        // type to its bases. That is how private fields declared in a base class are found.
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, all);
            // At each class level a field wins over a property of the same name, and the first
            // match stops the search.
            if (f != null) { f.SetValue(target, To(value, f.FieldType)); return; }
            PropertyInfo p = t.GetProperty(name, all);
            if (p != null && p.CanWrite) { p.SetValue(target, To(value, p.PropertyType)); return; }
        }
        // A name that matches nothing anywhere up the chain throws, so a misspelled field name
        // fails loudly instead of being skipped.
        throw new MissingFieldException(target.GetType().Name, name);
    }

    static object To(object v, Type t)
    {
        // Conversions are tried in order: null or an already-fitting value, enum, array, List<>,
        // IConvertible, then a user implicit operator.
        if (v == null || t.IsInstanceOfType(v)) return v;
        // A string is parsed as an enum member name, while a number is mapped to the enum member
        // with that value.
        if (t.IsEnum) return v is string s ? Enum.Parse(t, s) : Enum.ToObject(t, v);
        if (t.IsArray && v is Array a)
        {
            Array n = Array.CreateInstance(t.GetElementType(), a.Length);
            // Elements are converted one by one, so an object[] of components can fill a typed
            // array field.
            for (int i = 0; i < a.Length; i++) n.SetValue(To(a.GetValue(i), t.GetElementType()), i);
            return n;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && v is System.Collections.IEnumerable e)
        {
            var l = (System.Collections.IList)Activator.CreateInstance(t);
            foreach (object o in e) l.Add(To(o, t.GetGenericArguments()[0]));
            return l;
        }
        // Plain numbers convert between types here, for example the int 1 into a float field.
        if (v is IConvertible && typeof(IConvertible).IsAssignableFrom(t)) return Convert.ChangeType(v, t);
        MethodInfo op = t.GetMethods(BindingFlags.Public | BindingFlags.Static)
            .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == t && m.GetParameters()[0].ParameterType.IsInstanceOfType(v));
        // With no implicit operator, the value comes back unchanged, and any type mismatch then
        // shows up when the field or property is set.
        return op != null ? op.Invoke(null, new[] { v }) : v;
    }

    /// <summary>A value of a (possibly private) serializable struct or class nested in owner, fields set by name.</summary>
    static object Struct(Type owner, string typeName, params object[] fields)
    {
        // A typeName not nested in owner gives null here, and CreateInstance then throws.
        Type t = owner.GetNestedType(typeName, BindingFlags.Public | BindingFlags.NonPublic);
        object o = Activator.CreateInstance(t);
        for (int i = 0; i < fields.Length; i += 2) Set(o, (string)fields[i], fields[i + 1]);
        return o;
    }

    /// <summary>A solid block (layer Ground) centred at (x, y), w × h, tagged Ground (metal) or Moss.</summary>
    static GameObject Block(string name, Transform parent, float x, float y, float w, float h, string tag = "Ground")
    {
        // Blocks are always on the Ground layer, whatever the tag; the tag defaults to "Ground",
        // and "Moss" is the alternative the summary names.
        GameObject g = Obj(name, parent, x, y, tag, "Ground");
        g.AddComponent<SpriteRenderer>().sprite = Spr();
        // The collider's offset is left at zero, so the box is centred on (x, y) and reaches w/2
        // and h/2 out on each side.
        g.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        return g;
    }

    /// <summary>A trigger box collider on g.</summary>
    static BoxCollider2D Trigger(GameObject g, float w, float h)
    {
        var c = g.AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        // Trigger colliders report overlaps without blocking movement.
        c.isTrigger = true;
        return c;
    }

    static GameObject Sprite(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject g = Obj(name, parent, x, y);
        g.AddComponent<SpriteRenderer>().sprite = Spr();
        return g;
    }

    /// <summary>World-space text (TextMeshPro).</summary>
    static TMP_Text Text(string name, Transform parent, float x, float y, string text = "")
    {
        GameObject g = Obj(name, parent, x, y);
        // TextMeshPro is the world-space text component, unlike the canvas TextMeshProUGUI used by
        // UiText.
        var t = g.AddComponent<TextMeshPro>();
        t.text = text;
        return t;
    }

    /// <summary>Canvas text (TextMeshProUGUI) on a new object.</summary>
    static GameObject UiText(string name, Transform parent, string text)
    {
        GameObject g = Obj(name, parent);
        var t = g.AddComponent<TextMeshProUGUI>();
        t.text = text;
        // Registration is by name, so a later UiText with the same name replaces the earlier
        // entry.
        Named[name] = g;
        return g;
    }

    static ParticleSystem Particles(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject g = Obj(name, parent, x, y);
        var ps = g.AddComponent<ParticleSystem>();
        return ps;
    }

    static Light2D Light(string name, Transform parent, float x, float y, float intensity, float radius)
    {
        GameObject g = Obj(name, parent, x, y);
        var l = g.AddComponent<Light2D>();
        l.intensity = intensity;
        // Only the intensity and the outer radius are set; every other light setting keeps the
        // component's default.
        l.pointLightOuterRadius = radius;
        return l;
    }

    /// <summary>
    /// Passing true to FindAction throws for an unknown action instead of returning null.
    /// </summary>
    static InputActionReference ActionRef(string action) => InputActionReference.Create(InputSystem.actions.FindAction(action, true));
}
