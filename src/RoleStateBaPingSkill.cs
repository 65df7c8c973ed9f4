/*
 * Runs the skill given in the data for that skill's Duration. Enter tells the current game mode
 * the skill began, saves the role's position and facing, and turns its trail on. Exit turns the
 * trail off and tells the game mode it ended. While the state runs, UpdatePosition can move the
 * role along z and face it toward the new spot, or put it back where it started. The state ends on
 * time, not on an animation, then returns to Stand.
 */
using UnityEngine;

public class RoleBaPingSkillEnterData
{
    public Skill mSkill;

    public RoleBaPingSkillEnterData(Skill skill)
    {
        mSkill = skill;
    }

}

//进入霸屏
public class RoleStateBaPingSkill : RoleStateBase
{
    private Role mTarget;
    private float mDuration;
    private float mEllapsed;

    private Skill mSkill;

    private Vector3 mOldPos;
    private Direction mOldDir;

    private float mLastPosX;

    public RoleStateBaPingSkill(RoleBaPingSkillEnterData data, FSMSystem<Role> owner)
        : base(owner)
    {
        Id = RoleStates.BaPingSkill;
        mSkill = data.mSkill;
        mDuration = mSkill.Duration;
    }

    /// <summary>
    /// Calls before Enter do nothing. With isDown false the saved position and facing are restored.
    /// With isDown true the role moves to z at the saved x and y and faces the way it moved: a
    /// larger z turns it Right, and an equal z passes Direction.Null.
    /// </summary>
    public void UpdatePosition(float z, bool isDown)
    {
        if (mTarget == null)
        {
            return;
        }
        if (!isDown)
        {
            mTarget.mRoleControl.transform.position = mOldPos;
            mTarget.mRoleControl.MakeADirection(mOldDir);
        }
        else
        {
            Direction dir = Direction.Null;
            if (z > mTarget.mRoleControl.transform.position.z)
            {
                dir = Direction.Right;
            }
            else if (z < mTarget.mRoleControl.transform.position.z)
            {
                dir = Direction.Left;
            }

            mTarget.mRoleControl.MakeADirection(dir);
            mTarget.mRoleControl.transform.position = new Vector3(mOldPos.x, mOldPos.y, z);
        }
        
    }

    public override void Enter(Role target)
    {
        mTarget = target;
        GameSystem.Instance.mClient.mCurrentGameMode.BaPingSkill(target, true);
        mEllapsed = 0.0f;
        mOldPos = target.mRoleControl.transform.position;
        mOldDir = target.mRoleControl.CurDir;
        target.mRoleControl.SetTrailEnable(true);
    }

    public override void Execute(Role target, float deltaTime)
    {
        base.Execute(target, deltaTime);
        mEllapsed += deltaTime;
        // mDuration is read from the skill in the constructor, so a Duration of 0 ends the state
        // on the first Execute.
        if (mEllapsed >= mDuration)
        {
            IsOver = true;
            mEllapsed = 0.0f;
            return;
        }
    }

    public override void Exit(Role target)
    {
        target.mRoleControl.SetTrailEnable(false);
        GameSystem.Instance.mClient.mCurrentGameMode.BaPingSkill(target, false);
        base.Exit(target);
    }

    //退出状态前由fsm自动调用，获取缺省的状态
    public override FSMState<Role> GetDefaultNext()
    {
        return new RoleStateStand(mOwner);
    }
}
