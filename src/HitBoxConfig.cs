using UnityEngine;

/// <summary>
/// 攻击判定框的命中配置：顿帧时间和击退、击飞速度
/// </summary>
public class HitBoxConfig : MonoBehaviour
{
    public float mHitLagTime;
    //击飞纵向速度，为0时只击退
    public float mYSpeed;
    //击退横向速度
    public float mZSpeed;
}
