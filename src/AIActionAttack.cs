/*
 * Attack step that turns the owner toward its default target and fires one skill chain, then ends
 * when the owner leaves its attack state. When UpdateFirst finds no target it only sets noTarget,
 * so IsEnd returns true straight away and no skill is invoked; otherwise mIsAttackStart is set and
 * the chain is invoked in the owner's current direction.
 */
using UnityEngine;
// 攻击行为
public class AIActionAttack : AIAction {
    bool mIsAttackStart;
    // 技能
    SkillChain mSkillChain;
    bool noTarget =false;

    // 构造
    public AIActionAttack(SkillChain sc, Role owner) : base(owner)
    {
        mIsAttackStart = false;
        mSkillChain = sc;
    }

    // 是否结束
    public override bool IsEnd()
    {
        if (noTarget) 
        {
            return true;
        }

        // attackTimeRecord is stamped again when the attack ends, so AIControl.inCommCd measures
        // the cooldown from the end of the attack.
        if (mIsAttackStart && !mOwner.IsInAttackState())
        {
            mOwner.attackTimeRecord = Time.time;
            return true;
        }
        return false;
    }

    public void updateDir()
    {
        Role target = mOwner.mTargetMgr.GetTargetDefault();
        if (null == target || target.mRoleControl == null)
        {
            return ;
        }
        // A target at larger z means facing Right; equal or smaller z gives Left.
        if (target.mRoleControl.transform.position.z > mOwner.mRoleControl.transform.position.z)
        {
            mOwner.mRoleControl.MakeADirection(Direction.Right);

        }
        else
        {
            mOwner.mRoleControl.MakeADirection(Direction.Left);
        
        }
    }

    // 更新开始
	public override void UpdateFirst()
    {
        // 获得目标
        if (null == mOwner.mTargetMgr.GetTargetDefault())
        {
            noTarget = true;
            return;
        }
        updateDir();
        mIsAttackStart = true;
        // 调用技能
        Direction direction = mOwner.mRoleControl.CurDir;
        mOwner.attackTimeRecord = Time.time;
        mOwner.mSkillBattleMgr.InvokeSkillInput(mSkillChain, direction);
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
    }
}
