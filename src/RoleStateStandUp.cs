/// <summary>
/// Stand-up state of a role's state machine, entered with an optional duration through its enter
/// data. It plays the stand-up clip once; with no positive duration the state ends when that clip
/// ends, otherwise the clip's end is ignored and the state ends after mDuration Execute calls,
/// because mEllapsed grows by one per call, so a duration of 20 takes 20 calls. A fresh stand state
/// follows.
/// </summary>
public class RoleStandUpEnterData : FSMEnterData
{
    public float mDuration;
    public RoleStandUpEnterData()
    {
        mDuration = -1;
    }
    public RoleStandUpEnterData(float duration)
    {
        mDuration = duration;
    }
}
public class RoleStateStandUp : RoleStateBase
{
    public float mDuration;
    public float mEllapsed;
    public RoleStateStandUp(FSMSystem<Role> owner) : base(owner)
	{
        Id = (int)FSMStateId.StandUp;
        mDuration = -1;
	}
    public RoleStateStandUp(RoleStandUpEnterData data, FSMSystem<Role> owner) : base(owner)
    {
        Id = (int)FSMStateId.StandUp;
        mDuration = data.mDuration;
    }


    public override void Enter(Role target)
    {
        mEllapsed = 0;
        IsOver = false;
        mAniControl.Start(target.mRoleControl.StandUp.name, false, false);
    }

    public override void Exit(Role target)
    {
        base.Exit(target);
    }

    public override void OnAnimationPlayEnd(string name)
    {
        if (mDuration <= 0)
        {
            IsOver = true;
        }
    }

    public override void Execute(Role target, float deltaTime)
    {
        base.Execute(target, deltaTime);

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
}
