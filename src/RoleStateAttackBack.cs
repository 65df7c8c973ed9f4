/*
 * Holds the role for mWaitTime seconds, then plays the given recoil clip once. The first reported
 * clip end finishes the state, and Stand follows.
 */
using UnityEngine;

public class RoleAttBackEnterData
{
    public float mWaitTime;
    public string mAttBackAni;

    public RoleAttBackEnterData(float time, string name)
    {
        mWaitTime = time;
        mAttBackAni = name;
    }
}

//攻击退让
public class RoleStateAttackBack : RoleStateBase
{
    private float mWaitTime;
    private string mAttBackAni;

    private float mTimeEllaps;
    private bool mIsWaiting;

    public RoleStateAttackBack(RoleAttBackEnterData data, FSMSystem<Role> owner)
        : base(owner)
    {
        Id = RoleStates.AttackBack;
        mWaitTime = data.mWaitTime;
        mAttBackAni = data.mAttBackAni;
    }

    public override void Enter(Role target)
    {
        mTimeEllaps = 0;
        mIsWaiting = true;
    }

    public override void Exit(Role target)
    {
        base.Exit(target);
    }

    public override void OnAnimationPlayEnd(string name)
    {
        IsOver = true;
    }

    public override void Execute(Role target, float deltaTime)
    {
        base.Execute(target, deltaTime);
        if (mIsWaiting)
        {
            mTimeEllaps += deltaTime;
        }

        // The clip starts once, when the wait is over.
        if (mIsWaiting && mTimeEllaps >= mWaitTime)
        {
            mTimeEllaps = 0;
            mIsWaiting = false;

            // An empty name makes Start report an end at once, so the state then finishes right
            // after the wait.
            mAniControl.Start(mAttBackAni, false, true);
        }
    }

    //退出状态前由fsm自动调用，获取缺省的状态
    public override FSMState<Role> GetDefaultNext()
    {
        return new RoleStateStand(mOwner);
    }
}
