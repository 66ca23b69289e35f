// Stand-in for NGUI (the UI library): widgets, panels, the UI camera, buttons, toggles, sliders, popups, inputs, tweens.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

// real NGUI: UIWidget : UIRect : MonoBehaviour
public class UIWidget : MonoBehaviour
{
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    public float aspectRatio = 1f;
    AspectRatioSource mKeep;
    Color mColor = Color.white;
    protected int mWidth = 100, mHeight = 100;

    // Leaving Free records the current proportions; width/height then keep them.
    public AspectRatioSource keepAspectRatio
    {
        get => mKeep;
        set { if (value != AspectRatioSource.Free && mHeight != 0) aspectRatio = mWidth / (float)mHeight; mKeep = value; }
    }
    public Color color { get => mColor; set => mColor = value; }
    public float alpha { get => mColor.a; set => mColor.a = Math.Clamp(value, 0f, 1f); }
    public int width
    {
        get => mWidth;
        set { mWidth = value; if (mKeep == AspectRatioSource.BasedOnWidth && aspectRatio != 0) mHeight = (int)Math.Round(value / aspectRatio); }
    }
    public int height
    {
        get => mHeight;
        set { mHeight = value; if (mKeep == AspectRatioSource.BasedOnHeight) mWidth = (int)Math.Round(value * aspectRatio); }
    }
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text { get; set; } = "";
    public int lineWidth { get => width; set => width = value; }
}

// real NGUI: UISprite : UIBasicSprite : UIWidget
public class UISprite : UIWidget { }

// real NGUI: UITexture : UIBasicSprite : UIWidget
public class UITexture : UIWidget
{
    public Texture mainTexture { get; set; }

    public override void MakePixelPerfect()
    {
        if (mainTexture == null) return;
        mWidth = mainTexture.width;
        mHeight = mainTexture.height;
        if (keepAspectRatio != AspectRatioSource.Free && mHeight != 0) aspectRatio = mWidth / (float)mHeight;
    }
}

// real NGUI: UIPanel : UIRect : MonoBehaviour
public class UIPanel : MonoBehaviour
{
    float mAlpha = 1f;
    public float alpha { get => mAlpha; set => mAlpha = Math.Clamp(value, 0f, 1f); }
    public UIDrawCall.Clipping clipping { get; set; }
    public Vector4 clipRange { get; set; }
}

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None, HardClip, AlphaClip, SoftClip, TextureMask, ConstrainButDontClip }
}

/// <summary>
/// Here activeHeight always equals the screen height. NGUI's UIRoot also has scaling styles, a
/// manual height and minimum and maximum heights.
/// </summary>
public class UIRoot : MonoBehaviour
{
    // Pixel-perfect: the UI is as many units tall as the screen is pixels (UICamera keeps its camera so).
    public int activeHeight => Screen.height;
}

// Turns the host's pointer into NGUI events: OnPress(true/false) and OnClick to the collider's GameObject.
public class UICamera : MonoBehaviour
{
    // Stays on the camera that last handled input (the scripts read it outside NGUI events too).
    public static Camera currentCamera;
    static readonly List<UICamera> list = new List<UICamera>();
    GameObject mPressed;

    public static Camera mainCamera
    {
        get
        {
            foreach (var c in list)
                if (c != null && c.isActiveAndEnabled) return c.GetComponent<Camera>();
            return null;
        }
    }

    protected void OnEnable()
    {
        list.Add(this);
        if (currentCamera == null) currentCamera = GetComponent<Camera>();
    }

    protected void OnDisable()
    {
        list.Remove(this);
        mPressed = null;
        if (currentCamera == GetComponent<Camera>()) currentCamera = mainCamera;
    }

    protected void Update()
    {
        var cam = GetComponent<Camera>();
        if (cam == null || !cam.isActiveAndEnabled) return;
        // Here the camera's size is set so that one unit is one screen pixel. In NGUI the UI
        // camera keeps its size and UIRoot scales the hierarchy instead.
        cam.orthographicSize = Screen.height / 2f;
        currentCamera = cam;
        var over = Physics.Raycast(cam.ScreenPointToRay(Player.MousePosition), out RaycastHit hit) ? hit.collider.gameObject : null;
        // This stub reads only the mouse state and sends only OnPress and OnClick. NGUI's UICamera
        // also handles touches and sends hover, drag, drop, select and scroll events.
        if (Player.MouseDown)
        {
            mPressed = over;
            if (over != null) over.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        }
        if (Player.MouseUp && mPressed != null)
        {
            var pressed = mPressed;
            mPressed = null;
            pressed.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            if (pressed != null && pressed == over) pressed.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }
}

// real NGUI: UIButton : UIButtonColor : UIWidgetContainer : MonoBehaviour
public class UIButton : MonoBehaviour
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    UIWidget mWidget;
    /// <summary>
    /// No hover, pressed or disabled tint is applied here. The widget's colour changes only through
    /// defaultColor, unlike NGUI's button colour states.
    /// </summary>
    Color mStartColor, mDefaultColor;
    bool mInit;

    public bool isEnabled
    {
        get { var c = GetComponent<Collider>(); return enabled && (c == null || c.enabled); }
        set { var c = GetComponent<Collider>(); if (c != null) c.enabled = value; else enabled = value; }
    }

    // The tinted widget: on this object, else its first child widget; its colour at Awake is the start colour.
    void Init()
    {
        if (mInit) return;
        mInit = true;
        mWidget = GetComponentInChildren<UIWidget>();
        mStartColor = mDefaultColor = mWidget != null ? mWidget.color : Color.white;
    }

    protected void Awake() => Init();

    public Color defaultColor
    {
        get { Init(); return mDefaultColor; }
        set { Init(); mDefaultColor = value; if (mWidget != null) mWidget.color = value; }
    }

    public void ResetDefaultColor() { Init(); defaultColor = mStartColor; }

    protected void OnClick()
    {
        if (!isEnabled) return;
        var prev = current;
        current = this;
        try { EventDelegate.Execute(onClick); } finally { current = prev; }
    }
}

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    /// <summary>
    /// Only the click trigger is handled here. NGUI's UIButtonMessage also offers other triggers
    /// and can send the message to children.
    /// </summary>
    protected void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName)) return;
        (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

// real NGUI: UIToggle : UIWidgetContainer : MonoBehaviour
public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public GameObject eventReceiver;
    public string functionName;
    public bool startsActive;
    bool mValue, mStarted;

    protected void Awake()
    {
        if (mStarted) return;
        mStarted = true;
        mValue = startsActive;
    }

    // Before Awake a set only changes the starting state, without notifying.
    public bool value
    {
        get => mStarted ? mValue : startsActive;
        set
        {
            if (!mStarted) { startsActive = value; return; }
            if (mValue == value) return;
            mValue = value;
            var prev = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
                if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
                    eventReceiver.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
            }
            finally { current = prev; }
        }
    }
    public bool isChecked { get => value; set => this.value = value; }

    /// <summary>
    /// Each toggle flips on its own here. NGUI's group setting, which turns the other toggles of a
    /// group off, does not exist in this stub.
    /// </summary>
    protected void OnClick() { if (enabled) value = !value; }
}

// real NGUI: UIPopupList : UIWidgetContainer : MonoBehaviour
public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string mValue;

    /// <summary>
    /// No list opens on click in this stub. A selection happens only when code sets value.
    /// </summary>
    public string value
    {
        get => mValue;
        set
        {
            if (mValue == value) return;
            mValue = value;
            var prev = current;
            current = this;
            try { EventDelegate.Execute(onChange); } finally { current = prev; }
        }
    }
    public string selection { get => value; set => this.value = value; }
}

// real NGUI: UIProgressBar : UIWidgetContainer : MonoBehaviour
public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float mValue = 1f;

    public float value
    {
        get => mValue;
        set
        {
            var v = Math.Clamp(value, 0f, 1f);
            if (mValue == v) return;
            mValue = v;
            var prev = current;
            current = this;
            try { EventDelegate.Execute(onChange); } finally { current = prev; }
        }
    }
}

public class UISlider : UIProgressBar
{
    public float sliderValue { get => value; set => this.value = value; }
}

public class UIInput : MonoBehaviour
{
    public UILabel label;
    string mValue = "";

    /// <summary>
    /// Typing is not simulated here, and setting value raises no change event. NGUI's UIInput runs
    /// its onChange delegates when the value changes.
    /// </summary>
    public string value
    {
        get => mValue;
        set { mValue = value ?? ""; if (label != null) label.text = mValue; }
    }
}

// real NGUI: TweenAlpha : UITweener : MonoBehaviour
public class TweenAlpha : MonoBehaviour
{
    public float from, to, duration;
    float mElapsed;

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        var tw = go.GetComponent<TweenAlpha>();
        if (tw == null) tw = go.AddComponent<TweenAlpha>();
        tw.from = tw.Value;
        tw.to = alpha;
        tw.duration = duration;
        tw.mElapsed = 0;
        tw.enabled = duration > 0;
        if (duration <= 0) tw.Value = alpha;
        return tw;
    }

    // The alpha of the widget or panel on this object (else the first child widget).
    public float Value
    {
        get
        {
            var w = GetComponent<UIWidget>();
            if (w != null) return w.alpha;
            var p = GetComponent<UIPanel>();
            if (p != null) return p.alpha;
            w = GetComponentInChildren<UIWidget>();
            return w != null ? w.alpha : 1f;
        }
        set
        {
            var w = GetComponent<UIWidget>();
            var p = w == null ? GetComponent<UIPanel>() : null;
            if (w == null && p == null) w = GetComponentInChildren<UIWidget>();
            if (w != null) w.alpha = value;
            else if (p != null) p.alpha = value;
        }
    }

    /// <summary>
    /// This tween plays once and is linear, with no delay, curve, ping-pong or loop style, and no
    /// onFinished callback, unlike NGUI's UITweener.
    /// </summary>
    protected void Update()
    {
        mElapsed += Time.deltaTime;
        var f = duration <= 0 ? 1f : Math.Min(1f, mElapsed / duration);
        Value = f >= 1f ? to : from + (to - from) * f;
        if (f >= 1f) enabled = false;
    }
}

public static class NGUITools
{
    public static int RandomRange(int min, int max) => min >= max ? min : UnityEngine.Random.Range(min, max + 1);
}

[Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    // Calls target.methodName() of any access (base classes included) while the target is alive.
    public void Execute()
    {
        if (target == null || string.IsNullOrEmpty(methodName)) return;
        // Only methods with no parameters are found here. NGUI's EventDelegate can also pass
        // parameters and run one-shot delegates.
        const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var m = t.GetMethod(methodName, F, null, Type.EmptyTypes, null);
            if (m == null) continue;
            try { m.Invoke(target, null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return;
        }
        Debug.LogError("EventDelegate: no method " + methodName + " on " + target.GetType().Name);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var d in list.ToArray()) d?.Execute();
    }
}
