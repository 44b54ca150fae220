// Stand-in for the iTween tweening plug-in: move, rotate, scale and punch tweens driven by Update.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutQuad, easeOutCubic, easeOutExpo, easeOutBack, easeOutElastic }
    public enum LoopType { none, loop, pingPong }

    string kind;
    bool local;
    EaseType ease;
    LoopType loop;
    float time, t;
    bool back;
    Vector3 from, to, added;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
            h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
    public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, "rotateAdd", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
    public static void PunchScale(GameObject target, Hashtable args) { Launch(target, "punchScale", args); }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            tween.Finish();
    }

    public static void Stop(GameObject target, bool includeChildren)
    {
        Stop(target);
        if (!includeChildren) return;
        for (int i = 0; i < target.transform.childCount; i++)
            Stop(target.transform.GetChild(i).gameObject, true);
    }

    // A new tween replaces a running one of the same property (position, rotation or scale).
    static void Launch(GameObject target, string kind, Hashtable args)
    {
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.enabled && Property(old.kind) == Property(kind))
                old.Finish();
        target.AddComponent<iTween>().Init(kind, args);
    }

    static string Property(string kind)
    {
        return kind.StartsWith("rotate") ? "rotation" : kind == "move" ? "position" : "scale";
    }

    void Finish()
    {
        enabled = false;
        Destroy(this);
    }

    void Init(string kind, Hashtable args)
    {
        this.kind = kind;
        // Only islocal, easetype, looptype, x, y, z, time and speed are read. Other keys of the
        // plug-in, such as delay or oncomplete, are ignored here, while the real iTween honours
        // them.
        local = args.ContainsKey("islocal") && (bool)args["islocal"];
        // The ease type and loop type must be given as the enums here, since a string value throws
        // InvalidCastException on the cast. The real iTween also accepts their names as strings.
        ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
        loop = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
        from = Current();
        bool relative = kind == "rotateAdd" || kind == "punchScale";
        Vector3 d = relative ? Vector3.zero : from;
        to = new Vector3(Axis(args, "x", d.x), Axis(args, "y", d.y), Axis(args, "z", d.z));
        if (kind == "rotate")
            to = from + new Vector3(Turn(to.x - from.x), Turn(to.y - from.y), Turn(to.z - from.z));
        if (args.ContainsKey("time"))
            time = Convert.ToSingle(args["time"]);
        else if (args.ContainsKey("speed"))
            time = (relative ? to : to - from).magnitude / Convert.ToSingle(args["speed"]);
        else
            time = 1;
    }

    static float Axis(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    static float Turn(float degrees)
    {
        degrees %= 360;
        return degrees > 180 ? degrees - 360 : degrees < -180 ? degrees + 360 : degrees;
    }

    Vector3 Current()
    {
        switch (kind)
        {
            case "move": return local ? transform.localPosition : transform.position;
            case "rotate": return local ? transform.localRotation.eulerAngles : transform.eulerAngles;
            default: return transform.localScale;
        }
    }

    void Update()
    {
        t = time > 0 ? t + Time.deltaTime / time : 1;
        float p = Mathf.Min(t, 1);
        Apply(kind == "punchScale" ? Mathf.Sin(p * Mathf.PI * 6) * (1 - p) : Ease(back ? 1 - p : p));
        if (t < 1) return;
        if (loop == LoopType.none)
        {
            Finish();
            return;
        }
        t -= 1;
        added = Vector3.zero;
        if (loop == LoopType.pingPong) back = !back;
    }

    void Apply(float p)
    {
        Vector3 v = kind == "punchScale" ? from + to * p : from + (to - from) * p;
        switch (kind)
        {
            case "move":
                if (local) transform.localPosition = v; else transform.position = v;
                break;
            case "rotate":
                if (local) transform.localRotation = Quaternion.Euler(v); else transform.rotation = Quaternion.Euler(v);
                break;
            case "rotateAdd":
                transform.Rotate(to * p - added);
                added = to * p;
                break;
            default:
                transform.localScale = v;
                break;
        }
    }

    float Ease(float x)
    {
        switch (ease)
        {
            case EaseType.easeOutQuad: return 1 - (1 - x) * (1 - x);
            case EaseType.easeOutCubic: return 1 - (1 - x) * (1 - x) * (1 - x);
            case EaseType.easeOutExpo: return x >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * x);
            case EaseType.easeOutBack: x -= 1; return x * x * (2.70158f * x + 1.70158f) + 1;
            case EaseType.easeOutElastic: return x <= 0 ? 0 : x >= 1 ? 1 : Mathf.Pow(2, -10 * x) * Mathf.Sin((x * 10 - 0.75f) * 2 * Mathf.PI / 3) + 1;
            default: return x;
        }
    }
}
