// Stand-in for the rest of the Unity engine that the scripts touch: Application, Screen, Debug,
// Input, PlayerPrefs (kept in a file), Resources (the game's shipped data files), scenes, and
// plain holders (Animator, AudioSource, Sprite, Texture2D, SpriteRenderer, WWW). Sign-in and the
// Android Java bridge are plain stand-ins: sign-in answers signed in, Java calls are printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Newtonsoft.Json;
using UnityStub;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxEditor, Android, IPhonePlayer }
    public enum SystemLanguage { English, Korean, Japanese, Chinese, Unknown }
    public enum KeyCode { None, Escape, Return, Space, Backspace, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }
    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Application
    {
        /// <summary>
        /// Settable here and Android until set; in Unity it is read-only and reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-stub");
        /// <summary>The last address given to OpenURL, for the host to read.</summary>
        public static string lastURL { get; internal set; }
        public static bool quitRequested { get; internal set; }
        public static void OpenURL(string url) { lastURL = url; Console.WriteLine("[OpenURL] " + url); }
        public static void Quit() { quitRequested = true; Console.WriteLine("[Quit]"); }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("[Error] " + message);
        public static void print(object message) => Log(message);
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, object> Read() => File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out var v) ? Convert.ToInt32(v) : defaultValue;
        /// <summary>
        /// Each set rewrites the whole file at once; Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            var d = Read();
            d[key] = value;
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(d));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.json (or .txt) beside the program.</summary>
        public static T Load<T>(string path) where T : Object
        {
            foreach (var ext in new[] { ".json", ".txt" })
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                // Only text assets load here; any other type, or a missing file, gives null,
                // whereas Unity loads any asset type.
                if (File.Exists(file) && typeof(T) == typeof(TextAsset))
                    return (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file) };
            }
            return null;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last played.</summary>
        public string playing;
        public void Play(string stateName) => playing = stateName;
        public void Play(string stateName, int layer, float normalizedTime) => playing = stateName;
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// Rect, pivot and pixelsPerUnit are ignored; Unity uses them to cut and scale the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture };
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>A web or file load, finished when made: text, bytes and a texture sized from a PNG header.</summary>
    public class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string url { get; }
        public byte[] bytes { get; } = new byte[0];
        public string error { get; }
        public WWW(string url)
        {
            this.url = url;
            // The download finishes inside the constructor, blocking for up to ten seconds, unlike
            // Unity's WWW, which loads in the background and is polled through isDone.
            try
            {
                bytes = url.StartsWith("file://") ? File.ReadAllBytes("/" + url.Substring(7).TrimStart('/'))
                    : http.GetByteArrayAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception e) { error = e.Message; }
        }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        /// <summary>
        /// Only the size is read, from a PNG header, with an 8 by 8 texture otherwise; no pixels
        /// are decoded, unlike Unity.
        /// </summary>
        public Texture2D texture => bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G'
            ? new Texture2D(BE(bytes, 16), BE(bytes, 20)) : new Texture2D(8, 8);
        static int BE(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
    }

    public static class Social
    {
        public static LocalUser localUser { get; } = new LocalUser();
    }

    /// <summary>Sign-in service stand-in: always answers signed in.</summary>
    public class LocalUser
    {
        public void Authenticate(Action<bool> callback) => callback(true);
    }

    /// <summary>Java bridge stand-in: calls are printed, nothing more.</summary>
    public class AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; Console.WriteLine("[Java] new " + className); }
        public void Call(string methodName, params object[] args) => Console.WriteLine("[Java] " + className + "." + methodName);
        public T GetStatic<T>(string fieldName) where T : class => new AndroidJavaObject(className + "." + fieldName) as T;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName, false);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            Engine.RequestLoad(sceneName, mode == LoadSceneMode.Additive);
    }
}
