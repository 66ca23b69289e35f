// Stand-in for the Unity engine: the object model (Object, Component, Behaviour, MonoBehaviour, GameObject).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        string objName;

        public string name
        {
            get => this is Component c ? c.gameObject.objName : objName;
            set { if (this is Component c) c.gameObject.objName = value; else objName = value; }
        }

        public static void Destroy(Object obj)
        {
            if (obj != null && !Player.DestroyQueue.Contains(obj)) Player.DestroyQueue.Add(obj);
        }

        public static Object Instantiate(Object original) => Clone(original, null, Quaternion.identity);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            // Any object, root or child, is marked to be kept here; Unity honours
            // DontDestroyOnLoad only for root objects (or components on them) and logs a warning
            // for others.
            if (g != null) g.keep = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var g in Player.LiveObjects)
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) return g;
                foreach (var c in g.comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public static Object[] FindObjectsOfTypeIncludingAssets(Type type)
        {
            var l = new List<Object>();
            foreach (var g in Player.Objects)
            {
                if (g.destroyed) continue;
                if (type.IsInstanceOfType(g)) l.Add(g);
                l.AddRange(g.comps.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
            }
            var a = Array.CreateInstance(type, l.Count);
            for (int i = 0; i < l.Count; i++) a.SetValue(l[i], i);
            return (Object[])a;
        }

        public static implicit operator bool(Object exists) => !ReferenceEquals(exists, null) && !exists.destroyed;
        public static bool operator ==(Object x, Object y)
        {
            bool xn = !x, yn = !y;
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && !this);
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Instantiate: copy the hierarchy, then every component field with references inside it remapped to the copies.
        static Object Clone(Object o, Vector3? pos, Quaternion rot)
        {
            if (o == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = o as GameObject ?? (o as Component)?.gameObject;
            if (src == null)
            {
                var c = (Object)o.MemberwiseClone();
                c.id = ++lastId;
                return c;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            bool prev = Player.Suspended;
            Player.Suspended = true;
            GameObject root;
            try
            {
                // The copied root keeps the source's name unchanged, whereas Unity names the clone
                // with a "(Clone)" suffix.
                root = CopyTree(src, map, pairs);
                foreach (var (s, d) in pairs)
                {
                    CopyFields(s, d, map, 0);
                    if (s is Behaviour sb) ((Behaviour)d).en = sb.en;
                }
            }
            finally { Player.Suspended = prev; }
            if (pos.HasValue) { root.transform.position = pos.Value; root.transform.rotation = rot; }
            Player.SyncTree(root);
            return map[o];
        }

        static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(s.name) { layer = s.layer, tag = s.tag };
            g.activeSelfFlag = s.activeSelfFlag;
            map[s] = g;
            map[s.transform] = g.transform;
            g.transform.localPosition = s.transform.localPosition;
            g.transform.localRotation = s.transform.localRotation;
            g.transform.localScale = s.transform.localScale;
            foreach (var c in s.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var d = g.AddRaw(c.GetType());
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (var k in s.transform.kids) CopyTree(k.gameObject, map, pairs).transform.SetParent(g.transform, false);
            return g;
        }

        internal static bool IsCore(Type t) => t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
        const BindingFlags AllFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static void CopyFields(object s, object d, Dictionary<Object, Object> map, int depth)
        {
            // Every declared instance field is copied, public or private, [NonSerialized] or not,
            // and values such as dictionaries end up shared by reference; Unity copies only
            // serialized fields and leaves the rest at what the new script's field initializers
            // give.
            for (var t = s.GetType(); t != null && !IsCore(t); t = t.BaseType)
                foreach (var f in t.GetFields(AllFields))
                    f.SetValue(d, CopyValue(f.GetValue(s), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                // A null field stays null in the copy here; Unity's serializer replaces a null
                // field of a [Serializable] class type with a new instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a when a.Rank == 1:
                    var r = (Array)a.Clone();
                    if (!a.GetType().GetElementType().IsValueType)
                        for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return r;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(CopyValue(x, map, depth));
                    return nl;
            }
            // Nesting stops after seven levels and deeper values are shared by reference with the
            // source; Unity's serializer goes to ten levels.
            if (depth < 7 && IsSerializableClass(v.GetType()))
            {
                var n = RuntimeHelpers.GetUninitializedObject(v.GetType());
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return v;
        }

        internal static bool IsSerializableClass(Type t) =>
            t.IsClass && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && (t.Namespace == null || !t.Namespace.StartsWith("System")) && t.IsDefined(typeof(SerializableAttribute), false);

        // What Unity's serializer gives a new script: public fields never null (strings "", empty arrays/lists, [Serializable] classes new).
        internal static void SerializedDefaults(object o, int depth)
        {
            for (var t = o.GetType(); t != null && !IsCore(t) && t.Namespace != "UnityEngine"; t = t.BaseType)
                foreach (var f in t.GetFields(AllFields))
                {
                    // Only public fields are filled in this stub; Unity also fills private fields
                    // marked [SerializeField].
                    if (!f.IsPublic || f.IsInitOnly || f.IsNotSerialized || f.GetValue(o) != null) continue;
                    var ft = f.FieldType;
                    object v = null;
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray && ft.GetArrayRank() == 1) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                    else if (depth < 7 && IsSerializableClass(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        v = Activator.CreateInstance(ft);
                        SerializedDefaults(v, depth + 1);
                    }
                    if (v != null) f.SetValue(o, v);
                }
        }
    }

    public class Component : Object
    {
        [ThreadStatic] internal static GameObject pending;
        readonly GameObject go = pending;

        public Transform transform => go.transform;
        public GameObject gameObject => go;
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool en = true;
        public bool enabled
        {
            get => en;
            set { if (en == value) return; en = value; if (this is MonoBehaviour m) Player.Sync(m); }
        }
        public bool isActiveAndEnabled => en && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, on;

        public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName)
        {
            var mi = Player.Method(GetType(), methodName);
            if (mi == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Player.Invoke(this, mi, null) is IEnumerator e ? StartCoroutine(e) : null;
        }
        public void StopAllCoroutines() => Player.StopCoroutines(this);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Player.Repeat(this, methodName, time, repeatRate);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeSelfFlag = true, asset, keep;
        /// <summary>
        /// A plain field, so any string is accepted; Unity's tag setter throws when the tag is not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Player.Objects.Add(this);
            transform = (Transform)AddRaw(typeof(Transform));
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any value is stored in this stub; Unity accepts only layers 0 to 31 and logs an error
        /// otherwise.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => activeSelfFlag && !destroyed && (transform.par is null || transform.par.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            Player.SyncTree(this);
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t && !c.destroyed) return t;
            return default;
        }
        public Component GetComponent(Type type) => comps.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => comps.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => Tree<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Tree<T>().ToArray();

        // Components of this object and its descendants, active ones only (Unity's default includeInactive = false).
        internal IEnumerable<T> Tree<T>()
        {
            if (!activeInHierarchy) yield break;
            var stack = new Stack<GameObject>();
            stack.Push(this);
            while (stack.Count > 0)
            {
                var g = stack.Pop();
                foreach (var c in g.comps.ToArray()) if (c is T t && !c.destroyed) yield return t;
                for (int i = g.transform.kids.Count - 1; i >= 0; i--)
                    if (g.transform.kids[i].gameObject.activeSelfFlag) stack.Push(g.transform.kids[i].gameObject);
            }
        }

        internal Component AddRaw(Type t)
        {
            var prev = Component.pending;
            Component.pending = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(t, true); }
            finally { Component.pending = prev; }
            comps.Add(c);
            return c;
        }

        public Component AddComponent(Type componentType)
        {
            var c = AddRaw(componentType);
            SerializedDefaults(c, 0);
            if (c is MonoBehaviour m) Player.Sync(m);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public void SendMessage(string methodName, SendMessageOptions options) => Send(methodName, null, false, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Send(methodName, value, true, options);

        void Send(string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool any = false;
            if (activeInHierarchy)
                foreach (var c in comps.ToArray())
                {
                    if (!(c is MonoBehaviour m) || m.destroyed) continue;
                    var mi = PickMessage(m.GetType(), name, hasValue);
                    if (mi == null) continue;
                    any = true;
                    object[] args = null;
                    if (mi.GetParameters().Length == 1)
                    {
                        var pt = mi.GetParameters()[0].ParameterType;
                        object a = value;
                        if (a != null && !pt.IsInstanceOfType(a))
                            try { a = Convert.ChangeType(a, pt.IsEnum ? Enum.GetUnderlyingType(pt) : pt); if (pt.IsEnum) a = Enum.ToObject(pt, a); }
                            catch (Exception) { Debug.LogError("SendMessage " + name + " has wrong parameter type " + pt.Name); continue; }
                        args = new[] { a };
                    }
                    Player.Invoke(m, mi, args);
                }
            if (!any && options != SendMessageOptions.DontRequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static MethodInfo PickMessage(Type t, string name, bool hasValue)
        {
            MethodInfo zero = null;
            for (; t != null && !IsCore(t); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name) continue;
                    int n = mi.GetParameters().Length;
                    if (n == 1 && hasValue) return mi;
                    if (n == 0 && zero == null) zero = mi;
                }
            return zero;
        }

        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            var seg = name.Trim('/').Split('/');
            foreach (var g in Player.LiveObjects)
            {
                if (!g.activeInHierarchy) continue;
                var t = g.transform;
                int i = seg.Length - 1;
                for (; i >= 0 && !(t is null) && t.name == seg[i]; i--) t = t.par;
                if (i < 0 && (!rooted || t is null)) return g;
            }
            return null;
        }
    }
}
