// Stand-in for the Unity engine's application services: Application, Time, PlayerPrefs (a file in
// persistentDataPath), Input fed by the host, Handheld, AndroidJavaObject and WWW (real HTTP).
// Not the real engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }
        public static int targetFrameRate { get; set; }

        /// <summary>The folder named by GAME_DATA_DIR, or a folder under the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void LoadLevel(int index) { Engine.RequestLoad(index); }

        /// <summary>
        /// A name that is not registered gives index -1, so RequestLoad throws an ArgumentException
        /// here, whereas Unity logs an error that the scene is not in the build settings and
        /// carries on.
        /// </summary>
        public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneIndex(name)); }

        /// <summary>Writes a blank placeholder PNG, as nothing is rendered here.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(persistentDataPath, filename);
            File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="));
            Debug.Log("Screenshot saved to " + path);
        }
    }

    public static class Time
    {
        internal static double timeValue;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)timeValue; } }
        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance(float frame)
        {
            deltaTime = frame * timeScale;
            timeValue += deltaTime;
            realtimeSinceStartup += frame;
        }

        internal static void Reset()
        {
            timeValue = 0; timeScale = 1f; fixedDeltaTime = 0.02f; deltaTime = 0f; realtimeSinceStartup = 0f;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        internal static void Unload() { values = null; }

        static Dictionary<string, string> Values
        {
            get
            {
                string path = FilePath;
                if (values != null && loadedFrom == path) return values;
                values = new Dictionary<string, string>();
                loadedFrom = path;
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            // Every Set rewrites the whole file at once, whereas Unity's PlayerPrefs keeps changes
            // in memory until Save or quit.
            File.WriteAllLines(FilePath, values.Select(kv => kv.Key + "\t" + kv.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Input of the current frame, fed by the host and cleared after the frame.</summary>
    public static class Input
    {
        static readonly List<Touch> frameTouches = new List<Touch>();
        static readonly HashSet<string> buttonsDown = new HashSet<string>();

        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get { return frameTouches.ToArray(); } }
        /// <summary>
        /// Any name is accepted and simply gives false until pressed, whereas Unity throws an
        /// ArgumentException for a button not set up in the input manager.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }

        /// <summary>
        /// Each added touch is in the Began phase and lasts only the current frame. Unity instead
        /// keeps reporting a held finger on later frames as Moved or Stationary until it ends.
        /// </summary>
        public static void AddTouch(Vector2 position) { frameTouches.Add(new Touch { position = position, phase = TouchPhase.Began }); }
        public static void PressButton(string buttonName) { buttonsDown.Add(buttonName); }

        internal static void EndFrame()
        {
            frameTouches.Clear();
            buttonsDown.Clear();
        }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

    /// <summary>Movies and the activity indicator only print what they would show.</summary>
    public static class Handheld
    {
        static bool indicatorShown;
        static AndroidActivityIndicatorStyle indicatorStyle;

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("Movie plays: " + path + " (" + controlMode + ")");
            return true;
        }

        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { indicatorStyle = style; }

        public static void StartActivityIndicator()
        {
            if (!indicatorShown) Debug.Log("Activity indicator shown (" + indicatorStyle + ")");
            indicatorShown = true;
        }

        public static void StopActivityIndicator()
        {
            if (indicatorShown) Debug.Log("Activity indicator hidden");
            indicatorShown = false;
        }
    }

    /// <summary>A Java object: off Android every call throws, as on a desktop.</summary>
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T Call<T>(string methodName, params object[] args)
        {
            throw new InvalidOperationException("Java class " + className + " is only available on Android (" + methodName + ")");
        }
    }

    /// <summary>A real HTTP GET, or POST when data is given; a coroutine that yields it waits until
    /// it is done.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool done;

        public string error { get; private set; }
        public string text { get; private set; }
        public bool isDone { get { return done; } }

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                foreach (KeyValuePair<string, string> h in headers ?? new Dictionary<string, string>())
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            client.SendAsync(request).ContinueWith(async task =>
            {
                try
                {
                    HttpResponseMessage response = task.Result;
                    text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e) { error = e.GetBaseException().Message; }
                done = true;
            });
        }
    }

    /// <summary>Form fields sent url-encoded.</summary>
    public class WWWForm
    {
        readonly List<string> fields = new List<string>();

        public void AddField(string fieldName, string value) { fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }

        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
    }
}
