/*
 * Common base of the role states. Each state gets its own RoleAnimationControl, and Execute polls
 * it every frame, which is how OnAnimationPlayEnd reaches the state. Exit stops everything that
 * control played. Pause, Resume and UpdateEnterData do nothing unless overridden.
 */
using UnityEngine;

//角色状态类
public class RoleStateBase : FSMState<Role>
{
    public RoleStateBase(FSMSystem<Role> owner)
    {
        mOwner = owner;
        mAniControl = new RoleAnimationControl(this);
    }

    public FSMSystem<Role> mOwner
    {
        get;
        private set;
    }

    public RoleAnimationControl mAniControl
    {
        get;
        private set;
    }

    public virtual void UpdateEnterData( FSMEnterData data)
    {

    }

    public virtual void Pause()
    {
    }

    public virtual void Resume()
    {
    }

    public override void Enter(Role target)
    {

    }

    public virtual void OnAnimationPlayEnd(string name)
    {

    }

    public override void Exit(Role target)
    {
        mAniControl.StopAll();
    }

    public override void Execute(Role target, float deltaTime)
    {
        mAniControl.Update(deltaTime);
    }
}
