// Stand-in for iTween (tweening library): MoveTo/RotateTo/ScaleTo add a tween component that reaches its goal over game time.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind { Move, Rotate, Scale }

    static readonly List<iTween> running = new List<iTween>();

    Kind kind;
    bool isLocal;
    float duration, elapsed;
    Vector3 from, to, goal;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        // With an odd number of arguments this stub silently drops the last one, while iTween logs
        // an error and returns null.
        for (int n = 0; n + 1 < args.Length; n += 2)
            table[args[n]] = args[n + 1];
        return table;
    }

    public static void Stop(GameObject target)
    {
        foreach (var tween in running.ToArray())
            if (tween == null || tween.gameObject == target)
                Remove(tween);
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }

    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

    static void Remove(iTween tween)
    {
        running.Remove(tween);
        if (tween == null)
            return;
        tween.enabled = false;
        Destroy(tween);
    }

    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        foreach (var old in running.ToArray())
            if (old == null || (old.gameObject == target && old.kind == kind))
                Remove(old);

        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.isLocal = args["isLocal"] is bool local && local;
        tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.from = tween.Current();
        tween.goal = tween.Goal(args);
        tween.to = tween.goal;
        if (kind == Kind.Rotate)
            tween.to = new Vector3(Unwrap(tween.from.x, tween.goal.x), Unwrap(tween.from.y, tween.goal.y), Unwrap(tween.from.z, tween.goal.z));
        running.Add(tween);
    }

    // the goal angle nearest to the current one, so the turn takes the short way round
    static float Unwrap(float from, float to)
    {
        float delta = (to - from) % 360f;
        if (delta > 180f) delta -= 360f;
        if (delta < -180f) delta += 360f;
        return from + delta;
    }

    Vector3 Current()
    {
        switch (kind)
        {
            case Kind.Move: return isLocal ? transform.localPosition : transform.position;
            case Kind.Rotate: return (isLocal ? transform.localRotation : transform.rotation).eulerAngles;
            default: return transform.localScale;
        }
    }

    Vector3 Goal(Hashtable args)
    {
        string key = kind == Kind.Move ? "position" : kind == Kind.Rotate ? "rotation" : "scale";
        Vector3 value = from;
        if (args[key] is Vector3 vector)
            value = vector;
        else if (args[key] is Transform other)
        {
            value = kind == Kind.Move ? (isLocal ? other.localPosition : other.position)
                : kind == Kind.Rotate ? (isLocal ? other.localRotation : other.rotation).eulerAngles
                : other.localScale;
        }
        if (args.ContainsKey("x")) value.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) value.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) value.z = Convert.ToSingle(args["z"]);
        return value;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        bool done = duration <= 0f || elapsed >= duration;
        // Progress is linear here, while iTween's default ease type is easeOutExpo; this stub
        // reads no easetype, delay or callback keys at all.
        Vector3 value = done ? goal : Vector3.Lerp(from, to, elapsed / duration);
        switch (kind)
        {
            case Kind.Move:
                if (isLocal) transform.localPosition = value; else transform.position = value;
                break;
            case Kind.Rotate:
                if (isLocal) transform.localRotation = Quaternion.Euler(value); else transform.rotation = Quaternion.Euler(value);
                break;
            default:
                transform.localScale = value;
                break;
        }
        if (done)
            Remove(this);
    }
}
