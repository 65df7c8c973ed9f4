/*
 * Plays the role's prefix plus _flybounce clip, waits 0.2 seconds after that clip ends, then
 * finishes and hands over to StandUp.
 */
using UnityEngine;
using DG.Tweening;

public class RoleStateGroundLie : RoleStateBase
{
    private bool isSleeping;
    private float sleepTime = 0.2f;

    private float sleepEllapsed;

    private string aniFlybounce = string.Empty;

    public RoleStateGroundLie(FSMSystem<Role> owner)
        : base(owner)
    {
        Id = RoleStates.GroundLie;
    }

    public override void Enter(Role target)
    {
        aniFlybounce = target.mRoleControl.prefix + "_flybounce";
        mAniControl.Start(aniFlybounce, false, false);
        isSleeping = false;
        sleepEllapsed = 0;
    }

    public override void Exit(Role target)
    {
        base.Exit(target);
    }

    public override void OnAnimationPlayEnd(string name)
    {
        // Ends of other clips are ignored. Because base.Execute delivers this callback, the wait
        // starts counting in the same frame; at 60 frames per second it lasts about 12 frames.
        if (name.Equals(aniFlybounce))
        {
            isSleeping = true; 
        }
        
    }

    public override void Execute(Role target, float deltaTime)
    {
        base.Execute(target, deltaTime);
        if (isSleeping)
        {
            sleepEllapsed += deltaTime;
            if (sleepEllapsed >= sleepTime)
            {
                IsOver = true;
            }
        }
    }



    public override FSMState<Role> GetDefaultNext()
    {
        return new RoleStateStandUp(mOwner);
    }

}
