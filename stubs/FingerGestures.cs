// Stand-in for FingerGestures (touch gesture library): a scene component that reads the input each frame and raises finger, tap, drag and pinch events.
using UnityEngine;

/// <summary>
/// Each single-finger event here gives finger index 0, and the mouse counts as that finger. The
/// FingerGestures library gives each finger its own index.
/// </summary>
public class FingerGestures : MonoBehaviour
{
    public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerMoveEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
    public delegate void TapEventHandler(Vector2 fingerPos);
    public delegate void DragMoveEventHandler(Vector2 fingerPos, Vector2 delta);
    public delegate void PinchMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);

    public static event FingerDownEventHandler OnFingerDown;
    public static event FingerMoveEventHandler OnFingerMove;
    public static event FingerUpEventHandler OnFingerUp;
    public static event TapEventHandler OnTap;
    public static event DragMoveEventHandler OnDragMove;
    public static event PinchMoveEventHandler OnPinchMove;

    const float TapSlop = 5f;

    static FingerGestures active;   // the one instance that raises the events

    bool fingerDown, moved;
    Vector2 startPos, lastPos;
    float downTime, lastPinchDistance = -1f;

    void Update()
    {
        if (active == null || !active.isActiveAndEnabled)
            active = this;
        if (active != this)
            return;

        var touches = Player.Touches;
        if (touches.Count >= 2)
        {
            float distance = Distance(touches[0], touches[1]);
            if (lastPinchDistance >= 0f && distance != lastPinchDistance && OnPinchMove != null)
                OnPinchMove(touches[0], touches[1], distance - lastPinchDistance);
            lastPinchDistance = distance;
            moved = true;
            lastPos = touches[0];
            return;
        }
        lastPinchDistance = -1f;

        Vector2 pos = touches.Count == 1 ? touches[0] : new Vector2(Player.MousePosition.x, Player.MousePosition.y);
        bool held = Player.MouseHeld || touches.Count == 1;

        if (!fingerDown && (Player.MouseDown || held))
        {
            fingerDown = true;
            moved = false;
            startPos = lastPos = pos;
            downTime = Time.time;
            if (OnFingerDown != null) OnFingerDown(0, pos);
        }
        else if (fingerDown && held && pos != lastPos)
        {
            if (Distance(pos, startPos) > TapSlop)
                moved = true;
            if (OnFingerMove != null) OnFingerMove(0, pos);
            if (moved && OnDragMove != null) OnDragMove(pos, new Vector2(pos.x - lastPos.x, pos.y - lastPos.y));
            lastPos = pos;
        }

        if (fingerDown && (!held || Player.MouseUp))
        {
            fingerDown = false;
            if (OnFingerUp != null) OnFingerUp(0, pos, Time.time - downTime);
            if (!moved && OnTap != null) OnTap(pos);
        }
    }

    static float Distance(Vector2 a, Vector2 b)
    {
        float dx = a.x - b.x, dy = a.y - b.y;
        return (float)System.Math.Sqrt(dx * dx + dy * dy);
    }
}
