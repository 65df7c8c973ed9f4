/*
 * Plays the role's lie-down hurt clip, ends when that clip ends, and then returns the role to
 * Stand.
 */
using UnityEngine;

//击倒在地
public class RoleStateHurtLie : RoleStateBase
{
    public RoleStateHurtLie(FSMSystem<Role> owner)
        : base(owner)
    {
        Id = RoleStates.HurtLie;
    }

    public override void Enter(Role target)
    {
        mAniControl.Start(target.mRoleControl.HurtLieClip.name, false, false);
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
    }

    public override FSMState<Role> GetDefaultNext()
    {
        return new RoleStateStand(mOwner);
    }
}
