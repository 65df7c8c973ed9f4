/*
 * Within Enter it plays the role's death sound and finishes at once. The sound comes from the hero
 * table for CampOne or the monster table for CampTwo, looked up by EId. It then marks the state
 * over and calls the FSM target's OnDeadOver. It has no next state.
 */
using UnityEngine;

//死亡
public class RoleStateDie : RoleStateBase
{
    public RoleStateDie(FSMSystem<Role> owner)
        : base(owner)
    {
        Id = RoleStates.Die;
    }

    public override void Enter(Role target)
    {
        if (target.mRoleControl != null)
        {
            string sound = string.Empty;
            if (target.Camp == RoleCamp.CampOne)
            {
                DataHero dataHero = DataCache.GetHeroById(target.EId);
                sound = dataHero.dieSound;
            }
            else if (target.Camp == RoleCamp.CampTwo)
            {
                DataMonster dataMonster = DataCache.GetMonsterById(target.EId);
                sound = dataMonster.dieSound;
            }
            // Any other camp leaves sound empty.
            target.mRoleControl.PlayAudio(sound);
        }

        IsOver = true;
        //处理死亡
        mOwner.mTarget.OnDeadOver();
    }

    public override void Exit(Role target)
    {
        base.Exit(target);
    }

    /// <summary>
    /// This state starts no clip, so its own animation control stays in its ended state and never
    /// raises this callback itself.
    /// </summary>
    public override void OnAnimationPlayEnd(string name)
    {
        IsOver = true;
        mOwner.mTarget.OnDeadOver();
    }

    public override void Execute(Role target, float deltaTime)
    {
        base.Execute(target, deltaTime);
    }

    //退出状态前由fsm自动调用，获取缺省的状态
    public override FSMState<Role> GetDefaultNext()
    {
        return null;
    }
}
