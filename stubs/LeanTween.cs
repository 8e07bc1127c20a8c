// Stand-in for LeanTween, an outside tweening library that no registry serves: a small working
// replacement with the calls the scripts make. Tweens advance with the frame loop (easing is
// linear) and are dropped when their object is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInQuad, easeOutCirc, easeOutExpo, easeOutElastic, easeShake }

public class LTDescr
{
    public int id;
    internal GameObject mObject;
    internal float mTime;
    internal float mPassed;
    internal int mLoops = 1;
    internal Action<float> mStart;
    internal Action<float> mApply;
    internal Action mOnComplete;
    internal bool mbStarted;

    public LTDescr setOnComplete(Action onComplete)
    {
        mOnComplete = onComplete;
        return this;
    }

    public LTDescr setEase(LeanTweenType ease) => this;
    /// <summary>
    /// This records nothing, so each repeat set by setRepeat starts again from the value the tween
    /// reads at that moment, because mStart runs once more. LeanTween's clamp loop instead jumps
    /// back to the value the tween first started from.
    /// </summary>
    public LTDescr setLoopClamp() => this;

    /// <summary>-1 repeats until cancelled.</summary>
    public LTDescr setRepeat(int repeat)
    {
        mLoops = repeat;
        return this;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> sTweens = new List<LTDescr>();
    static int sNextId;

    internal static void Reset() { sTweens.Clear(); }

    static LTDescr Add(GameObject obj, float time, Action<float> start, Action<float> apply)
    {
        LTDescr d = new LTDescr { id = ++sNextId, mObject = obj, mTime = time, mStart = start, mApply = apply };
        sTweens.Add(d);
        return d;
    }

    /// <summary>From the value get reads at the start, to the target, through set.</summary>
    static LTDescr Towards(GameObject obj, Vector3 to, float time, Func<Vector3> get, Action<Vector3> set)
    {
        Vector3 from = Vector3.zero;
        return Add(obj, time, r => from = get(), r => set(Vector3.Lerp(from, to, r)));
    }

    public static LTDescr moveLocal(GameObject obj, Vector3 to, float time)
    {
        Transform t = obj.transform;
        return Towards(obj, to, time, () => t.localPosition, v => t.localPosition = v);
    }

    public static LTDescr moveLocalY(GameObject obj, float to, float time)
    {
        Transform t = obj.transform;
        float from = 0f;
        return Add(obj, time, r => from = t.localPosition.y,
            r => t.localPosition = new Vector3(t.localPosition.x, from + (to - from) * r, t.localPosition.z));
    }

    public static LTDescr move(GameObject obj, Vector3 to, float time)
    {
        Transform t = obj.transform;
        return Towards(obj, to, time, () => t.position, v => t.position = v);
    }

    public static LTDescr scale(GameObject obj, Vector3 to, float time)
    {
        Transform t = obj.transform;
        return Towards(obj, to, time, () => t.localScale, v => t.localScale = v);
    }

    public static LTDescr rotateAround(GameObject obj, Vector3 axis, float add, float time)
    {
        Transform t = obj.transform;
        Quaternion from = Quaternion.identity;
        return Add(obj, time, r => from = t.localRotation, r => t.localRotation = from * Quaternion.AngleAxis(add * r, axis));
    }

    public static void cancel(GameObject obj, int uniqueId, bool callOnComplete = false)
    {
        LTDescr d = sTweens.Find(x => x.id == uniqueId && x.mObject == obj);
        if (d == null) return;
        sTweens.Remove(d);
        if (callOnComplete && d.mOnComplete != null) d.mOnComplete();
    }

    internal static void Update(float dt)
    {
        foreach (LTDescr d in sTweens.ToArray())
        {
            if (!sTweens.Contains(d)) continue;
            if (d.mObject == null)
            {
                sTweens.Remove(d);
                continue;
            }
            if (!d.mbStarted)
            {
                d.mbStarted = true;
                d.mStart(0f);
            }
            d.mPassed += dt;
            float ratio = d.mTime <= 0f ? 1f : Math.Min(1f, d.mPassed / d.mTime);
            try
            {
                d.mApply(ratio);
                if (ratio < 1f) continue;
                if (d.mLoops < 0 || --d.mLoops > 0)
                {
                    d.mPassed = 0f;
                    d.mStart(0f);
                    continue;
                }
                sTweens.Remove(d);
                if (d.mOnComplete != null) d.mOnComplete();
            }
            catch (Exception e)
            {
                sTweens.Remove(d);
                Debug.LogException(e);
            }
        }
    }
}
