// Stand-in for the Unity engine's services: the simulated clock, input set by the driver,
// PlayerPrefs kept in a file, Application and scene loading, Debug, Resources, Screen, global
// shader keywords, WWW as a real HTTP GET, and the Android bridge that only records its calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public static partial class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }

        /// <summary>
        /// Takes dt as given with no cap, unlike Unity, which limits deltaTime to
        /// Time.maximumDeltaTime.
        /// </summary>
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9
    }

    /// <summary>Input as the driver sets it: a held key or mouse button goes down and up on frame edges.</summary>
    public static partial class Input
    {
        static readonly HashSet<KeyCode> wanted = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(),
            down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly bool[] mouseWanted = new bool[3], mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        public static Vector3 mousePosition;

        /// <summary>The driver holds or releases a key; the change shows on the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed) wanted.Add(key);
            else wanted.Remove(key);
        }

        public static void SetMouseButton(int button, bool pressed) { mouseWanted[button] = pressed; }

        internal static void Reset()
        {
            wanted.Clear(); held.Clear(); down.Clear(); up.Clear();
            for (int i = 0; i < 3; i++) mouseWanted[i] = mouseHeld[i] = mouseDown[i] = mouseUp[i] = false;
            mousePosition = Vector3.zero;
        }

        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            foreach (KeyCode k in wanted.Except(held)) down.Add(k);
            foreach (KeyCode k in held.Except(wanted)) up.Add(k);
            held.Clear();
            held.UnionWith(wanted);
            for (int i = 0; i < 3; i++)
            {
                mouseDown[i] = mouseWanted[i] && !mouseHeld[i];
                mouseUp[i] = !mouseWanted[i] && mouseHeld[i];
                mouseHeld[i] = mouseWanted[i];
            }
        }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int button) { return mouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
    }

    /// <summary>Saved values, kept in a JSON file under Application.persistentDataPath.</summary>
    public static partial class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Reload() { values = null; }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return values;
            }
        }

        static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            JsonElement e;
            int i;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out i) ? i : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static partial class Application
    {
        /// <summary>The folder for saved values: the PERSISTENT_DATA_PATH setting, else ./persistent.</summary>
        public static string persistentDataPath { get; private set; }
        public static string loadedLevelName { get; internal set; }

        static Application() { Reset(null); }

        internal static void Reset(string path)
        {
            persistentDataPath = path ?? Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
                ?? Path.Combine(Directory.GetCurrentDirectory(), "persistent");
            loadedLevelName = "";
        }

        public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoadAsync(Scene(index.ToString())); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoadAsync(Scene(name)); }

        static SceneDef Scene(string nameOrIndex)
        {
            SceneDef s = Engine.FindScene(nameOrIndex);
            if (s == null) throw new ArgumentException("Scene '" + nameOrIndex + "' couldn't be loaded because it has not been added to the build settings.");
            return s;
        }

        /// <summary>
        /// Only logs the address, unlike Unity, which hands it to the browser or system handler.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }
    }

    public static partial class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Prints to standard output exactly as Log does, with no error level, unlike Unity, which
        /// logs it as an error.
        /// </summary>
        public static void LogError(object message) { Console.WriteLine(message); }
    }

    public static partial class Resources
    {
        public static Object Load(string path) { return Engine.LoadResource(path); }
    }

    public static partial class Screen
    {
        /// <summary>
        /// A fixed 1080 by 1920 that code may overwrite, unlike Unity, where width and height are
        /// read-only and follow the real screen or window.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public partial class Shader : Object
    {
        static readonly HashSet<string> keywords = new HashSet<string>();
        internal static void Reset() { keywords.Clear(); }
        public static void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public static bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
    }

    /// <summary>A real HTTP GET, made when the object is made, through the http_proxy or (for https) https_proxy setting.</summary>
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        public string url { get; private set; }
        public string text { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        /// <summary>
        /// Always true, and keepWaiting always false, because the constructor has already finished
        /// the request; in Unity a WWW downloads in the background and isDone turns true later.
        /// </summary>
        public bool isDone { get { return true; } }
        public override bool keepWaiting { get { return false; } }

        /// <summary>The answer decoded as an image; one that is not an image gives a blank 8x8 texture.</summary>
        public Texture2D texture
        {
            get
            {
                try
                {
                    StbImageSharp.ImageResult image = StbImageSharp.ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                    Texture2D t = new Texture2D(image.Width, image.Height);
                    for (int y = 0; y < image.Height; y++)
                        for (int x = 0; x < image.Width; x++)
                        {
                            int i = ((image.Height - 1 - y) * image.Width + x) * 4;
                            byte[] d = image.Data;
                            t.SetPixel(x, y, new Color(d[i] / 255f, d[i + 1] / 255f, d[i + 2] / 255f, d[i + 3] / 255f));
                        }
                    return t;
                }
                catch (Exception)
                {
                    return new Texture2D(8, 8);
                }
            }
        }

        /// <summary>
        /// Unlike Unity, the constructor blocks until the answer comes or ten seconds pass. A
        /// failing status still keeps the body in bytes and text, while a thrown error leaves both
        /// empty and puts its message in error.
        /// </summary>
        public WWW(string url)
        {
            this.url = url;
            try
            {
                using (HttpClient client = new HttpClient(Handler(url)) { Timeout = TimeSpan.FromSeconds(10) })
                using (HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    text = System.Text.Encoding.UTF8.GetString(bytes);
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                bytes = new byte[0];
                text = "";
                error = e.Message;
            }
        }

        static HttpClientHandler Handler(string url)
        {
            string proxy = Environment.GetEnvironmentVariable(url.StartsWith("https:") ? "https_proxy" : "http_proxy");
            HttpClientHandler h = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
            if (h.UseProxy) h.Proxy = new WebProxy(proxy);
            return h;
        }

        /// <summary>Escapes a value for a URL's query, as the engine's WWW.EscapeURL does.</summary>
        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s).Replace("%20", "+");
        }

        public void Dispose() { }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    public static partial class Handheld
    {
        public static void PlayFullScreenMovie(string path) { Debug.Log("PlayFullScreenMovie: " + path); }

        /// <summary>The tutorial's intro movie: printed, as there is no screen here.</summary>
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            PlayFullScreenMovie(path);
        }
    }

    /// <summary>There is no Android here: the bridge records each call.</summary>
    public partial class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Calls = new List<string>();
        public readonly string ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
            Record("new " + className, args);
        }

        static void Record(string what, object[] args)
        {
            Calls.Add(what + "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")");
        }

        public void Call(string methodName, params object[] args) { Record(ClassName + "." + methodName, args); }
        /// <summary>
        /// Returns default(T) without calling anything, unlike Unity, which returns the Java
        /// method's result.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Record(ClassName + "." + methodName, args);
            return default(T);
        }
        /// <summary>
        /// For an AndroidJavaObject type, this gives a new object named after the class and field
        /// that itself only records calls; other types give their default, unlike Unity, which
        /// reads the Java field.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            Record(ClassName + "." + fieldName, new object[0]);
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(ClassName + "." + fieldName);
            return default(T);
        }
        public void CallStatic(string methodName, params object[] args) { Record(ClassName + "." + methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args)
        {
            Record(ClassName + "." + methodName, args);
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(ClassName + "." + methodName);
            return default(T);
        }
        public void Dispose() { }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
