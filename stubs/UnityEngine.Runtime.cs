// Stand-in for the engine's runtime services: Time, Input, Debug, Application, Screen, Cursor, Resources, WWW, yields, components and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using EngineHost;

namespace UnityEngine
{
    public static partial class Time
    {
        public const float Step = 0.02f;
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float fixedDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        internal static void Reset() { timeScale = 1; deltaTime = fixedDeltaTime = time = realtimeSinceStartup = 0; frameCount = 0; }
        internal static void Advance()
        {
            // Every frame lasts exactly Step (0.02 s) times timeScale, and realtimeSinceStartup
            // adds the unscaled Step, unlike Unity, which measures frames by the clock and keeps
            // fixedDeltaTime as a setting of its own.
            deltaTime = fixedDeltaTime = Step * timeScale;
            time += deltaTime; realtimeSinceStartup += Step; frameCount++;
        }
    }

    public static partial class Input
    {
        public static Vector3 mousePosition;
        static bool mouse, mouseDown, mouseUp;
        static readonly HashSet<string> keys = new HashSet<string>(), keysDown = new HashSet<string>(), keysUp = new HashSet<string>();
        internal static void Reset() { mousePosition = Vector3.zero; mouse = mouseDown = mouseUp = false; keys.Clear(); keysDown.Clear(); keysUp.Clear(); }
        internal static void EndFrame() { mouseDown = mouseUp = false; keysDown.Clear(); keysUp.Clear(); }
        public static void SetMouse(bool down) { if (down && !mouse) mouseDown = true; if (!down && mouse) mouseUp = true; mouse = down; }
        public static void SetKey(string key, bool down)
        {
            key = key.ToLowerInvariant();
            if (down && keys.Add(key)) keysDown.Add(key);
            if (!down && keys.Remove(key)) keysUp.Add(key);
        }
        /// <summary>
        /// KeyCode names become lowercased enum names such as leftcontrol, not Unity's key strings
        /// such as left ctrl, so the two spellings are separate keys here.
        /// </summary>
        static string Name(KeyCode k) { return k.ToString().ToLowerInvariant(); }
        /// <summary>
        /// Only button 0 is tracked, so any other button reads false, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int b) { return b == 0 && mouse; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && mouseUp; }
        public static bool GetKey(string k) { return keys.Contains(k.ToLowerInvariant()); }
        public static bool GetKey(KeyCode k) { return GetKey(Name(k)); }
        public static bool GetKeyUp(string k) { return keysUp.Contains(k.ToLowerInvariant()); }
        public static bool GetKeyUp(KeyCode k) { return GetKeyUp(Name(k)); }
        public static bool anyKey { get { return keys.Count > 0 || mouse; } }
        public static bool anyKeyDown { get { return keysDown.Count > 0 || mouseDown; } }
    }

    public static partial class Debug
    {
        public static bool isDebugBuild;
        public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Engine.Log("Error: " + message); }
        public static void LogException(Exception e) { Engine.Log("Exception: " + e); }
    }

    public static partial class Application
    {
        public static string loadedLevelName { get; internal set; }
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        public static string persistentDataPath = ".";
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static int targetFrameRate;
        public static bool runInBackground;
        public static bool isPlaying { get { return true; } }
        internal static void Reset() { loadedLevelName = null; platform = RuntimePlatform.WindowsPlayer; persistentDataPath = "."; }
        public static void LoadLevel(string name) { Engine.RequestScene(name, false); }
        public static void LoadLevelAdditive(string name) { Engine.RequestScene(name, true); }
        public static AsyncOperation LoadLevelAsync(string name) { var op = new AsyncOperation { scene = name }; Engine.asyncOps.Add(op); return op; }
        public static void Quit() { Engine.QuitRequested = true; }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public partial class YieldInstruction { }
    public sealed partial class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed partial class Coroutine : YieldInstruction { internal bool done; }

    public partial class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
        internal void Tick()
        {
            if (progress < 0.9f) progress = Math.Min(0.9f, progress + 0.3f);
            else if (allowSceneActivation) Engine.SceneFromAsync(this);
        }
    }

    public partial class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> task;
        public string url { get; private set; }
        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("http://") || url.StartsWith("https://")) task = client.GetByteArrayAsync(url);
            else task = Task.Run(() => File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url));
        }
        public bool isDone { get { return task.IsCompleted; } }
        public string error { get { return task.IsCompleted && !task.IsCompletedSuccessfully ? task.Exception.GetBaseException().Message : null; } }
        /// <summary>
        /// Always a new 1x1 texture named by the URL, whatever was fetched, unlike Unity, which
        /// decodes the response.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(1, 1) { name = url }; } }
        public void Dispose() { }
    }

    public partial struct Resolution { public int width, height, refreshRate; }

    public static partial class Screen
    {
        public static Resolution[] resolutions = { new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
        public static bool fullScreen = true;
        public static bool showCursor = true;
        public static int width = 1920, height = 1080;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static partial class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { }
    }

    public static partial class Resources
    {
        public static Object Load(string path)
        {
            var prefab = Engine.Prefab(path);
            if (prefab != null) return prefab;
            var dir = Path.Combine(Engine.ResourcesPath, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
        }
        /// <summary>
        /// The type is ignored, unlike Unity, which returns only an asset of that type.
        /// </summary>
        public static Object Load(string path, Type type) { return Load(path); }
    }

    public partial class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }

    public partial class Texture : Object { public int width, height; }
    public partial class Texture2D : Texture { public Texture2D(int w, int h) { width = w; height = h; } public bool LoadImage(byte[] data) { return data.Length > 0; } }
    public partial class Sprite : Object
    {
        public Texture2D texture;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture.name }; }
    }
    public partial class AudioClip : Object { }

    public partial class Renderer : Component
    {
        public bool enabled = true;
    }
    public partial class MeshRenderer : Renderer { }
    public partial class SpriteRenderer : Renderer { public Sprite sprite; }

    public partial class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 size = Vector3.one;
        public Vector3 center;
        public Bounds bounds { get { return new Bounds(transform.position + center, Vector3.Scale(size, transform.lossyScale)); } }
    }
    public partial class BoxCollider : Collider { }

    public partial class ParticleSystem : Component
    {
        public const int Count = 10;
        bool playing; float stopped = -100;
        public void Play() { playing = true; }
        public void Stop() { if (playing) stopped = Time.time; playing = false; }
        /// <summary>
        /// A fixed 10 while playing, then falling linearly over one second of game time after Stop:
        /// 0.5 s after Stop gives ceil(10 * 0.5) = 5.
        /// </summary>
        public int particleCount { get { return playing ? Count : Math.Max(0, (int)Math.Ceiling(Count * (1 - (Time.time - stopped)))); } }
    }

    public partial struct AnimatorStateInfo { public int nameHash; }
    public partial class Animator : Behaviour
    {
        string state = "Base.Idle";
        public static int StringToHash(string name) { return name.Aggregate(17, (h, c) => h * 31 + c); }
        /// <summary>
        /// Always Base.Idle, since SetInteger here does nothing.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { nameHash = StringToHash(state) }; }
        public void SetInteger(string n, int v) { }
    }

    public partial class AudioSource : Behaviour
    {
        public void Play() { }
        public void Stop() { }
    }

    public partial class Camera : Behaviour
    {
        public static Camera main { get { return Engine.Objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); } }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
    }

    public class UnityException : Exception { public UnityException(string message) : base(message) { } }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum CursorMode { Auto, ForceSoftware }
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, BB10Player, WebGLPlayer }
    public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, LeftControl, RightControl, LeftShift, RightShift, LeftAlt, RightAlt, UpArrow, DownArrow, LeftArrow, RightArrow, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Mouse0 }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type type) { m_Type0 = type; } }
    [AttributeUsage(AttributeTargets.Field)] public abstract class PropertyAttribute : Attribute { }
}
