/*
 * Checks what happens when the controlled hero dies in battle: the failure panel appears and the
 * fail is logged only once, and reviving costs diamonds or is refused when there are too few. Two
 * helpers bring a hero to 1 HP. Die then lets enemies finish the hero off. Kill instead forces a
 * monster's hit on the hero. Each test enters its battle through UIBattleTests and returns to the
 * lobby with Leave.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using static TestGame;

public class ReviveTests
{
    static Partner Hero { get { return RoleUtility.GetCurControlPartner(); } }

    // 英雄只剩 1 血, 站着等怪打死他; 失败面板弹出
    static FightFailed Die(UIBattle ui)
    {
        Partner hero = Hero;
        // ChangeHpInBattle takes a delta, so 1 - Hp leaves exactly 1 HP; with Hp 500 the delta is
        // -499.
        GameBrain.Instance.ChangeHpInBattle(hero, 1 - hero.mRoleBattleAttr.Hp);
        // Fight(false, …) walks toward the nearest enemy without attacking. The pause test treats
        // 30 frames as one battle second, so this allows about 120 seconds for the enemies to kill
        // the hero.
        Assert.True(UIBattleTests.Fight(false, 30 * 120, () => hero.IsDead));
        Assert.True(ui.mFightFailed.gameObject.activeSelf);
        return ui.mFightFailed;
    }

    [Fact]
    public void LostBattleFailsOnceAndTheTimeLimitAddsNothing()
    {
        UIBattle ui = UIBattleTests.Enter();
        BattleMode mode = ToolUtility.GetBattleMode();
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // Console output is captured so the missionFail lines can be counted. The finally block
        // restores the writer even if an assertion throws, so later tests keep normal output.
        Console.SetOut(log);
        try
        {
            Die(ui);
            // Runs past the battle's time limit so that a timeout fail, if one were raised, would
            // also show up in the log.
            Assert.True(GameHost.RunUntil(() => mode.mTimeEllaps > mode.mTimeOut + 1, 30 * 200));
        }
        finally
        {
            Console.SetOut(console);
        }
        // Lines are split on '\n' and trimmed, which also removes any '\r'. The death must produce
        // exactly one missionFail line, and the later timeout must add none.
        Assert.Equal(new[] { "[TD] missionFail 10001 dead" }, log.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.Contains("missionFail")));
        Assert.True(ui.mFightFailed.gameObject.activeSelf);
        // The panel opened by the death stays up, and the panel for running out of time never
        // appears.
        Assert.False(ui.mFailedWithoutTime.gameObject.activeSelf);
        Leave();
    }

    // 怪的一击打死只剩 1 血的英雄 (上场中打不到就下一帧再打)
    static void Kill(Role m, Partner hero)
    {
        GameBrain.Instance.ChangeHpInBattle(hero, 1 - hero.mRoleBattleAttr.Hp);
        Skill s = m.mSkillBattleMgr.GetSkillChainByIndex(0).GetNextSkill();
        // HitHandle is retried on every frame until it reports a hit and the hero is dead,
        // allowing up to 30 frames. The hit uses the monster's next skill from its first chain and
        // its hit box config.
        Assert.True(GameHost.RunUntil(() => BattleDamage.Instance.HitHandle(m, hero, s, m.GetHitBoxAnimation().GetComponent<HitBoxConfig>()) && hero.IsDead, 30));
    }

    [Fact]
    public void ReviveRightAfterAHeroSwitchKeepsTheHeadsCooldown()
    {
        Lobby();
        // Partner 10001 must be owned so that it can be the second fighter and take over when the
        // first one falls.
        if (!PlayerSelf.Instance.HasTargetPartner(10001))
        {
            PlayerSelf.Instance.AddPartner(10001);
        }
        UIBattle ui = UIBattleTests.Enter(10001);
        // Grants exactly the diamonds needed for a single revive.
        GameBrain.Instance.AddDiamonds(Global.ReviveGoodsNeed);
        Assert.True(UIBattleTests.Fight(false, 30 * 30, () => TestGame.Client.mRoleManager.GetAllAliveEnemy().Count > 0));
        Role m = TestGame.Client.mRoleManager.GetAllAliveEnemy()[0];

        // 审判阵亡, 剑圣自动上场 (换人冷却 3 秒), 随即也阵亡; 马上复活
        Kill(m, Hero);
        // After the first death, the second fighter, 10001, has become the controlled hero.
        Assert.Equal(10001, Hero.EId);
        Kill(m, Hero);
        Assert.True(GameHost.RunUntil(() => ui.mFightFailed.gameObject.activeSelf, 30));
        Click(ui.mFightFailed.mReviveBtn);

        Click(ui.GetTargetChoseHeadObj(10002));
        // Fifteen frames after the revive, the head button still cannot switch heroes. The
        // cooldown that started when 10001 took over was not reset by the revive.
        TestGame.Frames(15);
        Assert.Equal(10001, Hero.EId);
        // After 15 + 90 = 105 frames, more than the 90 frames of a 3-second cooldown, the same
        // click switches the hero within 30 frames.
        TestGame.Frames(90);
        Click(ui.GetTargetChoseHeadObj(10002));
        Assert.True(GameHost.RunUntil(() => Hero.EId == 10002, 30));
        Leave();
    }

    [Fact]
    public void ReviveWithTooFewDiamondsIsRefused()
    {
        UIBattle ui = UIBattleTests.Enter();
        PlayerSelf.Instance.Diamond = Global.ReviveGoodsNeed - 1;
        FightFailed panel = Die(ui);
        // The hero is captured before the click, so the check after it looks at the same hero
        // object.
        Partner hero = Hero;

        Click(panel.mReviveBtn);
        TestGame.Frames(30);
        // A refused revive takes no diamonds, keeps the failure panel open and leaves the hero
        // dead.
        Assert.Equal(Global.ReviveGoodsNeed - 1, PlayerSelf.Instance.Diamond);
        Assert.True(panel.gameObject.activeSelf);
        Assert.True(hero.IsDead);
        Leave();
    }

    [Fact]
    public void ReviveStandsTheHeroesForDiamondsAndTheBattleCanStillBeWon()
    {
        UIBattle ui = UIBattleTests.Enter();
        BattleMode mode = ToolUtility.GetBattleMode();
        GameBrain.Instance.AddDiamonds(Global.ReviveGoodsNeed);
        int diamonds = PlayerSelf.Instance.Diamond;
        FightFailed panel = Die(ui);

        Click(panel.mReviveBtn);
        // A successful revive costs exactly ReviveGoodsNeed diamonds.
        Assert.Equal(diamonds - Global.ReviveGoodsNeed, PlayerSelf.Instance.Diamond);
        Assert.False(panel.gameObject.activeSelf);
        // Every partner in the battle is alive again, not just the one that was controlled.
        Assert.Equal(TestGame.Client.mRoleManager.GetAllPartnersInBattle().Count, TestGame.Client.mRoleManager.GetPartnerAliveCount());

        Assert.True(UIBattleTests.Fight(true, 30 * 90, () => mode.mState == BattleMode.State.End));
        Assert.True(mode.mStatistic.Stars > 0);
        Leave();
    }
}
