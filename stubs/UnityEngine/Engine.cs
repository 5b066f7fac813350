// Stand-in for the Unity engine's player loop (not part of Unity's API): the host steps it one frame at
// a time. Lifecycle messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable,
// OnDestroy) honour [DefaultExecutionOrder]; coroutines, Invoke and delayed Destroy run on scaled time;
// the 2D physics step runs at Time.fixedDeltaTime. Also holds Time, Debug, Coroutine and the yield
// instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static bool loading;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string name, float due, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(float due, Action act)> scheduled = new List<(float, Action)>();
        static float fixedAccumulator;

        /// <summary>Errors thrown by scripts: logged and collected, as Unity logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Raised at the start of each frame, before any script runs (the input update).</summary>
        public static event Action BeforeFrame;
        /// <summary>Raised after the scripts' Update each frame (tweens advance here).</summary>
        public static event Action AfterUpdate;

        /// <summary>Runs one frame of the given unscaled length (default 1/60 s).</summary>
        public static void Step(float dt = 1f / 60f)
        {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = Math.Min(dt, Time.maximumDeltaTime) * Time.timeScale;
            BeforeFrame?.Invoke();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                float frameDelta = Time.deltaTime;
                // Only deltaTime switches to the fixed step here; Time.time keeps the previous
                // frame's value through FixedUpdate, while Unity's Time.time gives fixedTime
                // inside FixedUpdate.
                Time.deltaTime = Time.fixedDeltaTime;
                Time.inFixedTimeStep = true;
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                ResumeCoroutines(c => c.waiting is WaitForFixedUpdate);
                Time.inFixedTimeStep = false;
                Time.deltaTime = frameDelta;
                RunStarts();
            }
            Time.time += Time.deltaTime;
            Time.unscaledTime += dt;
            Time.realtimeSinceStartup += dt;
            Time.frameCount++;
            Broadcast("Update");
            AfterUpdate?.Invoke();
            RunInvokes();
            ResumeCoroutines(ReadyInUpdate);
            Broadcast("LateUpdate");
            Renderer.UpdateVisibility();
            ResumeCoroutines(c => c.waiting is WaitForEndOfFrame);
            FlushDestroy();
            SceneManager.LoadPending();
        }

        /// <summary>Runs the given number of frames.</summary>
        public static void Run(int frames, float dt = 1f / 60f) { for (int i = 0; i < frames; i++) Step(dt); }

        /// <summary>Destroys every object and resets the clock (a fresh engine for each test or run).</summary>
        public static void Reset()
        {
            foreach (GameObject g in roots.ToList()) DestroyNow(g);
            roots.Clear(); pendingDestroy.Clear(); coroutines.Clear(); invokes.Clear(); scheduled.Clear(); Errors.Clear();
            fixedAccumulator = 0f; loading = false;
            Time.Reset();
            Physics2D.Reset();
            Renderer.Reset();
            Application.ResetRecords();
        }

        // ---- object walks ----
        internal static IEnumerable<GameObject> AllObjects(bool includeInactive) =>
            roots.ToList().SelectMany(r => r.transform.SelfAndDescendants()).Select(t => t.gameObject)
                .Where(g => !g.destroyed && (includeInactive || g.activeInHierarchy));
        internal static IEnumerable<Component> AllComponents(bool includeInactive) =>
            AllObjects(includeInactive).SelectMany(g => g.components.ToList()).Where(c => !c.destroyed);
        /// <summary>The live components of one engine type on active objects, in the order they were made
        /// (physics and rendering walk these instead of the whole scene).</summary>
        internal static List<T> Active<T>() where T : Component
        {
            Registry<T>.all.RemoveAll(c => c.destroyed);
            return Registry<T>.all.Where(c => !(c.go is null) && c.go.activeInHierarchy).ToList();
        }
        internal static void Track<T>(T c) where T : Component => Registry<T>.all.Add(c);
        static class Registry<T> { internal static readonly List<T> all = new List<T>(); }
        static IEnumerable<MonoBehaviour> Ordered(IEnumerable<MonoBehaviour> mbs) =>
            mbs.Select((m, i) => (m, i)).OrderBy(p => ExecutionOrder(p.m.GetType())).ThenBy(p => p.i).Select(p => p.m);
        static readonly Dictionary<Type, int> orderCache = new Dictionary<Type, int>();
        static int ExecutionOrder(Type t)
        {
            // Only the [DefaultExecutionOrder] attribute counts here; Unity also applies the order
            // set in the project's Script Execution Order settings.
            if (!orderCache.TryGetValue(t, out int o))
                orderCache[t] = o = t.GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0;
            return o;
        }

        static void Broadcast(string method)
        {
            foreach (MonoBehaviour mb in Ordered(AllComponents(false).OfType<MonoBehaviour>()).ToList())
                if (mb.awoken && mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                    Call(mb, method);
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in Ordered(AllComponents(false).OfType<MonoBehaviour>()).ToList())
                if (mb.awoken && !mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
        }

        // ---- reflection calls ----
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methodCache.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methodCache[(t, name)] = m;
        }

        /// <summary>Calls a message method by name if the script has it; an exception is logged, as Unity does.</summary>
        public static void Call(MonoBehaviour mb, string method, object arg = null) => Call(mb, method, arg, true);
        internal static void Call(MonoBehaviour mb, string method, object arg, bool startCoroutine)
        {
            MethodInfo m = FindMethod(mb.GetType(), method);
            if (m == null) return;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (startCoroutine && result is IEnumerator e) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException); }
        }
        internal static void Report(Exception ex)
        {
            Errors.Add(ex);
            Console.Error.WriteLine("Exception: " + ex);
        }

        /// <summary>Sends a message to every script on the object (SendMessage, physics and animation events).</summary>
        public static void SendMessage(GameObject go, string method, object arg)
        {
            if (go == null) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (mb.awoken && !mb.destroyed) Call(mb, method, arg);
        }

        // ---- lifecycle ----
        internal static void ComponentAdded(Component c)
        {
            if (loading || !(c is MonoBehaviour mb) || !c.gameObject.activeInHierarchy) return;
            Awaken(mb);
        }
        static void Awaken(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        /// <summary>Wakes everything a scene builder or Instantiate made, in execution order.</summary>
        internal static void AwakenTree(IEnumerable<GameObject> gos)
        {
            var mbs = gos.SelectMany(g => g.transform.SelfAndDescendants()).Select(t => t.gameObject)
                         .Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour mb in Ordered(mbs).ToList()) Awaken(mb);
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (loading) return;
            var affected = new List<GameObject>();
            void Walk(Transform t)
            {
                affected.Add(t.gameObject);
                foreach (Transform ch in t.children.ToList()) if (ch.gameObject.activeSelf) Walk(ch);
            }
            Walk(go.transform);
            var mbs = affected.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour mb in Ordered(mbs).ToList())
            {
                if (mb.destroyed) continue;
                if (nowActive)
                {
                    if (!mb.awoken) Awaken(mb);
                    else if (mb.enabled) Call(mb, "OnEnable");
                }
                else if (mb.awoken)
                {
                    StopAllCoroutines(mb);
                    if (mb.enabled) Call(mb, "OnDisable");
                }
            }
        }

        internal static void FlushDestroy()
        {
            var list = pendingDestroy.ToList();
            pendingDestroy.Clear();
            foreach (Object o in list) DestroyNow(o);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToList())
                    foreach (Component c in t.gameObject.components.ToList()) DestroyComponent(c, false);
                foreach (Transform t in go.transform.SelfAndDescendants().ToList()) t.gameObject.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c) DestroyComponent(c, true);
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c, bool detach)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb && mb.awoken)
            {
                StopAllCoroutines(mb);
                CancelInvoke(mb, null);
                if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
            }
            c.destroyed = true;
            if (detach) c.gameObject.components.Remove(c);
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, Vector3? position, bool worldPositionStays)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasLoading = loading;
            loading = true;
            GameObject copy = CloneTree(src, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, c.GetType());
            if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            if (position.HasValue) copy.transform.position = position.Value;
            loading = wasLoading;
            if (!loading) AwakenTree(new[] { copy });
            return original is GameObject ? copy : (Object)map[original];
        }
        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.activeSelfFlag = src.activeSelfFlag;
            map[src] = g; map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localScale = src.transform.localScale;
            g.transform.localRotation = src.transform.localRotation;
            foreach (Component c in src.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    var n = (Component)Activator.CreateInstance(c.GetType(), true);
                    g.Attach(n);
                    map[c] = n;
                }
            foreach (Transform ch in src.transform.children.ToList())
            {
                if (ch.gameObject.destroyed) continue;
                GameObject cc = CloneTree(ch.gameObject, map);
                roots.Remove(cc);
                cc.transform.SetParentRaw(g.transform);
            }
            return g;
        }
        static bool Serialized(FieldInfo f, bool engineType) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) &&
            (engineType || f.IsPublic || f.GetCustomAttribute<SerializeField>() != null);
        /// <summary>Copies what Unity serializes: a script's public and [SerializeField] fields, an engine
        /// component's whole state; references into the copied tree point at the copies.</summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map, Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f, engineType) && CopyValue(f.GetValue(from), map, engineType, out object v)) f.SetValue(to, v);
            }
        }
        static bool CopyValue(object v, Dictionary<object, object> map, bool engineType, out object result)
        {
            result = v;
            // A delegate is copied as it is and a null stays null. In Unity, a script's delegate
            // fields are not copied by Instantiate, and a null field of a [Serializable] class
            // comes back as a new instance.
            if (v == null || v is string || v is Delegate || v.GetType().IsValueType) return true;
            if (v is Object o) { result = map.TryGetValue(o, out object m) ? m : o; return true; }
            Type vt = v.GetType();
            if (vt.IsArray)
            {
                var a = (Array)v; var n = Array.CreateInstance(vt.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { CopyValue(a.GetValue(i), map, engineType, out object e); n.SetValue(e, i); }
                result = n; return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(vt);
                foreach (object e in (IList)v) { CopyValue(e, map, engineType, out object c); l.Add(c); }
                result = l; return true;
            }
            if (v is IDictionary d)
            {
                if (!engineType) return false;
                var n = (IDictionary)Activator.CreateInstance(vt);
                foreach (DictionaryEntry e in d) n[e.Key] = e.Value;
                result = n; return true;
            }
            if (vt.IsDefined(typeof(SerializableAttribute), false) && !vt.IsGenericType)
            {
                object n = Activator.CreateInstance(vt, true);
                CopyFields(v, n, map, vt);
                result = n; return true;
            }
            return engineType;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            // On an inactive object the coroutine is only marked done and returned, with no
            // message; Unity logs an error and does not start it.
            if (!owner.gameObject.activeInHierarchy) { c.done = true; return c; }
            coroutines.Add(c);
            Advance(c);
            return c;
        }
        static void Advance(Coroutine c)
        {
            c.waiting = null;
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Report(ex); more = false; c.stack.Clear(); break; }
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waiting = y ?? Coroutine.NextFrame;
                c.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
            c.done = true;
            coroutines.Remove(c);
        }
        static bool ReadyInUpdate(Coroutine c)
        {
            switch (c.waiting)
            {
                case WaitForFixedUpdate _: case WaitForEndOfFrame _: return false;
                case WaitForSeconds _: return Time.time >= c.resumeAt;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                // Any yield not matched above resumes here. Only a null yield is held back a
                // frame, by the frame check in ResumeCoroutines, so a value such as 0 yielded
                // during Start or Update resumes in that same frame's pass; Unity waits a frame
                // for it.
                default: return true;
            }
        }
        static void ResumeCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || !coroutines.Contains(c)) continue;
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                if (c.yieldFrame == Time.frameCount && c.waiting == Coroutine.NextFrame) continue;
                if (ready(c)) Advance(c);
            }
        }
        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine)
        {
            if (routine == null) return;
            routine.done = true; coroutines.Remove(routine);
        }
        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToList()) StopCoroutine(owner, c);
        }

        // ---- Invoke and timed actions ----
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat) => invokes.Add((mb, name, Time.time + time, repeat));
        internal static void CancelInvoke(MonoBehaviour mb, string name) =>
            invokes.RemoveAll(i => ReferenceEquals(i.mb, mb) && (name == null || i.name == name));
        internal static void Schedule(float delay, Action act) => scheduled.Add((Time.time + delay, act));
        static void RunInvokes()
        {
            foreach (var inv in invokes.ToList())
            {
                if (inv.due > Time.time || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                if (inv.mb.destroyed) continue;
                if (inv.repeat > 0f) invokes.Add((inv.mb, inv.name, inv.due + inv.repeat, inv.repeat));
                if (inv.mb.gameObject.activeInHierarchy) Call(inv.mb, inv.name, null, false);
            }
            foreach (var s in scheduled.ToList())
                if (s.due <= Time.time) { scheduled.Remove(s); try { s.act(); } catch (Exception ex) { Report(ex); } }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        /// <summary>
        /// Advances by each step's dt, not by the wall clock as Unity's does.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static bool inFixedTimeStep { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float maximumDeltaTime = 1f / 3f;
        public static float timeScale = 1f;
        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = fixedTime = realtimeSinceStartup = 0f;
            frameCount = 0; fixedDeltaTime = 0.02f; timeScale = 1f;
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly object NextFrame = new object();
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal float resumeAt;
        internal int yieldFrame;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogException(Exception ex) => Engine.Report(ex);
        /// <summary>
        /// Both draw calls do nothing here; Unity draws these lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
    }
}
