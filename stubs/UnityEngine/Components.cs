// Stand-in for the Unity engine: cameras, colliders, renderers, audio, animation and assets (state only, nothing rendered).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Player.LiveObjects)
                {
                    if (g == null || !g.activeInHierarchy || g.tag != "MainCamera") continue;
                    var c = g.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        /// <summary>
        /// Here aspect is read-only and comes from the screen size. Unity's Camera.aspect uses the
        /// camera's pixel rect and can be set.
        /// </summary>
        public float aspect => (float)Player.ScreenWidth / Player.ScreenHeight;
        float HalfHeight(float depth) => orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        // Screen pixels (origin bottom-left) and z = distance along the camera's forward axis.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            var local = new Vector3((2f * position.x / Player.ScreenWidth - 1f) * h * aspect, (2f * position.y / Player.ScreenHeight - 1f) * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(l.z);
            return new Vector3((l.x / (h * aspect) + 1f) * 0.5f * Player.ScreenWidth, (l.y / h + 1f) * 0.5f * Player.ScreenHeight, l.z);
        }

        // From the point on the near plane: along forward (orthographic) or away from the camera's position (perspective).
        public Ray ScreenPointToRay(Vector3 pos)
        {
            var start = ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane));
            return new Ray(start, orthographic ? transform.rotation * Vector3.forward : start - transform.position);
        }
    }

    public class Collider : Component
    {
        bool on = true;
        public bool enabled { get => on; set => on = value; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Renderer : Component
    {
        bool on = true, sharedSet;
        Material shared;
        public bool enabled { get => on; set => on = value; }

        // Like a renderer saved in a scene, it starts with a material of its own.
        public Material sharedMaterial
        {
            get { if (!sharedSet) { shared = new Material { name = "Default-Material" }; sharedSet = true; } return shared; }
            set { shared = value; sharedSet = true; }
        }

        // A copy of the shared material, made once for this renderer and used from then on.
        public Material material
        {
            get
            {
                var m = sharedMaterial;
                if (m is null || m.owner != this)
                {
                    m = new Material(m) { owner = this };
                    if (!(shared is null)) m.name = shared.name + " (Instance)";
                    sharedMaterial = m;
                }
                return m;
            }
            set => sharedMaterial = value;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        bool playing;
        float started;
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public float spatialBlend { get; set; }
        public AudioClip clip { get; set; }
        // Plays from Play until Stop, or until a non-looping clip's length has passed.
        public bool isPlaying => playing && clip != null && (loop || clip.length <= 0f || Player.GameTime - started < clip.length);
        public void Play() { playing = clip != null; started = Player.GameTime; }
        public void Stop() { playing = false; }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public sealed class Animation : Behaviour
    {
        public AnimationClip clip;
        bool playing;
        int playedFrame;
        float playedTime;
        // Playing from Play until Stop or until the clip's length has passed (no clip: until the next frame).
        public bool isPlaying => playing && (Player.FrameCount == playedFrame || Player.GameTime - playedTime < (clip != null ? clip.length : 0f));
        public bool Play() { playing = true; playedFrame = Player.FrameCount; playedTime = Player.GameTime; return true; }
        /// <summary>
        /// The name is ignored here: the default clip plays and the call returns true even without
        /// a clip. Unity plays the named clip and returns false when it does not exist.
        /// </summary>
        public bool Play(string animation) => Play();
        public void Stop() { playing = false; }
    }

    public sealed class ParticleSystem : Component
    {
        public bool playOnAwake { get; set; } = true;
        /// <summary>
        /// Both methods do nothing here, since this stub simulates no particles. In Unity, Stop
        /// ends emission and Clear removes the live particles.
        /// </summary>
        public void Stop() { }
        public void Clear() { }
    }

    public sealed class AudioClip : Object
    {
        float len;
        public AudioClip() { }
        internal AudioClip(string name, float length) { this.name = name; len = length; }
        public float length => len;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip(name, frequency > 0 ? (float)lengthSamples / frequency : 0f);
    }

    public class Material : Object
    {
        internal Renderer owner;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public int renderQueue { get; set; } = 2000;

        public Material() { }
        public Material(Material source)
        {
            if (source is null) return;
            name = source.name;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            renderQueue = source.renderQueue;
        }
    }

    public class Texture : Object
    {
        internal int w, h;
        public virtual int width => w;
        public virtual int height => h;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public sealed class Texture2D : Texture
    {
        Color[] pixels;
        internal byte[] encoded;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            w = width; h = height;
            pixels = new Color[Math.Max(0, width * height)];
        }

        // An image file's texture: name and size from the PNG/JPEG header; pixels are not decoded.
        internal static Texture2D FromBytes(string name, byte[] bytes)
        {
            int w = 8, h = 8;
            ReadSize(bytes ?? Array.Empty<byte>(), ref w, ref h);
            return new Texture2D(w, h) { name = name, encoded = bytes };
        }

        static int BE16(byte[] b, int i) => b[i] << 8 | b[i + 1];
        static int BE32(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];

        static void ReadSize(byte[] b, ref int w, ref int h)
        {
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G') { w = BE32(b, 16); h = BE32(b, 20); return; }
            if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8) return;
            for (int i = 2; i + 9 < b.Length;)
            {
                if (b[i] != 0xFF) return;
                int m = b[i + 1];
                if (m == 0xFF) { i++; continue; }
                if (m == 0x01 || (m >= 0xD0 && m <= 0xD9)) { i += 2; continue; }
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) { h = BE16(b, i + 5); w = BE16(b, i + 7); return; }
                i += 2 + BE16(b, i + 2);
            }
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != pixels.Length) throw new ArgumentException("SetPixels: array size does not match the texture");
            Array.Copy(colors, pixels, pixels.Length);
        }
        /// <summary>
        /// This does nothing here, since nothing is rendered. In Unity it uploads the pixel changes
        /// to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        string decoded;
        internal TextAsset(string name, byte[] bytes) { this.name = name; data = bytes ?? Array.Empty<byte>(); }
        public string text => decoded ??= Assets.Decode(data);
        public override string ToString() => text;
    }

    static class Assets
    {
        internal static string Decode(byte[] b) => new StreamReader(new MemoryStream(b), Encoding.UTF8, true).ReadToEnd();

        // The asset a Resources file holds, by its extension; null for other files.
        internal static Object FromFile(string path)
        {
            string name = Path.GetFileNameWithoutExtension(path);
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".txt": case ".csv": case ".bytes": case ".json": case ".xml": case ".html": case ".htm": case ".yaml":
                    return new TextAsset(name, File.ReadAllBytes(path));
                case ".png": case ".jpg": case ".jpeg":
                    return Texture2D.FromBytes(name, File.ReadAllBytes(path));
                case ".wav": case ".ogg": case ".mp3": case ".aif": case ".aiff":
                    return new AudioClip(name, WavLength(File.ReadAllBytes(path)));
                default: return null;
            }
        }

        // Seconds of sound in a RIFF/WAVE file (0 for other formats).
        static float WavLength(byte[] b)
        {
            if (b.Length < 44 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE") return 0f;
            int byteRate = 0;
            for (int i = 12; i + 8 <= b.Length;)
            {
                string id = Encoding.ASCII.GetString(b, i, 4);
                int size = BitConverter.ToInt32(b, i + 4);
                if (id == "fmt " && i + 16 <= b.Length) byteRate = BitConverter.ToInt32(b, i + 16);
                if (id == "data") return byteRate > 0 ? (float)size / byteRate : 0f;
                if (size < 0) break;
                i += 8 + size + (size & 1);
            }
            return 0f;
        }
    }
}
