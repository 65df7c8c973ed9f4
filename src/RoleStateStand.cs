/*
 * Idle state of a role's state machine: it starts the idle clip, keeps the role at ground height
 * on each tick and, when given a positive duration, ends after that many ticks; a stand state is
 * also its own default successor.
 */
using UnityEngine;

public class RoleStandEnterData : FSMEnterData
{
    public float mDuration;
    public RoleStandEnterData()
    {
        mDuration = -1;
    }

    public RoleStandEnterData(float duration)
    {
        mDuration = duration;
    }
}

public class RoleStateStand : RoleStateBase
{
    public float mDuration;
    public float mEllapsed;

    public RoleStateStand(FSMSystem<Role> owner) : base(owner)
    {
        Id = (int)FSMStateId.Stand;
        mDuration = -1;
        mEllapsed = 0;
    }

    public RoleStateStand(RoleStandEnterData data, FSMSystem<Role> owner) : base(owner)
    {
        Id = (int)FSMStateId.Stand;
        mDuration = data.mDuration;
        mEllapsed = 0;
    }

    public override void Enter(Role target)
    {
        mEllapsed = 0;
        IsOver = false;
        mAniControl.Start(target.mRoleControl.IdleClip.name);
    }

    public override void Exit(Role target)
    {
        base.Exit(target);
    }

    public override void Execute(Role target, float deltaTime)
    {
        base.Execute(target, deltaTime);

        float tx = target.mRoleGO.transform.localPosition.x;
        float ty = target.mRoleGO.transform.localPosition.y;
        float tz = target.mRoleGO.transform.localPosition.z;

        // Ground is fixed at local y 0; Approximately keeps tiny float drift from causing a
        // rewrite of the position, while x and z are kept.
        float groundY = 0;
        if (!Mathf.Approximately(ty, groundY))
        {
            target.mRoleControl.transform.localPosition = new Vector3(tx, groundY, tz);
        }

        // An mDuration of -1, the default, means the state never ends by time; otherwise mEllapsed
        // grows by one per Execute, so a duration of 30 ends on the 30th tick.
        if (mDuration > 0)
        {
            ++mEllapsed;
            if (mEllapsed >= mDuration)
            {
                IsOver = true;
            }
        }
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
