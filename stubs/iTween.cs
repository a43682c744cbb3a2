// Stand-in for the iTween library: a small working replacement written from the game's callers.
// Each call adds an iTween component to its target that waits its delay, fires onstart, then
// moves, scales, rotates or fades the target linearly over its time (no ease curves), ending
// exactly on the final value; punch and shake add an offset that dies out, so they end where they
// started. Loop / pingPong tweens repeat until stopped; the others set the final value, send
// onupdate and oncomplete (by name, through SendMessage) and destroy themselves. A tween that
// starts where one of its kind runs replaces it, or is dropped when asked the same. Argument keys
// are case-insensitive.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind { Move, Scale, Rotate, Fade, Value }
    enum Method { To, From, Add, Punch, Shake }

    Kind kind;
    Method method;
    Hashtable args;
    float time;
    float delayLeft;
    float elapsed;
    bool running;
    bool stopped;
    bool loop;
    bool pingPong;
    bool forward = true;
    bool isLocal;
    bool preset;

    // Move / Scale / Rotate
    Vector3 from;
    Vector3 to;
    Vector3 amount;
    Vector3[] points;

    // Punch / Shake: the offset this tween adds on top of the property, shared with the other
    // punches and shakes running on the same property of the target.
    Vector3 offset;
    Layers layers;

    class Layers
    {
        public Kind kind;
        public List<iTween> members = new List<iTween>();
        public bool written;
        public Vector3 baseValue;
        public Vector3 lastValue;
        public Quaternion baseRotation;
        public Quaternion lastRotation;
    }

    // Fade
    SpriteRenderer[] sprites;
    TextMesh[] texts;
    float[] alphaFrom;
    float[] alphaTo;

    // Value
    object valueFrom;
    object valueTo;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, Method.To); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, Method.From); }
    public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, Method.Add); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, Method.Add); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, Method.To); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, Method.From); }
    public static void ScaleAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, Method.Add); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, Method.To); }
    public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, Method.From); }
    public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, Method.Add); }
    public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, Method.Punch); }
    public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, Method.Punch); }
    public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, Method.Punch); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, Method.Shake); }
    public static void ShakeScale(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, Method.Shake); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade, Method.To); }
    public static void FadeFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade, Method.From); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value, Method.To); }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        ScaleTo(target, Hash("x", scale.x, "y", scale.y, "z", scale.z, "time", time));
    }

    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        PunchScale(target, Hash("amount", amount, "time", time));
    }

    /// Moves the alpha of the target's sprites and texts one frame's step toward alpha, taking
    /// time seconds to get there.
    public static void FadeUpdate(GameObject target, float alpha, float time)
    {
        float step = time > 0f ? Math.Min(1f, Time.deltaTime / time) : 1f;
        foreach (SpriteRenderer sprite in target.GetComponentsInChildren<SpriteRenderer>(true))
        {
            Color c = sprite.color;
            c.a = c.a + (alpha - c.a) * step;
            sprite.color = c;
        }
        foreach (TextMesh text in target.GetComponentsInChildren<TextMesh>(true))
        {
            Color c = text.color;
            c.a = c.a + (alpha - c.a) * step;
            text.color = c;
        }
    }

    /// Removes the target's tweens without any callback.
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            if (!tween.stopped)
            {
                tween.stopped = true;
                Destroy(tween);
            }
        }
    }

    static void Launch(GameObject target, Hashtable hash, Kind kind, Method method)
    {
        Hashtable args = new Hashtable();
        foreach (DictionaryEntry entry in hash)
        {
            args[((string)entry.Key).ToLowerInvariant()] = entry.Value;
        }

        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.method = method;
        tween.args = args;
        tween.time = args.Contains("time") ? ToFloat(args["time"]) : 1f;
        tween.delayLeft = args.Contains("delay") ? Math.Max(0f, ToFloat(args["delay"])) : 0f;
        string loopType = args.Contains("looptype") ? args["looptype"].ToString().ToLowerInvariant() : "none";
        tween.loop = loopType == "loop" || loopType == "pingpong";
        tween.pingPong = loopType == "pingpong";
        tween.isLocal = args.Contains("islocal") && (bool)args["islocal"];

        if (kind == Kind.Value)
        {
            tween.valueFrom = args["from"];
            tween.valueTo = args["to"];
        }
        else if (method == Method.From)
        {
            tween.SetFrom();
        }
    }

    static float ToFloat(object value)
    {
        return Convert.ToSingle(value);
    }

    Vector3 Read()
    {
        switch (kind)
        {
            case Kind.Move: return isLocal ? transform.localPosition : transform.position;
            case Kind.Scale: return transform.localScale;
            default: return isLocal ? transform.localEulerAngles : transform.eulerAngles;
        }
    }

    void Write(Vector3 value)
    {
        switch (kind)
        {
            case Kind.Move:
                if (isLocal)
                    transform.localPosition = value;
                else
                    transform.position = value;
                break;
            case Kind.Scale:
                transform.localScale = value;
                break;
            default:
                if (isLocal)
                    transform.localEulerAngles = value;
                else
                    transform.eulerAngles = value;
                break;
        }
    }

    // The value given by "position" and x / y / z, the axes not given kept from current.
    Vector3 Given(Vector3 current)
    {
        Vector3 v = current;
        if (kind == Kind.Move && args.Contains("position"))
            v = (Vector3)args["position"];
        if (args.Contains("x"))
            v.x = ToFloat(args["x"]);
        if (args.Contains("y"))
            v.y = ToFloat(args["y"]);
        if (args.Contains("z"))
            v.z = ToFloat(args["z"]);
        return v;
    }

    // The offset given by "amount" or x / y / z (0 for the axes not given).
    Vector3 Amount()
    {
        if (args.Contains("amount"))
            return (Vector3)args["amount"];
        return Given(new Vector3(0f, 0f, 0f));
    }

    // "path" is a Vector3[] or a Transform[] (their positions).
    Vector3[] Path()
    {
        Transform[] transforms = args["path"] as Transform[];
        if (transforms == null)
            return (Vector3[])args["path"];
        Vector3[] path = new Vector3[transforms.Length];
        for (int i = 0; i < transforms.Length; i++)
            path[i] = transforms[i].position;
        return path;
    }

    float Alpha()
    {
        if (args.Contains("alpha"))
            return ToFloat(args["alpha"]);
        if (args.Contains("a"))
            return ToFloat(args["a"]);
        return ToFloat(args["amount"]);
    }

    void FindRenderers()
    {
        sprites = GetComponentsInChildren<SpriteRenderer>(true);
        texts = GetComponentsInChildren<TextMesh>(true);
        alphaFrom = new float[sprites.Length + texts.Length];
        alphaTo = new float[sprites.Length + texts.Length];
        for (int i = 0; i < sprites.Length; i++)
            alphaFrom[i] = alphaTo[i] = sprites[i].color.a;
        for (int i = 0; i < texts.Length; i++)
            alphaFrom[sprites.Length + i] = alphaTo[sprites.Length + i] = texts[i].color.a;
    }

    void WriteAlpha(int i, float alpha)
    {
        if (i < sprites.Length)
        {
            Color c = sprites[i].color;
            c.a = alpha;
            sprites[i].color = c;
        }
        else
        {
            Color c = texts[i - sprites.Length].color;
            c.a = alpha;
            texts[i - sprites.Length].color = c;
        }
    }

    // From variants: jump to the given value now and tween back to the current one.
    void SetFrom()
    {
        preset = true;
        if (kind == Kind.Fade)
        {
            FindRenderers();
            float alpha = Alpha();
            for (int i = 0; i < alphaFrom.Length; i++)
            {
                alphaFrom[i] = alpha;
                WriteAlpha(i, alpha);
            }
            return;
        }
        Vector3 current = Read();
        if (kind == Kind.Move && args.Contains("path"))
        {
            Vector3[] path = Path();
            points = new Vector3[path.Length + 1];
            path.CopyTo(points, 0);
            points[path.Length] = current;
            Write(points[0]);
            return;
        }
        from = Given(current);
        to = current;
        Write(from);
    }

    // Start values are taken when the delay is over.
    void Begin()
    {
        if (preset || kind == Kind.Value)
            return;
        if (kind == Kind.Fade)
        {
            FindRenderers();
            float alpha = Alpha();
            for (int i = 0; i < alphaTo.Length; i++)
                alphaTo[i] = alpha;
            return;
        }
        from = Read();
        switch (method)
        {
            case Method.To:
                if (kind == Kind.Move && args.Contains("path"))
                {
                    Vector3[] path = Path();
                    points = new Vector3[path.Length + 1];
                    points[0] = from;
                    path.CopyTo(points, 1);
                }
                else
                {
                    to = Given(from);
                }
                break;
            case Method.Add:
                to = from + Amount();
                break;
            default:
                amount = Amount();
                break;
        }
    }

    Vector3 At(float t)
    {
        if (points != null)
        {
            int segments = points.Length - 1;
            float s = t * segments;
            int i = Math.Min((int)s, segments - 1);
            return Vector3.Lerp(points[i], points[i + 1], s - i);
        }
        return Vector3.Lerp(from, to, t);
    }

    // Punch and shake offsets die out to exactly zero at t = 1.
    Vector3 Offset(float t)
    {
        float fade = 1f - t;
        if (method == Method.Punch)
            return amount * ((float)Math.Sin(t * Math.PI * 3.0) * fade);
        return new Vector3(
            amount.x * (float)Math.Sin(t * 97.0) * fade,
            amount.y * (float)Math.Sin(t * 131.0) * fade,
            amount.z * (float)Math.Sin(t * 157.0) * fade);
    }

    // Puts the offsets of all the punches and shakes of this property on top of its base value
    // (local position, local scale or local rotation). The base is the value they found, or the
    // value another tween has set since they last wrote.
    void Layer(Vector3 newOffset, bool last)
    {
        if (layers == null)
        {
            foreach (iTween other in GetComponents<iTween>())
            {
                if (other != this && !other.stopped && other.layers != null && other.layers.kind == kind)
                    layers = other.layers;
            }
            if (layers == null)
                layers = new Layers { kind = kind };
            layers.members.Add(this);
        }
        offset = newOffset;
        if (last)
            layers.members.Remove(this);
        Vector3 sum = new Vector3(0f, 0f, 0f);
        foreach (iTween member in layers.members)
            sum = sum + member.offset;

        if (kind == Kind.Rotate)
        {
            Quaternion current = transform.localRotation;
            Quaternion seen = layers.lastRotation;
            if (!layers.written || current.x != seen.x || current.y != seen.y || current.z != seen.z || current.w != seen.w)
                layers.baseRotation = current;
            transform.localRotation = layers.baseRotation * Quaternion.Euler(sum);
            layers.lastRotation = transform.localRotation;
        }
        else
        {
            Vector3 current = kind == Kind.Move ? transform.localPosition : transform.localScale;
            Vector3 seen = layers.lastValue;
            if (!layers.written || current.x != seen.x || current.y != seen.y || current.z != seen.z)
                layers.baseValue = current;
            if (kind == Kind.Move)
                transform.localPosition = layers.baseValue + sum;
            else
                transform.localScale = layers.baseValue + sum;
            layers.lastValue = kind == Kind.Move ? transform.localPosition : transform.localScale;
        }
        layers.written = true;
    }

    object ValueAt(float t)
    {
        if (valueFrom is Color)
            return Color.Lerp((Color)valueFrom, (Color)valueTo, t);
        if (valueFrom is Vector3)
            return Vector3.Lerp((Vector3)valueFrom, (Vector3)valueTo, t);
        float a = ToFloat(valueFrom);
        return a + (ToFloat(valueTo) - a) * t;
    }

    void Apply(float t)
    {
        switch (kind)
        {
            case Kind.Fade:
                for (int i = 0; i < alphaFrom.Length; i++)
                    WriteAlpha(i, alphaFrom[i] + (alphaTo[i] - alphaFrom[i]) * t);
                break;
            case Kind.Value:
                Send("onupdate", ValueAt(t));
                return;
            default:
                if (method == Method.Punch || method == Method.Shake)
                    Layer(Offset(t), false);
                else
                    Write(At(t));
                break;
        }
        Send("onupdate", args["onupdateparams"]);
    }

    void Finish()
    {
        stopped = true;
        switch (kind)
        {
            case Kind.Fade:
                for (int i = 0; i < alphaTo.Length; i++)
                    WriteAlpha(i, alphaTo[i]);
                Send("onupdate", args["onupdateparams"]);
                break;
            case Kind.Value:
                Send("onupdate", valueTo is Color || valueTo is Vector3 ? valueTo : ToFloat(valueTo));
                break;
            default:
                if (method == Method.Punch || method == Method.Shake)
                    Layer(new Vector3(0f, 0f, 0f), true);
                else
                    Write(points != null ? points[points.Length - 1] : to);
                Send("onupdate", args["onupdateparams"]);
                break;
        }
        Send("oncomplete", args["oncompleteparams"]);
        Destroy(this);
    }

    // Sends the callback named by args[name] to args[name + "target"], or else to the target.
    void Send(string name, object value)
    {
        if (!args.Contains(name))
            return;
        GameObject receiver = args.Contains(name + "target") ? (GameObject)args[name + "target"] : gameObject;
        receiver.SendMessage((string)args[name], value);
    }

    // As iTween's conflict check when a tween starts: a running tween of the same kind and method
    // on the target is dropped for the new one, unless both have the same arguments: then the new
    // one is dropped (so a tween asked again every frame does not start over).
    bool GivesWay()
    {
        if (kind == Kind.Value || method == Method.Punch || method == Method.Shake)
            return false;
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other == this || !other.running || other.stopped || other.kind != kind || other.method != method)
                continue;
            bool same = other.args.Count == args.Count;
            foreach (DictionaryEntry entry in args)
                same = same && ((string)entry.Key == "id" || (other.args.Contains(entry.Key) && Equals(other.args[entry.Key], entry.Value)));
            iTween dropped = same ? this : other;
            dropped.stopped = true;
            Destroy(dropped);
            return same;
        }
        return false;
    }

    void Update()
    {
        if (stopped)
            return;
        float step = Time.deltaTime;
        if (!running)
        {
            delayLeft -= step;
            if (delayLeft > 0f)
                return;
            step = -delayLeft;
            if (!loop && GivesWay())
                return;
            running = true;
            Begin();
            Send("onstart", args["onstartparams"]);
            if (stopped)
                return;
        }
        elapsed += step;
        if (elapsed >= time)
        {
            if (!loop)
            {
                Finish();
                return;
            }
            elapsed -= time;
            if (pingPong)
                forward = !forward;
        }
        float t = time > 0f ? elapsed / time : 1f;
        Apply(forward ? t : 1f - t);
    }
}
