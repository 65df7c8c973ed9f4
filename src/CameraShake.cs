/*
 * Shakes the camera on top of whatever else moves it: each LateUpdate takes off last frame's
 * offset, then adds a new random y/z offset while time remains, or none once it has run out.
 */
using UnityEngine;

/// <summary>
/// 主相机震屏：在相机当前位置上叠加随机偏移，结束后去掉偏移
/// </summary>
public class CameraShake : MonoBehaviour
{
    public float mShakeTime = 0.2f;
    public float mShakeRange = 0.1f;

    private float mTimeLeft;
    private Vector3 mOffset = Vector3.zero;

    public void shakeCamera()
    {
        mTimeLeft = mShakeTime;
    }

    void LateUpdate()
    {
        if (mTimeLeft <= 0 && mOffset == Vector3.zero)
        {
            return;
        }
        mTimeLeft -= Time.deltaTime;
        transform.position -= mOffset;
        mOffset = mTimeLeft > 0 ? new Vector3(0, Random.Range(-mShakeRange, mShakeRange), Random.Range(-mShakeRange, mShakeRange)) : Vector3.zero;
        transform.position += mOffset;
    }
}
