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
        GameBrain.Instance.ChangeHpInBattle(hero, 1 - hero.mRoleBattleAttr.Hp);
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
        Console.SetOut(log);
        try
        {
            Die(ui);
            Assert.True(GameHost.RunUntil(() => mode.mTimeEllaps > mode.mTimeOut + 1, 30 * 200));
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Equal(new[] { "[TD] missionFail 10001 dead" }, log.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.Contains("missionFail")));
        Assert.True(ui.mFightFailed.gameObject.activeSelf);
        Assert.False(ui.mFailedWithoutTime.gameObject.activeSelf);
        Leave();
    }

    [Fact]
    public void ReviveWithTooFewDiamondsIsRefused()
    {
        UIBattle ui = UIBattleTests.Enter();
        PlayerSelf.Instance.Diamond = Global.ReviveGoodsNeed - 1;
        FightFailed panel = Die(ui);
        Partner hero = Hero;

        Click(panel.mReviveBtn);
        TestGame.Frames(30);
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
        Assert.Equal(diamonds - Global.ReviveGoodsNeed, PlayerSelf.Instance.Diamond);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(TestGame.Client.mRoleManager.GetAllPartnersInBattle().Count, TestGame.Client.mRoleManager.GetPartnerAliveCount());

        Assert.True(UIBattleTests.Fight(true, 30 * 90, () => mode.mState == BattleMode.State.End));
        Assert.True(mode.mStatistic.Stars > 0);
        Leave();
    }
}
