/*
 * Plays the role's born clip and effect on entering, ends when that clip ends, and then moves to
 * Stand. Roles of CampTwo also shake the main camera and play a boss or monster appearance sound.
 */
using UnityEngine;

//出生
public class RoleStateBorn : RoleStateBase
{
    public RoleStateBorn(FSMSystem<Role> owner)
        : base(owner)
    {
        Id = RoleStates.Born;
    }

    public override void Enter(Role target)
    {
        mAniControl.Start(target.mRoleControl.BornClip.name, false, false);
        target.PlayBornEffect();
        // IsOver is cleared here because the end only arrives later, through OnAnimationPlayEnd.
        IsOver = false;
        if (target.Camp == RoleCamp.CampTwo)
        {
            Camera.main.GetComponent<CameraShake>().shakeCamera();
            //boss出生
            if (target is Boss)
            {
                target.mRoleControl.PlayAudio("bossappear");
            }
            //怪物出生
            else
            {
                target.mRoleControl.PlayAudio("monsterappear");
            }
        }
    }
    public override void OnAnimationPlayEnd(string name)
    {
        IsOver = true;
    }

    public override void Execute(Role target, float deltaTime)
    {
        base.Execute(target, deltaTime);
    }

    //退出状态前由fsm自动调用，获取缺省的状态
    public override FSMState<Role> GetDefaultNext()
    {
        return new RoleStateStand(mOwner);
    }
}
