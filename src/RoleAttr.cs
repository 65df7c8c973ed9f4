/*
 * Holds one set of combat attributes with fixed starting values behind plain get/set properties;
 * no setter validates or clamps. RealMoveSpeed is the only derived value.
 */
using UnityEngine;

public class RoleAttr
{
    float mAttackPoint = 100.0f;
    float mDefense = 50.0f;
    float mHpMax = 100.0f;
    float mMpMax = 100.0f;
    float mCrit = 0.1f;
    float mCritAnti = 0.05f;//抗暴
    /// <summary>
    /// The crit multiplier starts at 1.5 and is exposed as CritDamage.
    /// </summary>
    float mCritDamage = 1.5f;

    float mShanBi = 0.1f;

    //移动速度
    float mMoveSpeed = 1.0f;
    //移动速度加成
    float mMoveSpeedRatio = 1.0f;
    //霸屏速度
    float mSpurtSpeed = 4.0f;
    //霸屏固定距离（霸屏是自动方式）
    float mSpurtDist = 1.5f;
    public RoleAttr() { }
    public float CritDamage
    {
        get
        {
            return mCritDamage;
        }
        set
        {
            mCritDamage = value;
        }
    }
    /// <summary>
    /// Starts at 4.0, the same starting spurt speed RoleBase uses.
    /// </summary>
    public float SpurtSpeed {
        get {
            return mSpurtSpeed;
        }
        set {
            mSpurtSpeed = value;
        }
    }
    /// <summary>
    /// The product of base speed and ratio: MoveSpeed 2 with MoveSpeedRatio 1.5 gives 3, and the
    /// defaults 1.0 and 1.0 give 1.0.
    /// </summary>
    public float RealMoveSpeed
    {
        get
        {
            return mMoveSpeed * mMoveSpeedRatio;
        }
    }
    public float MoveSpeed
    {
        get
        {
            return mMoveSpeed;
        }
        set
        {
            mMoveSpeed = value;
        }
    }
    public float MoveSpeedRatio
    {
        get
        {
            return mMoveSpeedRatio;
        }
        set
        {
            mMoveSpeedRatio = value;
        }
    }
    public float AttackPoint
    {
        get
        {
            return mAttackPoint;
        }
        set
        {
            mAttackPoint = value;
        }
    }

    public float Defense
    {
        get
        {
            return mDefense;
        }
        set
        {
            mDefense = value;
        }
    }

    public float HpMax
    {
        get
        {
            return mHpMax;
        }
        set
        {
            mHpMax = value;
        }
    }
    public float MpMax
    {
        get {
            return mMpMax;
        }
        set {
            mMpMax = value;
        }
    }

    public float Crit
    {
        get
        {
            return mCrit;
        }
        set
        {
            mCrit = value;
        }
    }
    public float CritAnti
    {
        get
        {
            return mCritAnti;
        }
        set
        {
            mCritAnti = value;
        }
    }

    public float ShanBi
    {
        get {
            return mShanBi;
        }
        set {
            mShanBi = value;
        }
    }
}
