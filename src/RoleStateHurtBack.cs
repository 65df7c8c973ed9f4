/*
 * Knocks a role back. It plays one of two hurt clips, alternating per role through hurtA, and
 * slides the role along local z while that clip plays. When the hurt clip ends the slide stops and
 * the matching _back clip plays. When that ends the state finishes and Stand follows.
 */
using UnityEngine;

/// <summary>
/// 被击退
/// </summary>

public class RoleHurtBackEnterData : FSMEnterData
{
    public Direction mBackDir;
    public float mZSpeed;
    public bool normal;

    public RoleHurtBackEnterData(Direction dir, float zSpeed,bool normal)
    {
        mBackDir = dir;
        mZSpeed = zSpeed;
        this.normal = normal;
    }
}


public class RoleStateHurtBack : RoleStateBase
{
    private float mZSpeed;
    private Direction mBackDir;

    private bool normal;

    private Role role;
    public RoleStateHurtBack(RoleHurtBackEnterData data, FSMSystem<Role> owner)
        : base(owner)
    {
        Id = RoleStates.HurtBack;
        mBackDir = data.mBackDir;
        mZSpeed = data.mZSpeed;
        normal = data.normal;
    }

    public override void Enter(Role target)
    {
        role = target;
        IsOver = false;
        slideOver = false;
        mAniControl.StopAll();
        mAniControl.Start(role.hurtA ? target.mRoleControl.HurtNormalClip.name : target.mRoleControl.HurtNormalClip1.name, false,false);
        role.hurtA = !role.hurtA;
        // The speed arrives unsigned and is negated here, so Left slides toward lower z.
        if (mBackDir == Direction.Left)
        {
            mZSpeed = -mZSpeed;
        }
    }

    public override void Exit(Role target)
    {
        base.Exit(target);
    }

    public override void OnAnimationPlayEnd(string name)
    {
        // Clips are told apart by substring: the end of a clip named x_hurt starts x_hurt_back,
        // and the end of any name containing _back finishes the state.
        if (name.Contains("_back"))
        {
            IsOver = true;
        }
        else
        {
            slideOver = true;
            mAniControl.Start(name + "_back", false);
        }
    }

    public override void Execute(Role target, float deltaTime)
    {
        base.Execute(target, deltaTime);
        if (IsOver)
            return;

        // A zero speed plays the clips without moving the role.
        if(mZSpeed == 0)
        {
            return;
        }
        if (!slideOver)
        {
            float x = target.mRoleGO.transform.localPosition.x;
            float y = target.mRoleGO.transform.localPosition.y;
            float z = target.mRoleGO.transform.localPosition.z;
            z += mZSpeed * deltaTime;
            target.mRoleGO.transform.localPosition =new Vector3(x, y, ToolUtility.GetValidPosZ(z));
        }
    }
    public override FSMState<Role> GetDefaultNext()
    {
        return new RoleStateStand(mOwner);
    }

}
