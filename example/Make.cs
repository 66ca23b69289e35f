// Scene-building helpers for the host: what a Unity scene file holds, made in code.
using System.Collections.Generic;
using UnityEngine;

public static class Make
{
    // A GameObject under parent (null: scene root) at a local position.
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        if (!active) go.SetActive(false);
        return go;
    }

    public static BoxCollider Box(GameObject go, float w, float h, float d = 1)
    {
        var c = go.AddComponent<BoxCollider>();
        c.size = new Vector3(w, h, d);
        return c;
    }

    public static UILabel Label(string name, Transform parent, string text, float x = 0, float y = 0)
    {
        var l = Obj(name, parent, x, y).AddComponent<UILabel>();
        l.text = text;
        return l;
    }

    public static UISprite Sprite(string name, Transform parent, float x = 0, float y = 0)
    {
        return Obj(name, parent, x, y).AddComponent<UISprite>();
    }

    // A clickable UI button: BoxCollider + UIButton (+ a background sprite), calling target.method on click.
    public static UIButton Button(string name, Transform parent, float x, float y, MonoBehaviour target = null, string method = null, float w = 100, float h = 40)
    {
        var go = Obj(name, parent, x, y);
        Box(go, w, h);
        go.AddComponent<UISprite>();
        var b = go.AddComponent<UIButton>();
        if (target != null) b.onClick.Add(new EventDelegate(target, method));
        return b;
    }

    // An old-style NGUI button: UIButtonMessage sends functionName to target on click.
    public static UIButtonMessage Message(GameObject button, GameObject target, string functionName)
    {
        var m = button.AddComponent<UIButtonMessage>();
        m.target = target;
        m.functionName = functionName;
        return m;
    }

    // A button that hides some objects and shows others when clicked.
    public static HideShow HideShow(Component button, GameObject[] hide, params GameObject[] show)
    {
        var h = button.gameObject.AddComponent<HideShow>();
        h.hideThese = hide;
        h.showThese = show;
        return h;
    }

    public static T[] Arr<T>(params T[] items) { return items; }

    public static List<T> List<T>(params T[] items) { return new List<T>(items); }
}
