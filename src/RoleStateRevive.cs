/// <summary>
/// Revive state of a role's state machine: entering plays the revive clip once, the change effect
/// and the revival sound. The state is over when the animation ends, and a fresh stand state
/// follows.
/// </summary>
public class RoleStateRevive : RoleStateBase
{
	public RoleStateRevive(FSMSystem<Role> owner) : base(owner)
    {
        Id = (int)FSMStateId.Revive;
    }

    public override void Enter(Role target)
    {
        mAniControl.Start(target.mRoleControl.ReviveClip.name, false, false);
        IsOver = false;
        target.PlayShangeChangeEffect();
        target.mRoleControl.PlayAudio("revival");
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
