/*
 * Spurt state of a role's state machine. The target position sets only the facing; the spurt
 * animation plays with its two effects and the flash sound, and the camera is told to follow at
 * once. The state is over when the animation ends and a fresh stand state follows; messages are
 * never handled here.
 */
using UnityEngine;

public class RoleSpurtEnterData : FSMEnterData
{
    public Vector3 mTargetPos;
    public RoleSpurtEnterData()
    {
        mTargetPos = Vector3.zero;
    }
    public RoleSpurtEnterData(Vector3 pos)
    {
        mTargetPos = pos;
    }
}


public class RoleStateSpurt : RoleStateBase
{
    private Vector3 mTargetPos;
    private float mAxisZ;

    private float mEllapsed;

    public RoleStateSpurt(FSMSystem<Role> owner) : base(owner)
    {
        Id = (int)FSMStateId.Spurt;
        mTargetPos = Vector3.zero;
    }

    public RoleStateSpurt(RoleSpurtEnterData data, FSMSystem<Role> owner) : base(owner)
    {
        Id = (int)FSMStateId.Spurt;
        mTargetPos = data.mTargetPos;
    }

    //动态计算轴方向
    void CheckAxisAndDirection(float sz, float tz, Role owner)
    {
        // Only the z coordinates are compared: a target at larger z faces Right with axis 1, a
        // smaller z faces Left with axis -1, and an equal z keeps mAxisZ as it was and passes
        // Direction.Null.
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
        mEllapsed = 0;

        CheckAxisAndDirection(target.mRoleControl.transform.position.z, mTargetPos.z, target);
        mAniControl.Start(target.mRoleBase.SpurtAni, false, false, target.mRoleBase.SpurtEffect1, target.mRoleBase.SpurtEffect2);
        target.mRoleControl.PlayAudio("heroFlash");
        GameSystem.Instance.mClient.mCurrentGameMode.SetCameraFollowImmidately();
    }

    public override void OnAnimationPlayEnd(string name)
    {
        IsOver = true;
    }

    public override void Exit(Role target)
    {
        base.Exit(target);
    }

    public override void Execute(Role target, float deltaTime)
    {
        base.Execute(target, deltaTime);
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
