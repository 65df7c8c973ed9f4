/*
 * Adds up scaled frame time and destroys its own object once the total reaches mAliveTime.
 */
using UnityEngine;

/// <summary>
/// 存活 mAliveTime 秒后销毁所在物体(特效用)
/// </summary>
public class ObjKiller : MonoBehaviour
{
    public float mAliveTime = 5f;
    private float mEllapsed;

    void Update()
    {
        mEllapsed += Time.deltaTime;
        if (mEllapsed >= mAliveTime)
        {
            Destroy(gameObject);
        }
    }
}
