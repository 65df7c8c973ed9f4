// Stands in for the tween component TweenScale (global namespace): while enabled, its Update scales
// the object from "from" to "to" over "duration" seconds of Time.deltaTime, then it disables itself.
using UnityEngine;

public class TweenScale : MonoBehaviour
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    public float duration = 1f;

    float mFactor;

    // Back to the start: the factor and the scale at "from".
    public void ResetToBeginning()
    {
        mFactor = 0f;
        transform.localScale = from;
    }

    public void PlayForward()
    {
        enabled = true;
    }

    void Update()
    {
        mFactor = duration > 0f ? Mathf.Clamp01(mFactor + Time.deltaTime / duration) : 1f;
        transform.localScale = Vector3.Lerp(from, to, mFactor);
        if (mFactor >= 1f) enabled = false;
    }
}
