/*
 * Skill holds one skill's values, copied from a DataSkill row, plus runtime state such as
 * cooldown, remaining time, unlock flag and hit-audio count, all exposed through properties.
 * SkillList keeps skills unique by Id: adding a skill with an existing Id replaces the old
 * instance and can report an add or an update to SkillNotify.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能类
/// </summary>
public class Skill
{
    private SkillChain mBelongTo;//所属
    private string mName; //技能名称
    private int mId;      //唯一id
    private int mLevel;   //技能等级
    private int mStage;//技能阶段
    private float mLinkTimeOut;//链接超时时间
    private float mDPercent;       //技能伤害百分比
    private float mToughRate;      //韧性
    private float mBeatRate;       //硬直
    private SkillType mType;  //技能类型
    private string mAnimaitonName; //动画名 
    private string mEffectName1; //特效外边
    private string mEffectName2; //特效地上
    private string mShootObj;    //子弹
    private string mHitBoxAniName;   //技能动画名称
    private string mAttBackAniName;  //攻击前摇开始动画
    private string mBeHitEffName;    //受击特效
    private int mHitDirectionType; //方向  
    private BattleHitEffectType mHitEType; //打击特效类型  
    private string mPlayAudio;    //播放音效
    private float mAttackRange;   //攻击范围
    private int mNeedPower;       //消耗的能量值
    private int mFlag;            //标识是道具技能还是平时技能
    private int mNextLevelId;     //下级id
    private int mGroupId;         //技能组id
    private int mOpenLevel;       //开启的角色等级
    private string mBrief;        //技能简要介绍
    private float mCdTimeTotal;   //CD冷却总时间
    private float mTimeLeft;      //剩余时间
    /// <summary>
    /// The constructor overwrites this default with data.icon, even if that is null; only the
    /// parameterless constructor keeps "skill01".
    /// </summary>
    private string mIcon = "skill01";              //技能icon
    private bool mHasOpen;        //技能是否已解锁显示的控制
    /// <summary>
    /// Backs IsNormalAttack, not Type.
    /// </summary>
    private bool mAttackType;       //技能类型
    private float mDuration;      //技能时长
    private int mBeHitAudioHistroy;  //受击音乐播放次数限制

    public Skill() { }
    /// <summary>
    /// Name, Level, Flag, NextLevelId, GroupId, OpenLevel, Brief, CdTimeTotal, TimeLeft, Duration
    /// and HasOpen are not set here and keep their defaults until a caller assigns them.
    /// </summary>
    public Skill( DataSkill data, SkillChain sc)
    {
        mBelongTo = sc;
        Id = data.id;
        Icon = data.icon;
        Stage = data.stage;
        LinkTimeOut = data.linkTimeOut;
        // The row fields map under other names: damage to DPercent, k to ToughRate, beat to
        // BeatRate.
        DPercent = data.damage;
        ToughRate = data.k;
        BeatRate = data.beat;
        // The integer is cast to the enum without a range check, so an unknown value stays as an
        // unnamed SkillType.
        Type = (SkillType)data.skillType;
        IsNormalAttack = data.normalAttack;

        mAnimaitonName = data.anim;
        mEffectName1 = data.effect1;
        mEffectName2 = data.effect2;
        // The third effect column is stored as the projectile (ShootObj).
        mShootObj = data.effect3;
        mHitBoxAniName = data.hitBoxAni;
        mAttBackAniName = data.backAni;
        mBeHitEffName = data.beHitEffect;

        mHitDirectionType = data.hitDir;
        // Cast to the enum like skillType, without a range check.
        mHitEType = (BattleHitEffectType)data.hitEffect;
        mPlayAudio = data.playAudio;
        mAttackRange = data.range;
        mNeedPower = data.power;
    }
    public int BeHitAudioHistroy
    {
        get { return mBeHitAudioHistroy; }
        set { mBeHitAudioHistroy = value; }
    }

    public SkillChain GetBelongTo(){
        return mBelongTo;
    }

    public float AttackRange
    {
        get { return mAttackRange; }
        set { mAttackRange = value; }
    }

    public string AnimationName
    {
        get { return mAnimaitonName; }
        set { mAnimaitonName = value; }
    }
    public string EffectName1
    {
        get { return mEffectName1; }
        set { mEffectName1 = value; }
    }
    public string EffectName2
    {
        get { return mEffectName2; }
        set { mEffectName2 = value; }
    }
    public string ShootObj
    {
        get { return mShootObj; }
        set { mShootObj = value; }
    }
    public string HitBoxAniName
    {
        get { return mHitBoxAniName; }
        set { mHitBoxAniName = value; }
    }
    /// <summary>
    /// Exposes the windup animation name (mAttBackAniName) under this shorter name.
    /// </summary>
    public string ABName
    {
        get { return mAttBackAniName; }
        set { mAttBackAniName = value; }
    }
    public string BeHitEffName
    {
        get { return mBeHitEffName; }
        set { mBeHitEffName = value; }
    }
    public float Duration
    {
        get { return mDuration; }
        set { mDuration = value; }
    }
    public SkillType Type
    {
        get { return mType; }
        set { mType = value; }
    }
    public BattleHitEffectType HitEType
    {
        get { return mHitEType; }
        set { mHitEType = value; }
    }
    public bool IsNormalAttack
    {
        get { return mAttackType; }
        set { mAttackType = value; }
    }
    public float LinkTimeOut
    {
        get { return mLinkTimeOut; }
        set { mLinkTimeOut = value; }
    }
    public bool HasOpen
    {
        get { return mHasOpen; }
        set { mHasOpen = value; }
    }
    public string Name
    {
        get { return mName; }
        set { mName = value; }
    }
    public string Icon
    {
        get { return mIcon; }
        set { mIcon = value; }
    }
    public int Id
    {
        get { return mId; }
        set { mId = value; }
    }
    public int Flag
    {
        get { return mFlag; }
        set { mFlag = value; }
    }
    public int Level
    {
        get { return mLevel; }
        set { mLevel = value; }
    }
    public int NextLevelId
    {
        get { return mNextLevelId; }
        set { mNextLevelId = value; }
    }

    public int GroupId
    {
        get { return mGroupId; }
        set { mGroupId = value; }
    }
    public int Stage
    {
        get { return mStage; }
        set { mStage = value; }
    }
    public int OpenLevel
    {
        get { return mOpenLevel; }
        set { mOpenLevel = value; }
    }
    public string Brief
    {
        get { return mBrief; }
        set { mBrief = value; }
    }
    public float CdTimeTotal
    {
        get { return mCdTimeTotal; }
        set { mCdTimeTotal = value; }
    }
    public float TimeLeft
    {
        get { return mTimeLeft; }
        set { mTimeLeft = value; }
    }
    public int HitDir
    {
        get { return mHitDirectionType; }
        set { mHitDirectionType = value; }
    }
    public float DPercent
    {
        get { return mDPercent; }
        set { mDPercent = value; }
    }
    public float ToughRate
    {
        get { return mToughRate; }
        set { mToughRate = value; }
    }
    public float BeatRate
    {
        get { return mBeatRate; }
        set { mBeatRate = value; }
    }
    /// <summary>
    /// Audio and NeedPower are read-only and come only from the DataSkill row.
    /// </summary>
    public string Audio
    {
        get { return mPlayAudio; }
    }
    public int NeedPower
    {
        get { return mNeedPower; }
    }
}
public class SkillList
{
    public List<Skill> skillList = new List<Skill>(); //技能列表
    public SkillList() { }
    /// <summary>
    /// Searches the list linearly for the first skill with the same Id. A match is removed and the
    /// new instance is appended at the end, so replacing moves the skill to the last position: with
    /// Ids [1,2,3], adding a new Id 1 gives [2,3,1]. SkillNotify is only called when needNotify is
    /// true.
    /// </summary>
    public void AddAndUpdateSkill(Skill skill, bool needNotify = false)
    {
        bool isNew = true;
        Skill _old = null;
        foreach (Skill _s in skillList)
        {
            if (_s.Id == skill.Id)
            {
                _old = _s;
                break;
            }
        }
        if (_old != null)
        {
            skillList.Remove(_old);
            isNew = false;
        }
        skillList.Add(skill);
        if (needNotify)
        {
            // isNew is true only when no entry shared the Id; an update also passes the replaced
            // instance.
            if (isNew)
                SkillNotify.Instance.OnSkillAdd(skill);
            else
                SkillNotify.Instance.OnSkillUpdate(_old, skill);
        }
    }
} 
