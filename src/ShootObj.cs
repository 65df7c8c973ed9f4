/*
 * Carries only data, the firing role and its flight direction, with no behaviour of its own.
 */
using UnityEngine;

/// <summary>
/// 子弹：记录发射者和飞行方向，命中由BattleDamage.HitHandleByShoot处理
/// </summary>
public class ShootObj : MonoBehaviour
{
    public Role mOwner;
    public Direction mDir;
}
