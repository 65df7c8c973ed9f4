/*
 * Eases the camera toward a target on the chosen axes in each LateUpdate, after movement has run;
 * it does nothing until SetFollowState(true) is called and a target is set.
 */
using UnityEngine;

/// <summary>
/// 主相机跟随当前控制的英雄，横向沿z，可选纵向沿y
/// </summary>
public class FollowTarget : MonoBehaviour
{
    public float mSmooth = 5f;

    private Transform mTarget;
    private bool mFollowZ;
    private bool mFollowY;
    private bool mFollow;

    public void SetFollowTarget(Transform target, bool followZ, bool followY)
    {
        mTarget = target;
        mFollowZ = followZ;
        mFollowY = followY;
    }

    public void SetFollowState(bool follow)
    {
        mFollow = follow;
    }

    void LateUpdate()
    {
        if (!mFollow || mTarget == null)
        {
            return;
        }
        Vector3 pos = transform.position;
        // A frame-rate scaled blend: with mSmooth 5 at 60 fps, t is about 0.083 of the gap per
        // frame, and a long frame clamps to 1, a snap.
        float t = Mathf.Clamp01(mSmooth * Time.deltaTime);
        if (mFollowZ)
        {
            pos.z = Mathf.Lerp(pos.z, mTarget.position.z, t);
        }
        if (mFollowY)
        {
            pos.y = Mathf.Lerp(pos.y, mTarget.position.y, t);
        }
        transform.position = pos;
    }
}
