// Stand-in for the iTween tweening library, written from its two callers in the game: MoveTo eases
// an object's x, ScaleFrom eases an object back to its own scale. After the delay it sends the
// start message to its target, and the complete message at the end. It runs on the engine's frames.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInQuad, spring }

    Hashtable mArgs;
    bool mScale;
    bool mBegun;
    Vector3 mFrom;
    Vector3 mTo;
    float mCreated;

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Add(target, args);
    }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        iTween tween = Add(target, args);
        tween.mScale = true;
        tween.mTo = target.transform.localScale;
        tween.mFrom = (Vector3)args["scale"];
        target.transform.localScale = tween.mFrom;
    }

    static iTween Add(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.mArgs = args;
        tween.mCreated = Time.time;
        return tween;
    }

    float Arg(string key) { return mArgs.ContainsKey(key) ? (float)mArgs[key] : 0f; }

    void Send(string message)
    {
        if (mArgs.ContainsKey(message))
            ((GameObject)(mArgs[message + "target"] ?? gameObject)).SendMessage((string)mArgs[message]);
    }

    void Update()
    {
        float elapsed = Time.time - mCreated - Arg("delay");
        if (elapsed < 0) return;
        if (!mBegun)
        {
            mBegun = true;
            Send("onstart");
            if (!mScale)
            {
                mFrom = transform.position;
                mTo = new Vector3((float)mArgs["x"], mFrom.y, mFrom.z);
            }
        }
        float t = Math.Min(1f, elapsed / Arg("time"));
        float eased = (EaseType)mArgs["easetype"] == EaseType.spring
            ? 1f - (float)(Math.Cos(t * Math.PI * 2.5) * Math.Exp(-6 * t))
            : t * t;
        Vector3 value = mFrom + (mTo - mFrom) * eased;
        if (mScale) transform.localScale = value;
        else transform.position = value;
        if (t >= 1f)
        {
            Send("oncomplete");
            Destroy(this);
        }
    }
}
