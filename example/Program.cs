// The host: starts the game from its boot scene on the stand-in engine and plays it from typed lines.
//   N [Action[=x[,y]] ...]          hold those input actions for N frames (all others released)
//   click <object> <method> [arg]   call a public method on a component of that object, as a UI control does
//   quit                            stop (so do the end of input and the game's Application.Quit)
// After each line one status line is printed: scene, player, currencies, the running course.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : null);
        Console.WriteLine(Status());
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (!RunCommand(line)) break;
            Console.WriteLine(Status());
        }
        PlayerPrefs.Save();   // as Unity does when the application quits
        return Engine.Errors.Count == 0 ? 0 : 1;
    }

    /// <summary>A fresh start: the run's data folder (the argument if given, else UNITY_PERSISTENT_DATA_PATH if
    /// set, else a folder of the run's own), a running Steam client, the scenes registered and the boot scene loaded.</summary>
    public static void Start(string dataPath = null)
    {
        if (!string.IsNullOrEmpty(dataPath)) Environment.SetEnvironmentVariable(Application.PersistentDataPathVariable, dataPath);
        Steamworks.SteamStandIn.Reset();
        Steamworks.SteamStandIn.ClientRunning = true;
        Steamworks.SteamStandIn.AccountId = 76561197960287930UL;
        Engine.Reset();
        InputSystem.Reset();
        Scenes.RegisterAll();
        SceneManager.LoadNow(Scenes.Boot);
    }

    /// <summary>Runs one typed line; false means quit.</summary>
    public static bool RunCommand(string line)
    {
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        if (w[0] == "quit") return false;
        if (w[0] == "click")
        {
            try { Click(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); }
            catch (Exception ex) when (ex is ArgumentException || ex is IndexOutOfRangeException) { Console.Error.WriteLine("click: " + ex.Message); }
            return true;
        }
        int frames = int.Parse(w[0], CultureInfo.InvariantCulture);
        InputSystem.ReleaseAll();
        foreach (string control in w.Skip(1)) Press(control);
        Engine.Run(frames);
        return true;
    }

    /// <summary>"Jump" presses the action's keyboard key; "Move=1,0" pushes its gamepad stick.</summary>
    static void Press(string control)
    {
        string[] kv = control.Split('=');
        InputAction action = InputSystem.actions.FindAction(kv[0], true);
        float[] v = kv.Length > 1 ? kv[1].Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray() : new[] { 1f };
        if (v.Length > 1)
        {
            var stick = action.bindings.First(b => b.path != null && b.path.StartsWith("<Gamepad>"));
            InputSystem.SetControl(stick.path, new Vector2(v[0], v[1]));
        }
        else
        {
            var key = action.bindings.First(b => b.path != null && b.path.StartsWith("<Keyboard>"));
            InputSystem.SetControl(key.path, v[0]);
        }
    }

    /// <summary>As the event system would on a button press: the named object's component that has the method.</summary>
    public static object Click(string objectName, string method, string argument = null)
    {
        GameObject go = GameObject.Find(objectName) ?? throw new ArgumentException("no active object named " + objectName);
        foreach (Component c in go.GetComponents<Component>())
        {
            MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (argument == null ? 0 : 1));
            if (m == null) continue;
            object[] a = argument == null ? null : new[] { Convert(argument, m.GetParameters()[0].ParameterType) };
            try { return m.Invoke(c, a); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); return null; }
        }
        throw new ArgumentException($"no public {method} on {objectName}");
    }

    static object Convert(string s, Type t) =>
        t.IsEnum ? Enum.Parse(t, s, true) : System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);

    /// <summary>scene | player position, velocity, ground | currencies | running course and its time.</summary>
    public static string Status()
    {
        var inv = CultureInfo.InvariantCulture;
        string s = "[" + SceneManager.GetActiveScene().name + "]";
        Movement p = Scenes.Player;
        if (p != null && p.gameObject.activeInHierarchy)
        {
            Vector3 pos = p.transform.position;
            Vector2 vel = p.GetComponent<Rigidbody2D>().linearVelocity;
            s += string.Format(inv, " pos=({0:0.0},{1:0.0}) vel=({2:0.0},{3:0.0}) {4}", pos.x, pos.y, vel.x, vel.y,
                p.onGround ? "ground" : p.OnWall ? "wall" : "air");
        }
        if (globalStats.currencyLookup != null)
            s += " |" + string.Concat(globalStats.currencyLookup.Where(c => c.Key == globalStats.Currencies.Cash || c.Value != 0)
                .Select(c => " " + c.Key + "=" + c.Value.ToString("0.##", inv)));
        courseScript course = Singleton<CurrencyDisplayController>.Instance != null ? Singleton<CurrencyDisplayController>.Instance.currentCourse : null;
        if (course != null) s += " | course=" + course.name + " time=" + course.currentTimeDisplay.text;
        if (Engine.Errors.Count > 0) s += " | errors=" + Engine.Errors.Count;
        return s;
    }
}
