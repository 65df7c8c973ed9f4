/*
 * A state whose overrides only forward to RoleStateBase. The constructor takes a vertical speed in
 * its data but neither stores it nor sets an Id.
 */
using UnityEngine;

public class RoleDropDownEnterData : FSMEnterData
{
    public float mYSpeed;

    public RoleDropDownEnterData(float ySpeed)
    {
        mYSpeed = ySpeed;
    }
}

public class RoleStateDropDown : RoleStateBase
{
    public RoleStateDropDown(RoleDropDownEnterData data, FSMSystem<Role> owner)
        : base(owner)
    {
       
    }

    public override void Enter(Role target)
    {
        base.Enter(target);
    }

    public override void Execute(Role target, float deltaTime)
    {
        base.Execute(target, deltaTime);
    }

    public override void Exit(Role target)
    {
        base.Exit(target);
    }

    public override void OnAnimationPlayEnd(string name)
    {
        base.OnAnimationPlayEnd(name);
    }

    public override void UpdateEnterData(FSMEnterData data)
    {
        base.UpdateEnterData(data);
    }

}
