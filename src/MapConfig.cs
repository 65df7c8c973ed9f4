/*
 * Gives battle code the anchors set up on the map prefab. Section right bounds are read by section
 * index from the array filled in the inspector.
 */
using UnityEngine;

/// <summary>
/// 地图预制体上的配置：出生点、地面（角色层）、特效层，以及每一段的右边界标记
/// </summary>
public class MapConfig : MonoBehaviour
{
    public Transform mBornPoint;
    public Transform mGround;
    public Transform mEffectLayer;
    //每一段的右边界，按段的顺序
    public Transform[] mSectionRightBounds;

    public float GetBornPointZ()
    {
        return mBornPoint.position.z;
    }

    public Transform GetGround()
    {
        return mGround;
    }

    public Transform GetEffectLayer()
    {
        return mEffectLayer;
    }

    public int GetSectionCount()
    {
        return mSectionRightBounds.Length;
    }

    /// <summary>
    /// 没有标记的段不设右边界
    /// </summary>
    public float GetCurRightBoundZ(int index)
    {
        // An index past the last marker returns float.MaxValue, which leaves that section
        // unbounded on the right. For example, index 3 with three markers is unbounded.
        if (index < mSectionRightBounds.Length)
        {
            return mSectionRightBounds[index].position.z;
        }
        return float.MaxValue;
    }
}
