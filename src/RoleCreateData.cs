/*
 * Carries everything needed to build one role. RoleManager's spawn methods take it whole and pass
 * it to the role constructors, and SpawnBoss checks mUniqueId against the roles already spawned.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleCreateData
{
    public int mEditId;

    /// <summary>
    /// Key that SpawnBoss looks up in the role map before creating a new boss.
    /// </summary>
    public int mUniqueId;
    public string mName;
    public Vector3 mPos;
    public RoleCamp mCamp;
    public string mRes;

    public EntityType mType;
    public float mDangerousRange;
    public bool mIsShortRange;
    public float mScale;

    public int mHpLines;
    public int mLevel;
    public int mHpMax;
    public int mHp;
    public int mExpMax;
    public int mExp;
    public float mMoveSpeed;

    //基础属性
    public float mAttack;
    public float mDefense;
    //暴击
    public float mCrit;
    //免伤
    public float mTough;
    //霸体
    public float mBeat;

    public int mEuqipAttack;
    public int mFightPoint;
    public List<SkillChain> mSkillChains;

    public int mKillExp;
    public int mKillGold;
    public string mKillGoods;
    public int mKillEnergy;

    public string mDeathEffect;
    public string mBornEffect;

    public string mSpurtAni;
    public string mSpurtEffect1;
    public string mSpurtEffect2;
}
