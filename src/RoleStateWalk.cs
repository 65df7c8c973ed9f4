/*
 * Walk state of a role's state machine: it starts the run clip and moves the role along z toward
 * either a fixed position or another role whose position is read again on every tick. The state
 * ends once the role's z is approximately the target z, and a fresh stand state follows.
 * UpdateEnterData lets new enter data replace both the target role and the position while walking.
 */
using UnityEngine;

public class RoleWalkEnterData : FSMEnterData
{
    public Vector3 mTargetPos;
    public Role mTarget;
    public RoleWalkEnterData()
    {
        mTargetPos = Vector3.zero;
        mTarget = null;
    }
    public RoleWalkEnterData(Vector3 pos)
    {
        mTargetPos = pos;
    }
    public RoleWalkEnterData(Role target)
    {
        mTarget = target;
    }
}

public class RoleStateWalk : RoleStateBase
{
    //走动对象，如果存在，则持续走到对象附近。
    private Role mWalkToTarget;
    private Vector3 mTargetPos;

    private float mAxisZ;

    public RoleStateWalk(FSMSystem<Role> owner) : base(owner)
    {
        Id = (int)FSMStateId.Walk;
        mWalkToTarget = null;
        mTargetPos = Vector3.zero;
    }

    public RoleStateWalk(RoleWalkEnterData data, FSMSystem<Role> owner) : base(owner)
    {
        Id = (int)FSMStateId.Walk;
        mWalkToTarget = data.mTarget;
        mTargetPos = data.mTargetPos;
    }

    public override void UpdateEnterData(FSMEnterData data)
    {
        //更新走动的信息
        RoleWalkEnterData d = data as RoleWalkEnterData;
        mWalkToTarget = d.mTarget;
        mTargetPos = d.mTargetPos;
    }


    //动态计算轴方向
    void CheckAxisAndDirection(float sz, float tz, Role owner)
    {
        Direction d = Direction.Null;
        if (tz > sz)
        {
            mAxisZ = 1;
            d = Direction.Right;
        }
        else if (tz < sz)
        {
            mAxisZ = -1;
            d = Direction.Left;
        }
        owner.MakeADirection(d);
    }


    public override void Enter(Role target)
    {
        mAniControl.Start(target.mRoleControl.RunClip.name);
    }

    public override void Exit(Role target)
    {
        base.Exit(target);
    }

    public override void Execute(Role target, float deltaTime)
    {
        base.Execute(target, deltaTime);

        if (mWalkToTarget != null)
        {
            //每帧不断更新
            mTargetPos = mWalkToTarget.mRoleControl.transform.position;
        }

        float sz = target.mRoleControl.transform.position.z;

        // Only z decides arrival; differences in x or y never keep the walk going.
        if (Mathf.Approximately(sz, mTargetPos.z))
        {
            IsOver = true;
            return;
        }

        // Facing and axis are worked out again on every tick, so a target that moves past the role
        // turns it around: target z 3 with role z 5 gives axis -1 and Left.
        CheckAxisAndDirection(sz, mTargetPos.z, target);
        target.Move(mTargetPos.z, mAxisZ);
    }

    public override FSMState<Role> GetDefaultNext()
    {
        return new RoleStateStand(mOwner);
    }

    public override bool OnMessage(Role target, Telegram telegram)
    {
        return false;
    }
}
