// Stand-in for Unity's Input System (UnityEngine.InputSystem): actions from the .inputactions JSON reading host-set controls, overrides, rebinding, PlayerInput.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Emulates the Input System with control values that the host sets, not with devices.
    /// SetControl stores a value under a normalized path. Each frame's update, hooked to
    /// Engine.BeforeFrame, makes every action of every asset created so far re-evaluate its
    /// bindings and record its presses and releases by update count, which the WasPressed and
    /// WasReleased queries compare against. Assets are read from the .inputactions JSON, and
    /// binding overrides live on the maps' bindings and are saved and loaded as JSON. A SetControl
    /// above zero lets each enabled PlayerInput switch scheme by device, and one past the press
    /// point completes the first pending rebinding that accepts it. Action types are only Value and
    /// Button; the Input System also has PassThrough.
    /// </summary>
    public enum InputActionType { Value, Button }

    public static class InputSystem
    {
        /// <summary>File name of the project-wide actions, next to the game's assembly.</summary>
        public const string ActionsFile = "InputSystem_Actions.inputactions";
        public const float ButtonPressPoint = 0.5f, ButtonReleasePoint = 0.375f;

        static readonly Dictionary<string, Vector2> values = new Dictionary<string, Vector2>();
        static readonly HashSet<string> vectorControls = new HashSet<string>();
        internal static readonly List<InputActionAsset> assets = new List<InputActionAsset>();
        internal static readonly List<InputActionRebindingExtensions.RebindingOperation> rebinds = new List<InputActionRebindingExtensions.RebindingOperation>();
        /// <summary>Counts input updates (one per frame, at Engine.BeforeFrame): the "frame" of WasPressedThisFrame.</summary>
        internal static int updateCount;
        static InputActionAsset projectActions;
        static bool loaded;

        static InputSystem() => Engine.BeforeFrame += Update;
        internal static void Hook() { }

        /// <summary>The project-wide actions, loaded (and enabled) from InputSystem_Actions.inputactions on first use.</summary>
        public static InputActionAsset actions
        {
            get
            {
                if (!loaded)
                {
                    string file = Path.Combine(AppContext.BaseDirectory, ActionsFile);
                    if (!File.Exists(file)) throw new FileNotFoundException("Project-wide input actions not found", file);
                    projectActions = InputActionAsset.FromJson(File.ReadAllText(file));
                    projectActions.name = Path.GetFileNameWithoutExtension(ActionsFile);
                    projectActions.Enable();
                    loaded = true;
                }
                return projectActions;
            }
            set { projectActions = value; loaded = true; }
        }

        /// <summary>Sets a button, key or axis (host-facing), e.g. SetControl("&lt;Keyboard&gt;/space", 1). It keeps
        /// the value until changed.</summary>
        public static void SetControl(string controlPath, float value) => Set(controlPath, new Vector2(value, 0f), false);
        /// <summary>Sets a stick or dpad (host-facing), e.g. SetControl("&lt;Gamepad&gt;/leftStick", new Vector2(1, 0)).</summary>
        public static void SetControl(string controlPath, Vector2 value) => Set(controlPath, value, true);
        /// <summary>Returns every control to rest (host-facing).</summary>
        public static void ReleaseAll() { values.Clear(); vectorControls.Clear(); }
        /// <summary>A fresh input system (host-facing): controls released, rebinds dropped, actions reloaded from the file.</summary>
        public static void Reset()
        {
            ReleaseAll();
            rebinds.Clear();
            assets.Clear();
            projectActions = null; loaded = false;
        }

        static void Set(string controlPath, Vector2 value, bool isVector)
        {
            string key = Normalize(controlPath);
            values[key] = value;
            if (isVector) vectorControls.Add(key); else vectorControls.Remove(key);
            float magnitude = isVector ? value.magnitude : Math.Abs(value.x);
            if (magnitude > 0f)
            {
                string device = key.Split('/')[0];
                foreach (PlayerInput p in PlayerInput.enabledInputs.ToList()) p.DeviceUsed(device);
            }
            if (magnitude > ButtonPressPoint)
                foreach (var op in rebinds.ToList()) if (op.TryComplete(controlPath, isVector)) break;
        }

        static void Update()
        {
            updateCount++;
            foreach (InputActionAsset a in assets.ToList())
                foreach (InputActionMap m in a.actionMaps)
                    foreach (InputAction act in m.actions) act.UpdateFrame();
        }

        /// <summary>"&lt;Keyboard&gt;/space" and "/Keyboard/space" both become "keyboard/space".</summary>
        internal static string Normalize(string path) =>
            (path ?? "").Trim().Replace("<", "").Replace(">", "").TrimStart('/').ToLowerInvariant();
        /// <summary>The binding form of a control path: "&lt;Keyboard&gt;/space".</summary>
        internal static string BindingPath(string path)
        {
            string p = (path ?? "").Trim().TrimStart('/');
            if (p.StartsWith("<")) return p;
            int slash = p.IndexOf('/');
            return slash < 0 ? "<" + p + ">" : "<" + p.Substring(0, slash) + ">" + p.Substring(slash);
        }

        static readonly string[] directions = { "up", "down", "left", "right" };
        static readonly HashSet<string> vectorLeaves = new HashSet<string> { "leftstick", "rightstick", "dpad", "stick", "hatswitch", "delta", "scroll", "position" };

        /// <summary>A control's current value: x alone for buttons and axes; sticks and dpads may be set whole or by
        /// their direction buttons, and their parts (x, y, up, down, left, right) read from the whole.</summary>
        internal static Vector2 Read(string path, out bool isVector)
        {
            string p = Normalize(path);
            if (values.TryGetValue(p, out Vector2 v)) { isVector = vectorControls.Contains(p); return v; }
            int slash = p.LastIndexOf('/');
            string leaf = slash < 0 ? p : p.Substring(slash + 1);
            isVector = vectorLeaves.Contains(leaf);
            if (isVector) return Vector(p);
            string parent = slash > 0 ? p.Substring(0, slash) : "";
            if ((leaf == "x" || leaf == "y" || directions.Contains(leaf)) && vectorLeaves.Contains(parent.Substring(parent.LastIndexOf('/') + 1)))
            {
                Vector2 pv = Vector(parent);
                float f = leaf switch
                {
                    "x" => pv.x, "y" => pv.y, "up" => Math.Max(0f, pv.y), "down" => Math.Max(0f, -pv.y),
                    "left" => Math.Max(0f, -pv.x), _ => Math.Max(0f, pv.x),
                };
                return new Vector2(f, 0f);
            }
            return Vector2.zero;
        }
        static Vector2 Vector(string p)
        {
            if (values.TryGetValue(p, out Vector2 v) && vectorControls.Contains(p)) return v;
            float Part(string d) => values.TryGetValue(p + "/" + d, out Vector2 x) ? x.x : 0f;
            return new Vector2(Part("right") - Part("left"), Part("up") - Part("down"));
        }
        internal static float Magnitude(Vector2 v, bool isVector) => isVector ? v.magnitude : Math.Abs(v.x);
    }

    /// <summary>Human-readable names of control paths, as the Input System shows them (short names where it has them).</summary>
    public static class InputControlPath
    {
        static readonly Dictionary<string, string> names = new Dictionary<string, string>
        {
            ["gamepad/buttonsouth"] = "A", ["gamepad/buttoneast"] = "B", ["gamepad/buttonwest"] = "X", ["gamepad/buttonnorth"] = "Y",
            ["gamepad/start"] = "Start", ["gamepad/select"] = "Select", ["gamepad/leftshoulder"] = "LB", ["gamepad/rightshoulder"] = "RB",
            ["gamepad/lefttrigger"] = "LT", ["gamepad/righttrigger"] = "RT", ["gamepad/leftstick"] = "LS", ["gamepad/rightstick"] = "RS",
            ["gamepad/leftstickpress"] = "LSB", ["gamepad/rightstickpress"] = "RSB", ["gamepad/dpad"] = "D-Pad",
            ["mouse/leftbutton"] = "LMB", ["mouse/rightbutton"] = "RMB", ["mouse/middlebutton"] = "MMB",
            ["keyboard/leftctrl"] = "Left Control", ["keyboard/rightctrl"] = "Right Control", ["keyboard/ctrl"] = "Control",
            ["keyboard/semicolon"] = ";", ["keyboard/comma"] = ",", ["keyboard/period"] = ".", ["keyboard/slash"] = "/",
            ["keyboard/backslash"] = "\\", ["keyboard/backquote"] = "`", ["keyboard/quote"] = "'", ["keyboard/minus"] = "-",
            ["keyboard/equals"] = "=", ["keyboard/leftbracket"] = "[", ["keyboard/rightbracket"] = "]",
        };
        /// <summary>
        /// Unlike the Input System, this stub never names the device. The Input System's
        /// ToHumanReadableString adds the device in brackets by default ("Button South [Gamepad]")
        /// and uses short names only when asked. Here the table's short names are used, and other
        /// names are split into words. For example, "&lt;Gamepad&gt;/buttonSouth" gives "A",
        /// "&lt;Keyboard&gt;/space" gives "Space", and "&lt;Gamepad&gt;/leftStick/up" gives "LS
        /// Up".
        /// </summary>
        public static string ToHumanReadableString(string path)
        {
            string p = InputSystem.Normalize(path);
            if (p.Length == 0) return "";
            if (names.TryGetValue(p, out string n)) return n;
            string[] parts = InputSystem.BindingPath(path).Split('/');
            if (parts.Length < 2) return parts[0].Trim('<', '>');
            string leaf = parts[parts.Length - 1];
            if (parts.Length > 2)
            {
                string parent = string.Join("/", parts.Take(parts.Length - 1));
                return ToHumanReadableString(parent) + " " + Words(leaf);
            }
            if (leaf.StartsWith("digit") && leaf.Length == 6) return leaf.Substring(5);
            if (leaf.StartsWith("numpad") && leaf.Length == 7 && char.IsDigit(leaf[6])) return "Numpad " + leaf.Substring(6);
            return Words(leaf);
        }
        /// <summary>"leftShift" → "Left Shift", "a" → "A", "f1" → "F1".</summary>
        static string Words(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (i > 0 && char.IsUpper(s[i]) && !char.IsUpper(s[i - 1])) sb.Append(' ');
                sb.Append(i == 0 ? char.ToUpperInvariant(s[i]) : s[i]);
            }
            return sb.ToString();
        }
    }

    public struct InputBinding
    {
        public string name, path, overridePath, groups, action, interactions, processors;
        public bool isComposite, isPartOfComposite;
        public Guid id;
        internal InputAction owner;
        internal int index;
        public string effectivePath => overridePath ?? path;
        public static InputBinding MaskByGroup(string group) => new InputBinding { groups = group };
        /// <summary>The control's display name ("Space", "A", "Left Shift"); a composite shows its parts ("W/A/S/D").</summary>
        public string ToDisplayString() =>
            isComposite && owner != null ? owner.GetBindingDisplayString(index) : InputControlPath.ToHumanReadableString(effectivePath);
        internal bool InGroup(string group) =>
            string.IsNullOrEmpty(group) || (groups ?? "").Split(';').Any(g => string.Equals(g.Trim(), group, StringComparison.OrdinalIgnoreCase));
        public override string ToString() => $"{action}:{effectivePath}" + (string.IsNullOrEmpty(groups) ? "" : $" [{groups}]");
    }

    public struct InputControlScheme
    {
        public string name, bindingGroup;
        /// <summary>Device layouts in the scheme, e.g. "&lt;Keyboard&gt;".</summary>
        public IReadOnlyList<string> devices;
        internal bool Has(string device) => devices != null && devices.Any(d => InputSystem.Normalize(d) == device);
    }

    public class InputActionAsset : Object, IEnumerable<InputAction>
    {
        internal readonly List<InputActionMap> maps = new List<InputActionMap>();
        internal readonly List<InputControlScheme> schemes = new List<InputControlScheme>();
        public IReadOnlyList<InputActionMap> actionMaps => maps;
        public IReadOnlyList<InputControlScheme> controlSchemes => schemes;

        public InputActionAsset() { InputSystem.Hook(); InputSystem.assets.Add(this); }

        /// <summary>Reads the .inputactions JSON: maps with actions and bindings, and control schemes.</summary>
        public static InputActionAsset FromJson(string json)
        {
            var asset = new InputActionAsset();
            using JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            JsonElement root = doc.RootElement;
            asset.name = Str(root, "name");
            if (root.TryGetProperty("maps", out JsonElement maps))
                foreach (JsonElement m in maps.EnumerateArray())
                {
                    var map = new InputActionMap(Str(m, "name")) { asset = asset };
                    map.id = Id(m, map.name);
                    if (m.TryGetProperty("actions", out JsonElement acts))
                        foreach (JsonElement a in acts.EnumerateArray())
                        {
                            Enum.TryParse(Str(a, "type") ?? "Value", true, out InputActionType type);
                            var action = new InputAction(Str(a, "name"), type, expectedControlType: Str(a, "expectedControlType")) { actionMap = map };
                            action.id = Id(a, map.name + "/" + action.name);
                            map.actionList.Add(action);
                        }
                    if (m.TryGetProperty("bindings", out JsonElement binds))
                        foreach (JsonElement b in binds.EnumerateArray())
                        {
                            var binding = new InputBinding
                            {
                                name = Str(b, "name") ?? "", path = Str(b, "path") ?? "", groups = Str(b, "groups") ?? "",
                                action = Str(b, "action") ?? "", interactions = Str(b, "interactions") ?? "", processors = Str(b, "processors") ?? "",
                                isComposite = Bool(b, "isComposite"), isPartOfComposite = Bool(b, "isPartOfComposite"),
                            };
                            binding.id = Id(b, map.name + "#" + map.bindingList.Count);
                            map.bindingList.Add(binding);
                        }
                    asset.maps.Add(map);
                }
            if (root.TryGetProperty("controlSchemes", out JsonElement schemes))
                foreach (JsonElement s in schemes.EnumerateArray())
                    asset.schemes.Add(new InputControlScheme
                    {
                        name = Str(s, "name"), bindingGroup = Str(s, "bindingGroup") ?? Str(s, "name"),
                        devices = s.TryGetProperty("devices", out JsonElement ds) ? ds.EnumerateArray().Select(d => Str(d, "devicePath")).ToList() : new List<string>(),
                    });
            return asset;
        }
        static string Str(JsonElement e, string prop) =>
            e.TryGetProperty(prop, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
        static bool Bool(JsonElement e, string prop) => e.TryGetProperty(prop, out JsonElement v) && v.ValueKind == JsonValueKind.True;
        /// <summary>The "id" given in the file, or a stable one made from the item's place.</summary>
        static Guid Id(JsonElement e, string place) =>
            Guid.TryParse(Str(e, "id"), out Guid g) ? g : new Guid(MD5.HashData(Encoding.UTF8.GetBytes(place)));

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            InputActionMap m = maps.FirstOrDefault(x => string.Equals(x.name, nameOrId, StringComparison.OrdinalIgnoreCase) || x.id.ToString() == nameOrId.Trim('{', '}'));
            if (m == null && throwIfNotFound) throw new ArgumentException($"Cannot find action map '{nameOrId}' in '{name}'");
            return m;
        }
        /// <summary>Finds "Action" in any map, or "Map/Action"; names are case-insensitive.</summary>
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            InputAction found = null;
            int slash = actionNameOrId?.IndexOf('/') ?? -1;
            if (slash > 0)
                found = FindActionMap(actionNameOrId.Substring(0, slash))?.FindAction(actionNameOrId.Substring(slash + 1));
            else if (actionNameOrId != null)
                found = maps.Select(m => m.FindAction(actionNameOrId)).FirstOrDefault(a => a != null);
            if (found == null && throwIfNotFound) throw new ArgumentException($"No action '{actionNameOrId}' in '{name}'");
            return found;
        }
        public void Enable() { foreach (InputActionMap m in maps) m.Enable(); }
        public IEnumerator<InputAction> GetEnumerator() => maps.SelectMany(m => m.actionList).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>The overrides as Unity writes them: {"bindings":[{"action":"Map/Action","id":"…","path":"…",…}]}.</summary>
        public string SaveBindingOverridesAsJson()
        {
            var list = new List<Dictionary<string, string>>();
            foreach (InputActionMap m in maps)
                foreach (InputBinding b in m.bindingList)
                    if (b.overridePath != null)
                        list.Add(new Dictionary<string, string>
                        {
                            ["action"] = m.name + "/" + b.action, ["id"] = b.id.ToString(), ["path"] = b.overridePath,
                            ["interactions"] = "", ["processors"] = "",
                        });
            return JsonSerializer.Serialize(new Dictionary<string, object> { ["bindings"] = list },
                new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
        }
        /// <summary>Applies overrides saved by SaveBindingOverridesAsJson, matched by binding id; by default the
        /// existing overrides are dropped first.</summary>
        public void LoadBindingOverridesFromJson(string json, bool removeExisting = true)
        {
            if (removeExisting) RemoveAllBindingOverrides();
            using JsonDocument doc = JsonDocument.Parse(json);
            if (!doc.RootElement.TryGetProperty("bindings", out JsonElement binds)) return;
            foreach (JsonElement e in binds.EnumerateArray())
            {
                string path = Str(e, "path"), actionName = Str(e, "action");
                bool done = false;
                if (Guid.TryParse(Str(e, "id"), out Guid id))
                    foreach (InputActionMap m in maps)
                        for (int i = 0; i < m.bindingList.Count && !done; i++)
                            if (m.bindingList[i].id == id) { m.SetOverride(i, path); done = true; }
                if (!done) Debug.LogWarning($"Could not override binding as no existing binding was found with the id: {Str(e, "id")} ({actionName})");
            }
        }
        public void RemoveAllBindingOverrides() { foreach (InputActionMap m in maps) m.RemoveAllBindingOverrides(); }
    }

    public sealed class InputActionMap
    {
        internal readonly List<InputAction> actionList = new List<InputAction>();
        internal readonly List<InputBinding> bindingList = new List<InputBinding>();
        public string name { get; }
        public Guid id { get; internal set; }
        public InputActionAsset asset { get; internal set; }
        public InputActionMap(string name) { this.name = name; }
        public IReadOnlyList<InputAction> actions => actionList;
        public void Enable() { foreach (InputAction a in actionList) a.Enable(); }
        public void Disable() { foreach (InputAction a in actionList) a.Disable(); }
        public InputAction FindAction(string nameOrId, bool throwIfNotFound = false)
        {
            InputAction a = actionList.FirstOrDefault(x => string.Equals(x.name, nameOrId, StringComparison.OrdinalIgnoreCase) || x.id.ToString() == nameOrId.Trim('{', '}'));
            if (a == null && throwIfNotFound) throw new ArgumentException($"Cannot find action '{nameOrId}' in map '{name}'");
            return a;
        }
        internal void SetOverride(int mapIndex, string path) { InputBinding b = bindingList[mapIndex]; b.overridePath = path; bindingList[mapIndex] = b; }
        public void RemoveAllBindingOverrides() { for (int i = 0; i < bindingList.Count; i++) SetOverride(i, null); }
        public override string ToString() => (asset != null ? asset.name + ":" : "") + name;
    }

    public sealed class InputAction
    {
        public string name { get; }
        public InputActionType type { get; }
        public string expectedControlType { get; set; }
        public Guid id { get; internal set; }
        public InputActionMap actionMap { get; internal set; }
        public bool enabled { get; private set; }
        /// <summary>Frame state, updated at each input update: the pressed state (with Unity's press and
        /// release points) and the updates in which it changed.</summary>
        bool pressed;
        int pressedAt = -1, releasedAt = -1, performedAt = -1;
        Vector2 lastValue;

        public InputAction(string name = null, InputActionType type = default, string binding = null, string interactions = null, string processors = null, string expectedControlType = null)
        {
            this.name = name; this.type = type; this.expectedControlType = expectedControlType;
            if (binding != null)
            {
                actionMap = new InputActionMap(null);
                actionMap.actionList.Add(this);
                actionMap.bindingList.Add(new InputBinding { path = binding, action = name, id = Guid.NewGuid() });
                InputSystem.Hook();
            }
        }

        IEnumerable<int> MapIndices() =>
            actionMap == null ? Enumerable.Empty<int>() :
            Enumerable.Range(0, actionMap.bindingList.Count).Where(i => string.Equals(actionMap.bindingList[i].action, name, StringComparison.OrdinalIgnoreCase));
        internal int MapIndex(int bindingIndex)
        {
            int[] idx = MapIndices().ToArray();
            if (bindingIndex < 0 || bindingIndex >= idx.Length) throw new ArgumentOutOfRangeException(nameof(bindingIndex), $"Binding index {bindingIndex} is out of range for action '{this}' with {idx.Length} bindings");
            return idx[bindingIndex];
        }
        /// <summary>This action's bindings, in the map's order (a composite is followed by its parts).</summary>
        public IReadOnlyList<InputBinding> bindings =>
            MapIndices().Select((mi, i) => { InputBinding b = actionMap.bindingList[mi]; b.owner = this; b.index = i; return b; }).ToList();

        /// <summary>As a button action without initial state check: a control already held when the action is
        /// enabled does not make a press.</summary>
        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            Evaluate(out float m);
            pressed = m >= InputSystem.ButtonPressPoint;
        }
        public void Disable() => enabled = false;

        bool IsVectorAction =>
            string.Equals(expectedControlType, "Vector2", StringComparison.OrdinalIgnoreCase) ||
            string.Equals(expectedControlType, "Stick", StringComparison.OrdinalIgnoreCase) ||
            string.Equals(expectedControlType, "Dpad", StringComparison.OrdinalIgnoreCase);

        /// <summary>The value of the most actuated binding (Unity's conflict resolution), and its magnitude.</summary>
        Vector2 Evaluate(out float magnitude)
        {
            magnitude = 0f;
            Vector2 best = Vector2.zero;
            IReadOnlyList<InputBinding> bs = bindings;
            for (int i = 0; i < bs.Count; i++)
            {
                InputBinding b = bs[i];
                if (b.isPartOfComposite) continue;
                Vector2 v; float m;
                if (b.isComposite) { v = Composite(bs, i); m = v.magnitude; }
                else
                {
                    if (string.IsNullOrEmpty(b.effectivePath)) continue;
                    v = InputSystem.Read(b.effectivePath, out bool isVector);
                    m = InputSystem.Magnitude(v, isVector);
                    if (!isVector && IsVectorAction) v = new Vector2(v.x, 0f);
                }
                if (m > magnitude) { magnitude = m; best = v; }
            }
            return best;
        }
        /// <summary>2DVector (up/down/left/right; mode 0 digital normalized, 1 digital, 2 analog) and 1DAxis (negative/positive).</summary>
        static Vector2 Composite(IReadOnlyList<InputBinding> bs, int at)
        {
            string path = bs[at].effectivePath ?? "";
            string kind = path.Split('(')[0].Trim().ToLowerInvariant();
            int mode = 0;
            int mi = path.IndexOf("mode=", StringComparison.OrdinalIgnoreCase);
            if (mi >= 0) int.TryParse(new string(path.Substring(mi + 5).TakeWhile(char.IsDigit).ToArray()), out mode);
            var parts = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);
            for (int i = at + 1; i < bs.Count && bs[i].isPartOfComposite; i++)
            {
                if (string.IsNullOrEmpty(bs[i].effectivePath)) continue;
                float m = InputSystem.Magnitude(InputSystem.Read(bs[i].effectivePath, out bool vec), vec);
                string n = bs[i].name ?? "";
                parts[n] = Math.Max(parts.TryGetValue(n, out float o) ? o : 0f, m);
            }
            float P(string n) => parts.TryGetValue(n, out float f) ? (mode == 2 ? f : f >= InputSystem.ButtonPressPoint ? 1f : 0f) : 0f;
            if (kind == "1daxis" || kind == "axis") return new Vector2(P("positive") - P("negative"), 0f);
            var v = new Vector2(P("right") - P("left"), P("up") - P("down"));
            return mode == 0 ? v.normalized : v;
        }

        /// <summary>Once per input update: the pressed state and the frames at which it changed. A disabled action
        /// follows its controls silently, so enabling it while a control is held does not make a press.</summary>
        internal void UpdateFrame()
        {
            Vector2 v = Evaluate(out float m);
            bool was = pressed;
            pressed = was ? m >= InputSystem.ButtonReleasePoint : m >= InputSystem.ButtonPressPoint;
            if (!enabled) { lastValue = v; return; }
            if (pressed && !was) pressedAt = InputSystem.updateCount;
            if (!pressed && was) releasedAt = InputSystem.updateCount;
            if (type == InputActionType.Button ? pressed && !was : v != lastValue && m > 0f) performedAt = InputSystem.updateCount;
            lastValue = v;
        }

        /// <summary>The current value (float for buttons and axes, Vector2 for Vector2 actions); default while disabled.</summary>
        public T ReadValue<T>() where T : struct
        {
            Vector2 v = enabled ? Evaluate(out _) : Vector2.zero;
            object result;
            if (typeof(T) == typeof(Vector2)) result = v;
            else if (typeof(T) == typeof(Vector3)) result = (Vector3)v;
            else if (typeof(T) == typeof(float) && !IsVectorAction) result = v.x;
            else throw new InvalidOperationException($"Cannot read value of type '{typeof(T).Name}' from action '{this}' (value type is '{(IsVectorAction ? "Vector2" : "float")}')");
            return (T)result;
        }
        public bool IsPressed()
        {
            if (!enabled) return false;
            Evaluate(out float m);
            return m >= (pressed ? InputSystem.ButtonReleasePoint : InputSystem.ButtonPressPoint);
        }
        public bool WasPressedThisFrame() => enabled && pressedAt == InputSystem.updateCount;
        public bool WasReleasedThisFrame() => enabled && releasedAt == InputSystem.updateCount;
        public bool WasPressedThisDynamicUpdate() => WasPressedThisFrame();

        /// <summary>"Map/Action[/Keyboard/space,/Gamepad/buttonSouth]", as Unity prints an action with its controls.</summary>
        public override string ToString()
        {
            string s = name ?? "<Unnamed>";
            if (!string.IsNullOrEmpty(actionMap?.name)) s = actionMap.name + "/" + s;
            var controls = bindings.Where(b => !b.isComposite && !string.IsNullOrEmpty(b.effectivePath))
                .Select(b => "/" + b.effectivePath.Replace("<", "").Replace(">", "").TrimStart('/')).ToList();
            return controls.Count > 0 ? s + "[" + string.Join(",", controls) + "]" : s;
        }
    }

    public class InputActionReference : Object
    {
        public InputActionAsset asset { get; private set; }
        public InputAction action { get; private set; }
        /// <summary>A reference to an action (host-facing, as in Unity).</summary>
        public static InputActionReference Create(InputAction action)
        {
            var r = new InputActionReference();
            r.Set(action);
            return r;
        }
        public void Set(InputAction action)
        {
            this.action = action;
            asset = action?.actionMap?.asset;
            name = action == null ? null : action.actionMap?.name + "/" + action.name;
        }
        public static implicit operator InputAction(InputActionReference reference) => reference?.action;
        public override string ToString() => asset != null ? asset.name + ":" + name : name;
    }

    public static class InputActionRebindingExtensions
    {
        public static RebindingOperation PerformInteractiveRebinding(this InputAction action, int bindingIndex = -1)
        {
            var op = new RebindingOperation().WithAction(action);
            return bindingIndex >= 0 ? op.WithTargetBinding(bindingIndex) : op;
        }
        /// <summary>A binding's display string; for a composite its parts joined (2DVector: up/left/down/right).</summary>
        public static string GetBindingDisplayString(this InputAction action, int bindingIndex)
        {
            IReadOnlyList<InputBinding> bs = action.bindings;
            InputBinding b = bs[bindingIndex];
            if (!b.isComposite) return InputControlPath.ToHumanReadableString(b.effectivePath);
            var parts = new List<InputBinding>();
            for (int i = bindingIndex + 1; i < bs.Count && bs[i].isPartOfComposite; i++) parts.Add(bs[i]);
            string[] order = { "up", "left", "down", "right", "negative", "positive" };
            return string.Join("/", parts.OrderBy(p => Array.IndexOf(order, (p.name ?? "").ToLowerInvariant()) is int k && k >= 0 ? k : 99)
                .Select(p => InputControlPath.ToHumanReadableString(p.effectivePath)));
        }
        public static void ApplyBindingOverride(this InputAction action, int bindingIndex, string path) =>
            action.actionMap.SetOverride(action.MapIndex(bindingIndex), path);

        /// <summary>Waits for the host's next control actuated past the press point (InputSystem.SetControl) and
        /// makes it the target binding's override path.</summary>
        public sealed class RebindingOperation : IDisposable
        {
            public InputAction action { get; private set; }
            public InputBinding? bindingMask { get; private set; }
            public string expectedControlType { get; private set; }
            public bool started { get; private set; }
            public bool completed { get; private set; }
            public bool canceled { get; private set; }
            /// <summary>The path of the control that completed the operation, e.g. "&lt;Keyboard&gt;/k".</summary>
            public string selectedControlPath { get; private set; }
            int target = -1;
            Action<RebindingOperation> onComplete;

            public RebindingOperation WithAction(InputAction action) { this.action = action; return this; }
            public RebindingOperation WithBindingGroup(string group) => WithBindingMask(InputBinding.MaskByGroup(group));
            public RebindingOperation WithBindingMask(InputBinding? mask) { bindingMask = mask; return this; }
            public RebindingOperation WithTargetBinding(int bindingIndex) { target = bindingIndex; return this; }
            public RebindingOperation OnComplete(Action<RebindingOperation> callback) { onComplete = callback; return this; }

            public RebindingOperation Start()
            {
                if (started && !completed && !canceled) return this;
                if (action == null) throw new InvalidOperationException("Must set action to rebind");
                if (action.enabled) throw new InvalidOperationException($"Cannot rebind action '{action}' while it is enabled");
                IReadOnlyList<InputBinding> bs = action.bindings;
                if (target < 0)
                {
                    target = 0;
                    for (int i = 0; i < bs.Count; i++)
                        if (!bs[i].isComposite && (bindingMask == null || bs[i].InGroup(bindingMask.Value.groups))) { target = i; break; }
                }
                if (target >= bs.Count) throw new ArgumentOutOfRangeException(nameof(target), $"Binding index {target} is out of range for action '{action}'");
                if (expectedControlType == null)
                    expectedControlType = bs[target].isPartOfComposite ? "Button" : !string.IsNullOrEmpty(action.expectedControlType) ? action.expectedControlType : action.type == InputActionType.Button ? "Button" : null;
                started = true; completed = canceled = false;
                InputSystem.rebinds.Add(this);
                return this;
            }
            internal bool TryComplete(string controlPath, bool isVector)
            {
                if (!started || completed || canceled) return false;
                string p = InputSystem.Normalize(controlPath);
                bool wantsVector = expectedControlType != null && new[] { "vector2", "stick", "dpad" }.Contains(expectedControlType.ToLowerInvariant());
                if (expectedControlType != null && wantsVector != isVector) return false;
                selectedControlPath = InputSystem.BindingPath(controlPath);
                action.ApplyBindingOverride(target, selectedControlPath);
                completed = true;
                InputSystem.rebinds.Remove(this);
                onComplete?.Invoke(this);
                return true;
            }
            public void Cancel()
            {
                if (!started || completed || canceled) return;
                canceled = true;
                InputSystem.rebinds.Remove(this);
            }
            public void Dispose() { if (started && !completed) Cancel(); }
        }
    }

    /// <summary>The player's input component: holds the actions and the current control scheme, which follows the
    /// device last actuated (auto-switch), raising controlsChangedEvent on a change.</summary>
    public class PlayerInput : MonoBehaviour
    {
        [Serializable] public class ControlsChangedEvent : UnityEvent<PlayerInput> { }

        internal static readonly List<PlayerInput> enabledInputs = new List<PlayerInput>();
        [SerializeField] InputActionAsset m_Actions;
        [SerializeField] ControlsChangedEvent m_ControlsChangedEvent = new ControlsChangedEvent();
        public string defaultControlScheme;
        public bool neverAutoSwitchControlSchemes;
        [NonSerialized] string scheme;

        /// <summary>The actions the player uses (the project-wide ones unless set).</summary>
        public InputActionAsset actions { get => m_Actions ??= InputSystem.actions; set => m_Actions = value; }
        public ControlsChangedEvent controlsChangedEvent => m_ControlsChangedEvent ??= new ControlsChangedEvent();
        /// <summary>Starts as defaultControlScheme, else the asset's first scheme.</summary>
        public string currentControlScheme => scheme ??= !string.IsNullOrEmpty(defaultControlScheme) ? defaultControlScheme : actions?.controlSchemes.FirstOrDefault().name;

        /// <summary>
        /// The Input System's version also takes the devices to pair with the scheme. This one
        /// pairs no devices. It only records the name, which may be one the asset does not define,
        /// and raises controlsChangedEvent.
        /// </summary>
        public bool SwitchCurrentControlScheme(string controlScheme)
        {
            if (controlScheme == null || controlScheme == currentControlScheme) return controlScheme != null;
            scheme = controlScheme;
            controlsChangedEvent.Invoke(this);
            return true;
        }
        internal void DeviceUsed(string device)
        {
            if (neverAutoSwitchControlSchemes) return;
            InputActionAsset a = actions;
            string s = a?.controlSchemes.FirstOrDefault(c => c.Has(device)).name;
            if (s == null && (a == null || a.controlSchemes.Count == 0))
                s = device == "gamepad" ? "Gamepad" : device == "keyboard" || device == "mouse" ? "Keyboard&Mouse" : null;
            if (s != null) SwitchCurrentControlScheme(s);
        }

        void OnEnable() { if (!enabledInputs.Contains(this)) enabledInputs.Add(this); }
        void OnDisable() => enabledInputs.Remove(this);
    }
}
