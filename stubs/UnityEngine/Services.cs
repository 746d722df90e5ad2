// Stand-in for the Unity engine's services (UnityEngine.CoreModule and friends): Debug, Time,
// Input, PlayerPrefs kept in a file, Application, Resources read from the Assets folder, assets,
// Camera, Physics2D and WWW. The extra members marked "player" are how the player drives them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>player: where log lines go.</summary>
        public static TextWriter Output = Console.Out;
        internal static event Action<string> Logged;
        public static void Log(object message) => Write(message == null ? "Null" : message.ToString());
        /// <summary>
        /// The line goes out exactly as Log writes it, with no error marking, whereas Unity records
        /// it as an error entry.
        /// </summary>
        public static void LogError(object message) => Write(message == null ? "Null" : message.ToString());
        public static void LogException(Exception e) => Write(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        static void Write(string line)
        {
            lock (Output) { Output.WriteLine(line); Output.Flush(); }
            Logged?.Invoke(line);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static float maximumDeltaTime = 0.3333333f;
        internal static void Advance(float dt)
        {
            deltaTime = Math.Min(dt, maximumDeltaTime);
            time += deltaTime;
            frameCount++;
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadEnter,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<KeyCode> queued = new List<KeyCode>();
        static readonly List<KeyCode> releasing = new List<KeyCode>();
        static string queuedChars = "";
        public static string inputString { get; private set; } = "";
        public static Vector3 mousePosition { get; set; }
        /// <summary>player: the object under the pointer, which Physics2D.Raycast hits.</summary>
        public static GameObject pointerTarget;

        /// <summary>player: presses a key (or Mouse0/Mouse1) for one frame, typing chars in it.</summary>
        public static void Press(KeyCode key, string chars = "")
        {
            queued.Add(key);
            queuedChars += chars;
        }

        internal static void BeginFrame()
        {
            up.Clear();
            foreach (KeyCode k in releasing) { held.Remove(k); up.Add(k); }
            releasing.Clear();
            down.Clear();
            foreach (KeyCode k in queued) { down.Add(k); held.Add(k); releasing.Add(k); }
            queued.Clear();
            inputString = queuedChars;
            queuedChars = "";
        }
        internal static void EndFrame() => inputString = "";

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string file;

        /// <summary>player: the file the preferences are kept in.</summary>
        public static string FilePath
        {
            get => file;
            set { file = value; values = null; }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = file != null && File.Exists(file)
                    ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) ?? new Dictionary<string, object>()
                    : new Dictionary<string, object>();
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object v) ? Convert.ToString(v) : defaultValue;
        /// <summary>
        /// Each SetString, DeleteKey and DeleteAll writes the file at once, whereas Unity writes to
        /// disk on Save or at quit.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save() { if (file != null) File.WriteAllText(file, JsonConvert.SerializeObject(Values)); }
    }

    public enum RuntimePlatform { WindowsPlayer, LinuxPlayer, Android }

    public static class Application
    {
        public static string version = "1.0";
        public static string dataPath = ".";
        public static string temporaryCachePath = Path.GetTempPath().TrimEnd('/');
        /// <summary>
        /// This is always LinuxPlayer, whatever machine the program runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static void Quit() => EngineHost.QuitRequested = true;
        /// <summary>
        /// The URL is only logged and never opened, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This gives the machine name, not the generated device identifier that Unity returns.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Texture : Object { }
    public class Material : Object { }
    public class Font : Object { public Material material { get; set; } = new Material(); }
    public class AudioClip : Object { }
    public class AnimationCurve
    {
        /// <summary>Curves are plain state holders: the value runs straight from 0 to 1.</summary>
        public float Evaluate(float time) => Mathf.Clamp01(time);
    }

    public class Sprite : Object
    {
        /// <summary>player: a blank placeholder sprite with a name.</summary>
        public static Sprite Blank(string name) => new Sprite { name = name };
    }

    public static class Resources
    {
        /// <summary>Reads files under Application.dataPath/Resources: text as a TextAsset, an image as a blank sprite.</summary>
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        static Object Load(string path, Type type)
        {
            string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            if (file == null) return null;
            bool image = new[] { ".png", ".jpg" }.Contains(Path.GetExtension(file).ToLowerInvariant());
            if (image) return type.IsAssignableFrom(typeof(Sprite)) ? Sprite.Blank(Path.GetFileName(path)) : null;
            return type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// No sound is played. Also, isPlaying stays true until Stop is called, whereas in Unity it
        /// turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        public string state { get; private set; }
        public void Play(string stateName) => state = stateName;
    }

    public class Camera : Behaviour
    {
        static Camera mainCamera;
        /// <summary>
        /// When no camera is cached, one is created here. Unity instead returns the first enabled
        /// camera tagged MainCamera, or null.
        /// </summary>
        public static Camera main => mainCamera != null ? mainCamera : mainCamera = new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();
        /// <summary>
        /// The position is returned unchanged, with no projection as Unity does.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics2D
    {
        /// <summary>Hits the collider of the object the player put under the pointer.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            GameObject t = Input.pointerTarget;
            return new RaycastHit2D { collider = t != null && t.activeInHierarchy ? t.GetComponent<Collider2D>() : null };
        }
    }

    /// <summary>A real HTTP GET run in the background; a coroutine can yield it.</summary>
    public class WWW
    {
        volatile bool done;
        public string text { get; private set; } = "";
        public string error { get; private set; }
        public bool isDone => done;

        public WWW(string url)
        {
            Task.Run(() =>
            {
                try
                {
                    using (var client = new WebClient()) text = client.DownloadString(url);
                }
                catch (Exception e) { error = e.Message; }
                done = true;
            });
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        public string name => data?.name ?? "";
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(EngineHost.activeScene);
        /// <summary>The scene is swapped at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) => EngineHost.RequestScene(sceneName, null);
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            EngineHost.RequestScene(sceneName, op);
            return op;
        }
    }
}
