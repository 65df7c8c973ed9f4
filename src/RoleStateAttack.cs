/*
 * Plays one skill as a role state. Enter resolves the Skill from the data or from the role's
 * outgoing skill chains, starts its body, effect and hit-box clips at the table's play speed, and
 * plays its sound. It also sets the role's m_IsInSkillWudi flag from the table. Execute can move
 * the role while the skill plays. The state ends when the clip's end is reported, Stand follows,
 * and Exit clears the flag.
 */
using UnityEngine;

public class RoleSkillEnterData
{
    public int mSkillId;
    public Skill mSkill;

    /// <summary>
    /// Id-only data leaves mSkill null; RoleStateAttack.Enter then looks the skill up by this id.
    /// </summary>
    public RoleSkillEnterData(int skillId)
    {
        mSkillId = skillId;
    }

    /// <summary>
    /// Takes the id from the skill, so Enter uses this object instead of searching the chains.
    /// </summary>
    public RoleSkillEnterData(Skill skill)
    {
        mSkill = skill;
        mSkillId = skill.Id;
    }
}

//攻击
public class RoleStateAttack : RoleStateBase
{
    public float mDuration;
    public float mEllapsed;

    private int mSkillId;
    private Skill mSkill;

    private bool mIsAttackOver = false;

    private DataSkill ds;

    public RoleStateAttack(RoleSkillEnterData data, FSMSystem<Role> owner)
        : base(owner)
    {
        Id = RoleStates.Attack;
        mSkillId = data.mSkillId;
        mSkill = data.mSkill;
    }

    public override void Enter(Role target)
    {
        // The skill data must be found, or the reads below throw; built from an id alone, the
        // skill is the role's own skill of that id.
        ds = DataCache.GetSkillById(mSkillId);
        foreach (SkillChain sc in target.mSkillBattleMgr.GetOutSkillChains())
        {
            // The ?? operator keeps the first match: once a chain has supplied the skill, later
            // chains cannot replace it, and a Skill passed in the data is never replaced.
            mSkill = mSkill ?? sc.mSkills.Find(s => s.Id == mSkillId);
        }
        mSkill.BeHitAudioHistroy = 0;
        // refresh is true, so the same skill used twice in a row restarts its clip; a time of 1
        // means no stretching.
        mAniControl.Start(mSkill.AnimationName, false, true, mSkill.EffectName1, mSkill.EffectName2, mSkill.HitBoxAniName, false, 1.0f, ds.playSpeed);
        target.mRoleControl.PlayAudio(mSkill.Audio);
        mIsAttackOver = false;
        target.m_IsInSkillWudi = ds.wudi;
        target.mSkillBattleMgr.SkillCastNotify(mSkill);
    }

    //退出战斗
    public override void Exit(Role target)
    {
        // Clears m_IsInSkillWudi, which Enter set from the skill data, before the base stops all
        // clips.
        target.m_IsInSkillWudi = false;
        base.Exit(target);
    }

    public override void OnAnimationPlayEnd(string name)
    {
        //攻击结束
        mIsAttackOver = true;
    }

    public override void Execute(Role target, float deltaTime)
    {
        base.Execute(target, deltaTime);
        
        // Move skills turn toward the stick direction each frame and slide 4 units per second
        // along world z, scaled by Unity's frame time.
        if (ds.bMove)
        {
            //判断怪物方向与摇杆方向是否一致，不一致则转向
            if (target.mRoleControl.CurDir != target.mRoleControl.GetPreDirection())
            {
                target.mRoleControl.MakeADirection(target.mRoleControl.GetPreDirection());
            }
            //匀速移动
            if (target.mRoleControl.CurDir == Direction.Right)
            {
                target.mRoleControl.transform.position += new Vector3(0, 0, 4 * Time.deltaTime);
            }
            if(target.mRoleControl.CurDir == Direction.Left)
            {
                target.mRoleControl.transform.position -= new Vector3(0, 0, 4 * Time.deltaTime);
            }
        }

        // mIsAttackOver is set from inside base.Execute, so the state is flagged over in the same
        // frame the clip ends.
        if (mIsAttackOver)
        {
            IsOver = true;
            return;
        }
    }

    //退出状态前由fsm自动调用，获取缺省的状态
    public override FSMState<Role> GetDefaultNext()
    {
        return new RoleStateStand(mOwner);
    }

    //消息处理回调，一些特殊状态下可以直接处理某些消息
    public override bool OnMessage(Role target, Telegram telegram)
    {
        return false;
    }
}
