// Stand-in for the engine player's runtime: object registry, life cycle, frame loop, coroutines, scenes and prefabs (host-only API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace EngineHost
{
    public static class Engine
    {
        public static event Action OnFrame;
        /// <summary>The frame's pointer messages, delivered after FixedUpdate and the triggers, before Update.</summary>
        public static Action Pointer;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static List<GameObject> objects = new List<GameObject>();
        static List<Component> pendingActivation = new List<Component>();
        static int suspended;
        static List<(Object obj, float time)> pendingDestroy = new List<(Object, float)>();
        internal static List<CoroutineState> coroutines = new List<CoroutineState>();
        static List<InvokeState> invokes = new List<InvokeState>();
        static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
        static string pendingScene; static bool pendingAdditive;
        internal static List<AsyncOperation> asyncOps = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static bool QuitRequested;
        public static string MissingScene;
        public static string LogFile;
        public static List<string> LogLines = new List<string>();
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => o != null); } }

        public static void Reset()
        {
            foreach (var r in typeof(Engine).Assembly.GetTypes())
            {
                var m = r.GetMethod("ResetForHost", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (m != null && r != typeof(Engine)) m.Invoke(null, null);
            }
            OnFrame = null; Pointer = null; scenes.Clear(); prefabBuilders.Clear(); prefabs.Clear(); objects.Clear(); pendingActivation.Clear();
            suspended = 0; pendingDestroy.Clear(); coroutines.Clear(); invokes.Clear(); overlaps.Clear(); asyncOps.Clear();
            pendingScene = null; QuitRequested = false; MissingScene = null; LogLines.Clear(); LogFile = null;
            Time.Reset(); UnityEngine.Input.Reset(); Application.Reset(); UnityEngine.Random.seed = 0; Debug.isDebugBuild = false;
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterPrefab(string name, Func<GameObject> build) { prefabBuilders[name] = build; }

        public static void Log(string line)
        {
            LogLines.Add(line);
            if (LogFile != null) File.AppendAllText(LogFile, line + Environment.NewLine);
        }

        // ---------- prefabs ----------
        internal static GameObject Prefab(string name)
        {
            if (!prefabBuilders.ContainsKey(name)) return null;
            GameObject p;
            if (!prefabs.TryGetValue(name, out p)) { p = new GameObject(Path.GetFileName(name), true); p.prefabKey = name; prefabs[name] = p; }
            return p;
        }

        internal static GameObject Instantiate(GameObject original)
        {
            // Only registered prefabs can be cloned here. Unity's Instantiate also copies scene
            // objects, but this stub throws NotSupportedException for any object without a prefab
            // key. It also builds the clone fresh from the prefab's builder instead of copying the
            // original's current state.
            if (original.prefabKey == null) throw new NotSupportedException("Instantiate of a scene object: " + original.name);
            GameObject go = null;
            Build(() => { go = prefabBuilders[original.prefabKey](); });
            go.name = original.name + "(Clone)";
            return go;
        }

        static void Build(Action build)
        {
            suspended++;
            try { build(); }
            finally { suspended--; }
            if (suspended == 0) FlushActivation();
        }

        static void FlushActivation()
        {
            while (pendingActivation.Count > 0)
            {
                var list = pendingActivation; pendingActivation = new List<Component>();
                foreach (var c in list)
                    if (c != null && c.gameObject.activeInHierarchy) Activate(c);
            }
        }

        // ---------- life cycle ----------
        internal static void Register(GameObject go) { if (go.prefabKey == null) objects.Add(go); }

        internal static void Added(Component c)
        {
            if (c.gameObject.prefabKey != null) return;
            if (suspended > 0) pendingActivation.Add(c);
            else if (c.gameObject.activeInHierarchy) Activate(c);
        }

        internal static void Activate(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            var b = c as Behaviour;
            if (b != null && b.enabled && !b.enableCalled && c.gameObject.activeInHierarchy) { b.enableCalled = true; Call(c, "OnEnable"); }
        }

        internal static void Deactivate(Component c)
        {
            var b = c as Behaviour;
            if (b != null && b.enableCalled) { b.enableCalled = false; Call(c, "OnDisable"); }
            coroutines.RemoveAll(r => r.owner == c);
        }

        internal static void HierarchyChanged(GameObject go, Dictionary<GameObject, bool> before)
        {
            foreach (var pair in before)
            {
                bool now = pair.Key.activeInHierarchy;
                if (now == pair.Value) continue;
                foreach (var c in pair.Key.components.ToArray())
                    if (now) { if (suspended > 0 && !c.awoken) pendingActivation.Add(c); else Activate(c); }
                    else Deactivate(c);
            }
        }

        internal static MethodInfo Method(Type t, string name)
        {
            MethodInfo m;
            if (methodCache.TryGetValue((t, name), out m)) return m;
            for (var k = t; k != null && m == null && k != typeof(Component); k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methodCache[(t, name)] = m;
            return m;
        }

        internal static bool Call(Component c, string name, object arg = null, bool withArg = false)
        {
            var m = Method(c.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) { Debug.LogError(name + " takes no " + arg.GetType().Name); return true; }
            object[] args = ps.Length == 0 ? null : new object[] { withArg || arg != null ? arg : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
            object result;
            try { result = m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
            var en = result as IEnumerator;
            if (en != null && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine(en);
            return true;
        }

        internal static void Destroy(Object o, float t) { pendingDestroy.Add((o, Time.time + t)); }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            var go = o as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                bool wasActive = go.activeInHierarchy;
                foreach (var c in go.components.ToArray()) DestroyComponent(c, wasActive);
                if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else DestroyComponent((Component)o, ((Component)o).gameObject.activeInHierarchy);
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (active) Deactivate(c);
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            coroutines.RemoveAll(r => r.owner == c);
            invokes.RemoveAll(i => i.owner == c);
        }

        // ---------- scenes ----------
        public static void LoadScene(string name, bool additive = false)
        {
            if (!additive)
                foreach (var go in objects.ToArray())
                    if (go != null && go.transform._parent == null && !go.dontDestroy) DestroyNow(go);
            MissingScene = null;
            if (!additive) Application.loadedLevelName = name;
            Action build;
            // A name with no registered scene still leaves the old scene's objects destroyed and
            // only records MissingScene. Unity instead leaves the current scene loaded when the
            // requested scene cannot be found.
            if (!scenes.TryGetValue(name, out build)) { MissingScene = name; return; }
            Build(build);
        }

        internal static void RequestScene(string name, bool additive) { pendingScene = name; pendingAdditive = additive; }

        // ---------- coroutines and invokes ----------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var state = new CoroutineState { owner = owner, routine = routine, name = name, handle = new Coroutine() };
            coroutines.Add(state);
            Step(state);
            return state.handle;
        }

        static void Step(CoroutineState s)
        {
            if (s.done) return;
            bool more;
            try { more = s.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { s.done = true; s.handle.done = true; coroutines.Remove(s); return; }
            var y = s.routine.Current;
            s.waitUntil = -1; s.waitFor = null;
            if (y is WaitForSeconds) s.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
            else if (y is IEnumerator) s.waitFor = StartCoroutine(s.owner, (IEnumerator)y, null);
            else s.waitFor = y;
            s.frame = Time.frameCount;
        }

        static bool Ready(CoroutineState s)
        {
            if (s.frame == Time.frameCount) return false;
            if (s.waitUntil >= 0) return Time.time >= s.waitUntil - 0.0001f;
            if (s.waitFor is Coroutine) return ((Coroutine)s.waitFor).done;
            if (s.waitFor is AsyncOperation) return ((AsyncOperation)s.waitFor).isDone;
            if (s.waitFor is WWW) return ((WWW)s.waitFor).isDone;
            // Any other yielded value resumes on the next frame after Update, including
            // WaitForEndOfFrame and WaitForFixedUpdate. Unity resumes those at the end of the
            // current frame or at the next physics step.
            return true;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<CoroutineState, bool> which)
        {
            foreach (var s in coroutines.Where(c => c.owner == owner && which(c)).ToArray()) { s.done = true; s.handle.done = true; coroutines.Remove(s); }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeState { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
        }

        // ---------- the frame ----------
        public static void Frame()
        {
            Time.Advance();
            var live = Live();
            foreach (var b in live)
                if (Alive(b) && !b.started) { b.started = true; Call(b, "Start"); }
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
            // times per frame to keep a fixed timestep.
            foreach (var b in live) if (Alive(b) && b.started) Call(b, "FixedUpdate");
            Triggers();
            if (Pointer != null) Pointer();
            foreach (var b in live) if (Alive(b) && b.started) Call(b, "Update");
            foreach (var i in invokes.ToArray())
            {
                if (i.time > Time.time + 0.0001f || !invokes.Contains(i) || i.owner == null) continue;
                if (i.repeat > 0) i.time += i.repeat; else invokes.Remove(i);
                Call(i.owner, i.method);
            }
            foreach (var s in coroutines.ToArray())
            {
                if (s.done) continue;
                if (s.owner == null || !s.owner.gameObject.activeInHierarchy) { coroutines.Remove(s); continue; }
                if (Ready(s)) Step(s);
            }
            foreach (var b in live) if (Alive(b) && b.started) Call(b, "LateUpdate");
            if (OnFrame != null) OnFrame();
            foreach (var op in asyncOps.ToArray()) op.Tick();
            DestroyDue();
            if (pendingScene != null)
            {
                string s = pendingScene; pendingScene = null;
                LoadScene(s, pendingAdditive);
            }
            DestroyDue();
            UnityEngine.Input.EndFrame();
        }

        /// <summary>The app leaves the foreground, as a phone app does when it quits: OnApplicationPause(true) to every running script.</summary>
        public static void Pause()
        {
            foreach (var b in Live())
                if (Alive(b)) Call(b, "OnApplicationPause", true, true);
        }

        /// <summary>The behaviours on active objects, as the frame starts.</summary>
        static Behaviour[] Live() { return objects.Where(o => o != null && o.activeInHierarchy).SelectMany(o => o.components).OfType<Behaviour>().ToArray(); }

        static void DestroyDue()
        {
            foreach (var d in pendingDestroy.ToArray())
                if (d.time <= Time.time + 0.0001f) { pendingDestroy.Remove(d); DestroyNow(d.obj); }
        }

        internal static void SceneFromAsync(AsyncOperation op)
        {
            asyncOps.Remove(op);
            LoadScene(op.scene);
            op.isDone = true;
            op.progress = 1f;
        }

        static bool Alive(Behaviour b) { return b != null && b.enabled && b.gameObject.activeInHierarchy; }

        /// <summary>
        /// Only OnTriggerEnter is ever sent, and contact is judged by bounds overlap alone. Unity
        /// also sends OnTriggerStay and OnTriggerExit, and it needs a Rigidbody on one of the two
        /// colliders.
        /// </summary>
        static void Triggers()
        {
            var cols = objects.Where(o => o != null && o.activeInHierarchy).SelectMany(o => o.components).OfType<Collider>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    if (!cols[i].isTrigger && !cols[j].isTrigger) continue;
                    if (!cols[i].bounds.Intersects(cols[j].bounds)) continue;
                    var key = (cols[i], cols[j]);
                    now.Add(key);
                    if (overlaps.Contains(key)) continue;
                    cols[i].gameObject.SendMessage("OnTriggerEnter", cols[j], SendMessageOptions.DontRequireReceiver);
                    cols[j].gameObject.SendMessage("OnTriggerEnter", cols[i], SendMessageOptions.DontRequireReceiver);
                }
            overlaps = now;
        }

        internal class CoroutineState
        {
            public MonoBehaviour owner; public IEnumerator routine; public string name; public Coroutine handle;
            public float waitUntil = -1; public object waitFor; public bool done; public int frame;
        }

        class InvokeState { public MonoBehaviour owner; public string method; public float time; public float repeat; }
    }
}
