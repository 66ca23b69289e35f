// Stand-in for the Unity engine: Application, Debug, PlayerPrefs, Input, Screen, SystemInfo, Physics and WWW.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    // Reads at once, from the disk (plain paths, file://) or from the folder UNITY_WWW_ROOT that serves http(s)://host/path.
    public class WWW : IYieldInstruction, IDisposable
    {
        readonly string address;
        readonly byte[] data = Array.Empty<byte>();
        readonly string failure;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        Texture2D tex;

        /// <summary>
        /// The whole answer is read from disk inside the constructor, so isDone is always true; in
        /// Unity, WWW downloads in the background and isDone stays false until the download
        /// finishes.
        /// </summary>
        public WWW(string url)
        {
            address = url;
            try
            {
                string path = Locate(url, out failure);
                if (path == null) return;
                if (!File.Exists(path))
                {
                    failure = url.Contains("://") && !url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? "404 Not Found" : "Couldn't open file " + path;
                    return;
                }
                data = File.ReadAllBytes(path);
                headers["STATUS"] = "HTTP/1.1 200 OK";
                headers["CONTENT-LENGTH"] = data.Length.ToString(CultureInfo.InvariantCulture);
                headers["LAST-MODIFIED"] = File.GetLastWriteTimeUtc(path).ToString("r", CultureInfo.InvariantCulture);
            }
            catch (Exception e) { data = Array.Empty<byte>(); failure = e.Message; }
        }

        static string Locate(string url, out string error)
        {
            error = null;
            if (string.IsNullOrEmpty(url)) { error = "No URL given"; return null; }
            if (!url.Contains("://")) return url;
            var uri = new Uri(url);
            if (uri.IsFile) return uri.LocalPath;
            if (uri.Scheme != "http" && uri.Scheme != "https") { error = "Unsupported protocol " + uri.Scheme; return null; }
            string root = WebRoot;
            if (root == null) { error = "Cannot resolve destination host (" + uri.Host + "): no UNITY_WWW_ROOT folder serves the web"; return null; }
            string hostDir = Path.GetFullPath(Path.Combine(root, uri.Host));
            string path = Path.GetFullPath(Path.Combine(hostDir, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/')));
            if (!path.StartsWith(hostDir + Path.DirectorySeparatorChar)) { error = "403 Forbidden"; return null; }
            return path;
        }

        // The folder that serves the web, or null when UNITY_WWW_ROOT is unset or not a folder (no network).
        internal static string WebRoot
        {
            get { string root = Environment.GetEnvironmentVariable("UNITY_WWW_ROOT"); return string.IsNullOrEmpty(root) || !Directory.Exists(root) ? null : root; }
        }

        public bool isDone => true;
        bool IYieldInstruction.keepWaiting => !isDone;
        public string error => failure;
        public byte[] bytes => data;
        public string text => Assets.Decode(data);
        public string url => address;
        public Texture2D texture => tex ??= Texture2D.FromBytes(Path.GetFileNameWithoutExtension(address ?? ""), data);
        public Dictionary<string, string> responseHeaders => headers;
        public void Dispose() { }   // the whole answer was read at construction; nothing stays open
        public static string EscapeURL(string s) => Regex.Replace(WebUtility.UrlEncode(s) ?? "", "%[0-9A-F]{2}", m => m.Value.ToLowerInvariant());
    }

    public static class Application
    {
        public static bool isPlaying => true;
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_PATH");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity-player");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>
        /// Defaults to LinuxPlayer unless UNITY_PLATFORM names a defined platform, whereas Unity
        /// reports the platform that is actually running.
        /// </summary>
        public static RuntimePlatform platform =>
            Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), true, out RuntimePlatform p) && Enum.IsDefined(typeof(RuntimePlatform), p) ? p : RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability => WWW.WebRoot == null ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Prints the address instead of opening it, as Unity would.
        /// </summary>
        public static void OpenURL(string url) { Console.Out.WriteLine("[OpenURL] " + url); }
        public static AsyncOperation LoadLevelAsync(string levelName) => Player.LoadLevelAsync(levelName);
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine("[Log] " + message); }
        public static void LogWarning(object message) { Console.Out.WriteLine("[Warning] " + message); }
        public static void LogError(object message) { Player.ErrorCount++; Console.Out.WriteLine("[Error] " + message); }
    }

    // Kept in memory; Save writes persistentDataPath/PlayerPrefs.txt (lines "key\ttype\tvalue"), read back on first use.
    public static class PlayerPrefs
    {
        /// <summary>
        /// Changes reach the file only when Save is called, whereas Unity also writes them when the
        /// application quits.
        /// </summary>
        static Dictionary<string, object> table;
        static Dictionary<string, object> Table => table ??= Load();
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        internal static void Reload() { table = null; }

        static Dictionary<string, object> Load()
        {
            var d = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return d;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                var f = line.Split('\t');
                if (f.Length != 3) continue;
                string k = Unescape(f[0]), v = Unescape(f[2]);
                if (f[1] == "int" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) d[k] = i;
                else if (f[1] == "float" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float x)) d[k] = x;
                else if (f[1] == "string") d[k] = v;
            }
            return d;
        }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Table)
            {
                string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
                string v = kv.Value is float x ? x.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString());
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        static V Get<V>(string key, V defaultValue) => key != null && Table.TryGetValue(key, out object o) && o is V v ? v : defaultValue;
        public static int GetInt(string key) => Get(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static string GetString(string key) => Get(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static void SetInt(string key, int value) { Table[key] = value; }
        public static void SetString(string key, string value) { Table[key] = value ?? ""; }
    }

    public class Gyroscope
    {
        public Quaternion attitude => Player.Gyro ?? Quaternion.identity;
        public bool enabled { get => Input.gyroEnabled; set => Input.gyroEnabled = value; }
    }

    public static class Input
    {
        internal static bool gyroEnabled;
        public static Vector3 mousePosition => Player.MousePosition;
        /// <summary>
        /// Only button 0 can ever report a press, whereas Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && Player.MouseDown;
        public static bool GetKeyDown(KeyCode key) => Player.KeysDown.Contains(key);
        public static Gyroscope gyro => new Gyroscope();
    }

    public static class Screen
    {
        public static int width => Player.ScreenWidth;
        public static int height => Player.ScreenHeight;
        /// <summary>
        /// Setting it only stores the value, and nothing rotates as it would on a Unity device.
        /// </summary>
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope => Player.Gyro.HasValue;
        public static string deviceName => Environment.MachineName;
        /// <summary>
        /// Always Desktop, whatever the machine.
        /// </summary>
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string deviceModel => RuntimeInformation.OSDescription + " " + RuntimeInformation.OSArchitecture;
        public static string deviceUniqueIdentifier => Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        /// <summary>
        /// These graphics values are fixed, not read from any graphics device as they are in Unity.
        /// </summary>
        public static string graphicsDeviceName => "None";
        public static string graphicsDeviceVendor => "None";
        public static int graphicsDeviceVendorID => 0;
        public static int graphicsMemorySize => 0;
        public static int maxTextureSize => 0;
    }

    public static class Handheld
    {
        /// <summary>
        /// Prints the path and reports success without playing anything, unlike Unity.
        /// </summary>
        public static bool PlayFullScreenMovie(string path) { Console.Out.WriteLine("[Movie] " + path); return true; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray) => Raycast(ray, out _, Mathf.Infinity);
        public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray, out _, maxDistance);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity);

        // Nearest enabled BoxCollider on an active object that the ray enters (a ray starting inside a box does not hit it).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            bool found = false;
            // Only BoxColliders are tested and no layer mask applies, whereas Unity tests every
            // collider type and by default skips the Ignore Raycast layer.
            foreach (GameObject g in Player.LiveObjects)
            {
                if (g == null || !g.activeInHierarchy) continue;
                foreach (var box in g.GetComponents<BoxCollider>())
                {
                    if (!box.enabled) continue;
                    var m = box.transform.worldToLocalMatrix;
                    // An affine map keeps the ray's parameter, so t stays a world distance.
                    if (Enter(m.MultiplyPoint3x4(ray.origin) - box.center, m.MultiplyVector(ray.direction), box.size * 0.5f, out float t) && t <= maxDistance)
                    {
                        maxDistance = t;
                        found = true;
                        hitInfo = new RaycastHit { collider = box, point = ray.GetPoint(t), distance = t };
                    }
                }
            }
            return found;
        }

        static bool Enter(Vector3 o, Vector3 d, Vector3 half, out float tEnter)
        {
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z) };
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            tEnter = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-12f) { if (os[i] < -hs[i] || os[i] > hs[i]) return false; continue; }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return false;
            }
            tEnter = tMin;
            return tMin >= 0f;
        }
    }

    public static class GUILayout
    {
        /// <summary>
        /// Draws nothing here, whereas Unity lays out a label when called inside OnGUI.
        /// </summary>
        public static void Label(string text) { }
    }
}
