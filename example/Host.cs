// The host: plays Unity's part. Builds the scenes, runs the frames and turns typed commands into a user's input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public class Host
{
    /// <summary>
    /// Values of every settable static field in the scanned assemblies. They are captured on the
    /// first RestoreStatics call and written back on each later call. The field is itself static,
    /// so the snapshot outlives each Start and is never retaken.
    /// </summary>
    static Dictionary<FieldInfo, object> initialStatics;

    // A fresh world, as a new process would have: statics, objects, time and input; then the "Preloader" scene.
    public void Start()
    {
        // Statics go back to their first-seen values before the three Reset calls, so whatever
        // those resets set lies on top of the restored state. Player is left out of the snapshot
        // and relies on Player.Reset alone.
        RestoreStatics();
        AppStore.Reset();
        DorviviaAppServices.Reset();
        Player.Reset();
        // The builders are registered before the LoadScene call at the end; their keys are the
        // names the "load" command takes.
        Player.SceneBuilders["Preloader"] = Scenes.Preloader.Build;
        Player.SceneBuilders["ExploreMode"] = Scenes.Explore.Build;
        Player.SceneBuilders["GameMode"] = Scenes.Game.Build;
        Player.SceneBuilders["NGUIExamples"] = Scenes.Examples.Build;
        Player.Layers["ViewerObject"] = 8;
        // Prefabs are built before any scene, since scene builders such as Scenes.Examples.Build
        // read Player.Prefabs by key.
        Player.Build(Scenes.Prefabs.Build);
        Player.LoadScene("Preloader");
    }

    static void RestoreStatics()
    {
        // Types come from the assemblies that hold MainController and UIWidget. Player is skipped,
        // and so are open generic types, whose static fields can't be read without type arguments.
        var types = typeof(MainController).Assembly.GetTypes().Concat(typeof(UIWidget).Assembly.GetTypes())
            .Where(t => t != typeof(Player) && !t.ContainsGenericParameters);
        // The snapshot is taken only once, at the first Start, so it holds the values from before
        // any scene was built.
        if (initialStatics == null)
        {
            initialStatics = new Dictionary<FieldInfo, object>();
            foreach (var t in types)
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly)
                        initialStatics[f] = f.GetValue(null);
        }
        // Only references are put back: an object a static held at snapshot time comes back in
        // whatever state it is in now.
        foreach (var kv in initialStatics) kv.Key.SetValue(null, kv.Value);
    }

    // Runs the commands and returns what was printed meanwhile (it is printed as well).
    public string Run(params string[] commands)
    {
        var was = Console.Out;
        var capture = new StringWriter();
        // Output goes to the previous writer and to the capture at once. The finally block
        // restores the previous writer even when a command throws; the exception then leaves Run
        // with nothing returned.
        Console.SetOut(new Tee(was, capture));
        try { foreach (var c in commands) Exec(c); }
        finally { Console.SetOut(was); }
        return capture.ToString();
    }

    public void Exec(string line)
    {
        // The first word picks the command. rest is everything after it, so paths with spaces stay
        // whole: "click UI Root/MainMenu/MainPanel/Explore" gives rest "UI
        // Root/MainMenu/MainPanel/Explore". Commands read a[1], a[2] and so on directly, so a
        // missing argument or a bad number throws.
        var a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        string rest = a.Length > 1 ? line.Trim().Substring(a[0].Length).Trim() : "";
        switch (a[0])
        {
            case "frames": Frames(I(a[1])); break;
            // Seconds become frames at 60 per second, rounded up: "wait 0.5" runs 30 frames and
            // "wait 0.01" runs 1.
            case "wait": Frames((int)Math.Ceiling(F(a[1]) * 60)); break;
            // The frame after the resize lets the scene see the new screen size.
            case "screen": Player.ScreenWidth = I(a[1]); Player.ScreenHeight = I(a[2]); Frames(1); break;
            case "tap": Tap(new Vector2(F(a[1]), F(a[2]))); break;
            case "click": Click(rest); break;
            // An optional sixth word gives the number of move frames, 10 by default.
            case "drag": Drag(new Vector2(F(a[1]), F(a[2])), new Vector2(F(a[3]), F(a[4])), a.Length > 5 ? I(a[5]) : 10); break;
            case "pinch": Pinch(new Vector2(F(a[1]), F(a[2])), F(a[3]), a.Length > 4 ? I(a[4]) : 10); break;
            // slide, choose and type set the component's value directly rather than through
            // touches, then run one frame. The path must resolve and carry the component, or Need
            // throws.
            case "slide": SplitPathAndValue(rest, out var sliderPath, out var sliderValue); Need<UIProgressBar>(sliderPath).value = F(sliderValue); Frames(1); break;
            case "choose": SplitPathAndValue(rest, out var listPath, out var item); Need<UIPopupList>(listPath).value = item; Frames(1); break;
            case "type": SplitPathAndValue(rest, out var inputPath, out var text); Need<UIInput>(inputPath).value = text; Frames(1); break;
            // The word is parsed as a KeyCode member name; an unknown name throws.
            case "key": Player.KeysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), a[1])); Frames(1); break;
            case "track":
                // Any third word other than "found" is passed as false.
                if (!Vuforia.TrackableBehaviour.Track(a[1], a[2] == "found")) Console.WriteLine("no target " + a[1]);
                Frames(1); break;
            case "gyro": Player.Gyro = Quaternion.Euler(F(a[1]), F(a[2]), F(a[3])); Frames(1); break;
            case "alert": if (!Prime31.EtceteraAndroid.AnswerAlert(rest)) Console.WriteLine("no alert with " + rest); Frames(1); break;
            // Unlike most commands, load runs no frame.
            case "load": Player.LoadScene(a[1]); break;
            case "show": Show(rest); break;
            case "prefs": Prefs(); break;
            default: Console.WriteLine("unknown command: " + a[0]); break;
        }
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same way whatever the machine's locale.
    /// </summary>
    static int I(string s) => int.Parse(s, CultureInfo.InvariantCulture);
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // "PATH VALUE": both may hold spaces; the path is the shortest prefix that names an object.
    static void SplitPathAndValue(string rest, out string path, out string value)
    {
        // Split points are tried left to right, and the first prefix that Find resolves wins. For
        // "UI Root/Slider 0.5", "UI" is tried first; if no root has that name, "UI Root/Slider"
        // becomes the path and "0.5" the value. With no space, or no prefix found, it throws.
        for (int i = rest.IndexOf(' '); i > 0; i = rest.IndexOf(' ', i + 1))
            if (Find(rest.Substring(0, i)) != null)
            {
                path = rest.Substring(0, i);
                value = rest.Substring(i + 1);
                return;
            }
        throw new ArgumentException("no object in " + rest);
    }

    /// <summary>
    /// An n of zero or less runs no frame.
    /// </summary>
    public static void Frames(int n) { for (int k = 0; k < n; k++) Player.Frame(); }

    /// <summary>
    /// A tap takes two frames, one pressed and one released.
    /// </summary>
    public static void Tap(Vector2 p)
    {
        Press(p);
        Release(p);
    }

    static void Press(Vector2 p)
    {
        Player.MousePosition = p;
        Player.MouseDown = Player.MouseHeld = true;
        Player.Touches.Clear();
        // One touch at p mirrors the mouse, so touch and mouse input both see the same press.
        Player.Touches.Add(p);
        Player.Frame();
    }

    static void Release(Vector2 p)
    {
        Player.MousePosition = p;
        Player.MouseHeld = false;
        Player.MouseUp = true;
        // The touch list is emptied on release, so touch input sees no finger in that frame.
        Player.Touches.Clear();
        Player.Frame();
    }

    public static void Drag(Vector2 from, Vector2 to, int n)
    {
        Press(from);
        // k runs from 1 to n, so the last move frame lands exactly on to. With n of 10 the finger
        // covers a tenth of the way each frame, and the drag takes n + 2 frames in all. With n of
        // zero or less there are no move frames.
        for (int k = 1; k <= n; k++)
        {
            var p = Vector2.Lerp(from, to, k / (float)n);
            Player.MousePosition = p;
            // This replaces the single touch that Press added.
            Player.Touches[0] = p;
            Player.Frame();
        }
        Release(to);
    }

    // Two fingers either side of the centre, their distance growing (or shrinking) by delta over n frames.
    public static void Pinch(Vector2 c, float delta, int n)
    {
        // k runs from 0 to n, giving n + 1 frames. The finger gap starts at 200 and ends at 200 +
        // delta: with delta -100 and n 10, half shrinks from 100 to 50 in steps of 5. half never
        // drops below 5, so the fingers stay at least 10 apart.
        for (int k = 0; k <= n; k++)
        {
            float half = Math.Max(5, (200 + delta * k / n) / 2);
            Player.Touches.Clear();
            Player.Touches.Add(new Vector2(c.x - half, c.y));
            Player.Touches.Add(new Vector2(c.x + half, c.y));
            Player.Frame();
        }
        // A last frame with no touches ends the gesture.
        Player.Touches.Clear();
        Player.Frame();
    }

    public static void Click(string path)
    {
        var t = Find(path);
        if (t == null) { Console.WriteLine("no object " + path); return; }
        var box = t.GetComponent<BoxCollider>();
        // Aims at the collider's centre in world space when there is a BoxCollider, else at the
        // object's origin.
        var point = box != null ? t.TransformPoint(box.center) : t.position;
        var cam = CameraShowing(t, point);
        if (cam == null) { Console.WriteLine("no camera shows " + path); return; }
        // Only x and y of the screen point are used; z, the depth, is dropped.
        var s = cam.WorldToScreenPoint(point);
        Tap(new Vector2(s.x, s.y));
    }

    static Camera CameraShowing(Transform t, Vector3 point)
    {
        var root = t;
        while (root.parent != null) root = root.parent;
        // An NGUI hierarchy, whose root has UIRoot, uses its own UICamera with no visibility
        // check. If it has none, the search falls through to the world cameras.
        if (root.GetComponent<UIRoot>() != null)
        {
            var uiCam = root.GetComponentInChildren<UICamera>();
            if (uiCam != null) return uiCam.GetComponent<Camera>();
        }
        var cams = Cameras().Where(c => c.isActiveAndEnabled && c.GetComponent<UICamera>() == null).ToList();
        // Camera.main is put first so it wins when several cameras show the point. It then appears
        // twice in the list, which does not change the result.
        if (Camera.main != null && cams.Contains(Camera.main)) cams.Insert(0, Camera.main);
        return cams.FirstOrDefault(c =>
        {
            var s = c.WorldToScreenPoint(point);
            // Visible means in front of the camera (positive depth) and inside the screen, edges
            // included.
            return s.z > 0 && s.x >= 0 && s.y >= 0 && s.x <= Player.ScreenWidth && s.y <= Player.ScreenHeight;
        });
    }

    static IEnumerable<Camera> Cameras() => Player.LiveObjects.Select(g => g.GetComponent<Camera>()).Where(c => c != null);

    // A hierarchy path "Root/Child/…", inactive objects included.
    public static Transform Find(string path)
    {
        // The first segment must name a root object, and the rest goes to Transform.Find. Roots
        // sharing that name are tried in LiveObjects order until one holds the rest of the path.
        var parts = path.Split('/', 2);
        foreach (var go in Player.LiveObjects)
        {
            if (go.transform.parent != null || go.name != parts[0]) continue;
            var t = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
            if (t != null) return t;
        }
        return null;
    }

    public static T Need<T>(string path) where T : Component
    {
        var t = Find(path);
        var c = t != null ? t.GetComponent<T>() : default(T);
        // Need throws rather than returning null, so slide, choose and type stop with a message
        // naming the component and the path.
        if (c == null) throw new ArgumentException("no " + typeof(T).Name + " at " + path);
        return c;
    }

    static void Show(string path)
    {
        var sb = new StringBuilder();
        // An empty path prints every active root. A named object that is itself inactive prints
        // nothing.
        if (path != "")
        {
            var t = Find(path);
            if (t == null) { Console.WriteLine("no object " + path); return; }
            ShowTree(t, 0, sb);
        }
        else
            foreach (var go in Player.LiveObjects.Where(g => g.transform.parent == null && g.activeSelf).ToList())
                ShowTree(go.transform, 0, sb);
        Console.Write(sb.ToString());
    }

    static void ShowTree(Transform t, int depth, StringBuilder sb)
    {
        // An inactive object is skipped together with its whole subtree. Each line is indented two
        // spaces per level and lists only values that differ from white, zero or one, e.g. `
        // Start "menu_start" pos=(0, -60, 0)`.
        if (!t.gameObject.activeSelf) return;
        sb.Append(' ', depth * 2).Append(t.name);
        var label = t.GetComponent<UILabel>();
        if (label != null) sb.Append(" \"").Append(label.text).Append('"');
        var w = t.GetComponent<UIWidget>();
        if (w != null && w.color != Color.white) sb.Append(" color=").Append(V(w.color.r, w.color.g, w.color.b, w.color.a));
        if (t.localPosition != Vector3.zero) sb.Append(" pos=").Append(V(t.localPosition.x, t.localPosition.y, t.localPosition.z));
        var e = t.localRotation.eulerAngles;
        if (e != Vector3.zero) sb.Append(" rot=").Append(V(e.x, e.y, e.z));
        if (t.localScale != Vector3.one) sb.Append(" scale=").Append(V(t.localScale.x, t.localScale.y, t.localScale.z));
        sb.Append('\n');
        foreach (Transform c in t) ShowTree(c, depth + 1, sb);
    }

    /// <summary>
    /// Each number is rounded to two places and written in invariant culture: V(1f, 0.333f) gives
    /// "(1, 0.33)".
    /// </summary>
    static string V(params float[] v) => "(" + string.Join(", ", v.Select(x => Math.Round(x, 2).ToString(CultureInfo.InvariantCulture))) + ")";

    static void Prefs()
    {
        // Saving first makes the file hold the current values; if the file does not exist, nothing
        // is printed.
        PlayerPrefs.Save();
        var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        if (File.Exists(file)) Console.Write(File.ReadAllText(file));
    }

    /// <summary>
    /// Only three writes are overridden; TextWriter's other Write and WriteLine overloads end in
    /// Write(char) or in these, so every output reaches both writers. Encoding comes from the first
    /// writer.
    /// </summary>
    class Tee : TextWriter
    {
        readonly TextWriter a, b;
        public Tee(TextWriter a, TextWriter b) { this.a = a; this.b = b; }
        public override Encoding Encoding => a.Encoding;
        public override void Write(char value) { a.Write(value); b.Write(value); }
        public override void Write(string value) { a.Write(value); b.Write(value); }
        public override void WriteLine(string value) { a.WriteLine(value); b.WriteLine(value); }
    }
}
