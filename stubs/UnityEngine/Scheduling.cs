// Stand-in for the Unity engine: coroutines, async operations, game time and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // A yield value that a coroutine waits on while keepWaiting (e.g. WWW).
    internal interface IYieldInstruction { bool keepWaiting { get; } }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame;
        internal float waitUntil;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal bool done;
        internal float prog;
        internal int doneAt = -1;
        public bool isDone => done || (doneAt >= 0 && Player.FrameCount >= doneAt);
        public float progress => isDone ? 1f : prog;
        internal static AsyncOperation NextFrame() => new AsyncOperation { doneAt = Player.FrameCount + 1 };
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object obj;
        public Object asset => obj;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static void Clear() => cache.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            if (Player.Prefabs.TryGetValue(path, out var p) && p != null)
            {
                if (type.IsInstanceOfType(p)) return p;
                if (typeof(Component).IsAssignableFrom(type)) return p.GetComponent(type);
            }
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var dir = Path.GetDirectoryName(full);
            var stem = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (!string.Equals(Path.GetFileNameWithoutExtension(f), stem, StringComparison.OrdinalIgnoreCase)) continue;
                if (!cache.TryGetValue(f, out var a))
                {
                    a = Assets.FromFile(f);
                    if (a == null) continue;
                    cache[f] = a;
                }
                if (type.IsInstanceOfType(a)) return a;
            }
            return null;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        /// <summary>
        /// Loads at once inside the call and only reports done one frame later, whereas Unity loads
        /// in the background.
        /// </summary>
        static ResourceRequest LoadAsync(string path, Type t) => new ResourceRequest { obj = Load(path, t), doneAt = Player.FrameCount + 1 };

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var k in cache.Where(kv => ReferenceEquals(kv.Value, assetToUnload)).Select(kv => kv.Key).ToList()) cache.Remove(k);
        }

        /// <summary>
        /// Unloads nothing and only completes on the next frame.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => AsyncOperation.NextFrame();
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 s, unlike Unity, where it is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        /// <summary>
        /// Returns game time here, whereas Unity gives real seconds since startup, unaffected by
        /// time scale.
        /// </summary>
        public static float realtimeSinceStartup => Player.GameTime;
        public static float time => Player.GameTime;
    }
}
