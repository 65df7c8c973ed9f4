// Stands in for iTween (global namespace): MoveTo along a "path" (the form the game uses). As the real
// one, it is a component added to the moved object whose Update moves it with Time.deltaTime; after
// "time" seconds the object is at the path's end, "oncomplete" is sent to "oncompletetarget" (the
// object itself by default) with "oncompleteparams", and the component removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeOutExpo,
        easeInOutExpo,
    }

    Vector3[] mPath;
    bool mIsLocal;
    float mTime;
    EaseType mEaseType;
    string mOnComplete;
    GameObject mOnCompleteTarget;
    object mOnCompleteParams;
    float mElapsed;

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.mIsLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        Vector3[] path = (Vector3[])args["path"];
        // By default the move first goes from where the object is to the path's start.
        if (!args.ContainsKey("movetopath") || (bool)args["movetopath"])
        {
            Vector3[] withStart = new Vector3[path.Length + 1];
            withStart[0] = tween.mIsLocal ? target.transform.localPosition : target.transform.position;
            path.CopyTo(withStart, 1);
            path = withStart;
        }
        tween.mPath = path;
        tween.mTime = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.mEaseType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
        tween.mOnComplete = args["oncomplete"] as string;
        tween.mOnCompleteTarget = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
        tween.mOnCompleteParams = args["oncompleteparams"];
    }

    void Update()
    {
        mElapsed += Time.deltaTime;
        bool done = mElapsed >= mTime;
        Place(done ? 1f : Ease(mElapsed / mTime));
        if (!done) return;
        Destroy(this);
        if (mOnComplete != null) mOnCompleteTarget.SendMessage(mOnComplete, mOnCompleteParams, SendMessageOptions.DontRequireReceiver);
    }

    float Ease(float t)
    {
        switch (mEaseType)
        {
            case EaseType.easeOutExpo: return 1f - Mathf.Pow(2f, -10f * t);
            case EaseType.easeInOutExpo:
                return t < 0.5f ? 0.5f * Mathf.Pow(2f, 10f * (2f * t - 1f)) : 0.5f * (2f - Mathf.Pow(2f, -10f * (2f * t - 1f)));
            default: return t;
        }
    }

    // The point at fraction t of the path, each section between two nodes taking an equal share.
    void Place(float t)
    {
        Vector3 p = mPath[mPath.Length - 1];
        int sections = mPath.Length - 1;
        if (sections > 0 && t < 1f)
        {
            float at = t * sections;
            int i = Mathf.FloorToInt(at);
            p = Vector3.Lerp(mPath[i], mPath[i + 1], at - i);
        }
        if (mIsLocal) transform.localPosition = p;
        else transform.position = p;
    }
}
