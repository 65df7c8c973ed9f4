/*
 * Adds up scaled frame time while active and deactivates its object once mAliveTime is reached.
 * Reset restarts the count so the object can be reused.
 */
using UnityEngine;

/// <summary>
/// 显示 mAliveTime 秒后隐藏所在物体; Reset 重新计时
/// </summary>
public class ObjActiver : MonoBehaviour
{
    public float mAliveTime = 2f;
    private float mEllapsed;

    public void Reset()
    {
        mEllapsed = 0;
    }

    void Update()
    {
        mEllapsed += Time.deltaTime;
        if (mEllapsed >= mAliveTime)
        {
            gameObject.SetActive(false);
        }
    }
}
