/*
 * Checks two role state machine transitions in battle. A monster killed while in its hurt-back
 * state moves to the die state and its animation stops. A chain whose skills are all set to the
 * BaPing type goes from Attack to BaPingSkill and then back to Stand.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoleTests
{
    static Partner Hero { get { return RoleUtility.GetCurControlPartner(); } }

    [Fact]
    public void MonsterKilledInHurtBackStopsItsHurtClip()
    {
        // 第一波前方的怪吃普攻, 直到它进入受击后退
        Role m = BattleTests.HitUntil((r, hpLost) => r.fsm.CurrentState is RoleStateHurtBack);
        Partner p = Hero;
        // Before the killing blow, the monster is in HurtBack and its hurt animation is playing.
        Assert.IsType<RoleStateHurtBack>(m.fsm.CurrentState);
        Assert.True(m.GetRoleAnimation().isPlaying);

        // 同一帧里的下一击打死它
        GameBrain.Instance.ChangeHpInBattle(m, 1 - m.mRoleBattleAttr.Hp);
        // The monster is set to 1 HP, then the hero's first skill is applied on each frame until
        // it lands and kills.
        Assert.True(GameHost.RunUntil(() => BattleDamage.Instance.HitHandle(p, m, BattleTests.Skill0(p), BattleTests.Config(p)) && m.IsDead, 30));
        Assert.IsType<RoleStateDie>(m.fsm.CurrentState);
        // The death must stop the hurt animation; otherwise the clip would keep playing during the
        // die state.
        Assert.False(m.GetRoleAnimation().isPlaying);
        TestGame.Leave();
    }

    [Fact]
    public void BaPingSkillPlaysItsAttackThenTheBaPingState()
    {
        UIBattleTests.Enter();
        Partner p = Hero;
        Assert.True(GameHost.RunUntil(() => p.fsm.CurrentState is RoleStateStand, 90));
        // 技能表 skillType 1 的霸屏技能
        SkillChain chain = p.mSkillBattleMgr.GetSkillChainByIndex(0);
        // Every skill in chain 0 is retyped, so whichever skill comes next is a BaPing skill.
        chain.mSkills.ForEach(s => s.Type = SkillType.BaPing);

        MainRoleSkillInput input = (MainRoleSkillInput)p.mSkillInput;
        input.SetAttackKeyDownInPC(0, true, Direction.Null);
        Assert.True(GameHost.RunUntil(() => p.fsm.CurrentState is RoleStateAttack, 10));
        // The attack key is released once the attack starts; the BaPing state must then follow
        // within 60 frames, and Stand within another 60.
        input.SetAttackKeyDownInPC(0, false, Direction.Null);
        Assert.True(GameHost.RunUntil(() => p.fsm.CurrentState is RoleStateBaPingSkill, 60));
        Assert.True(GameHost.RunUntil(() => p.fsm.CurrentState is RoleStateStand, 60));
        TestGame.Leave();
    }
}
