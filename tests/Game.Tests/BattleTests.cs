/*
 * Runs real battles frame by frame through the game host and checks what they leave behind:
 * rewards after a win, a loss on timeout, damage and crit numbers, the hurt-back state, a prop's
 * timed buff, the boss bar and the return to the lobby. Enter loads a stage with a one-hero
 * lineup. Fight and WalkToFirstWave steer that hero with joystick events. HitUntil lands the
 * hero's first chain skill on one monster again and again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
    static RoleManager RM { get { return TestGame.Client.mRoleManager; } }

    static Partner Hero { get { return RoleUtility.GetCurControlPartner(); } }

    /// <summary>
    /// Loads the stage with only hero 10002 in the first of three slots. The cast needs the scene
    /// change to have swapped the client's mode already. Fails unless Run and a controlled hero
    /// arrive within 300 frames.
    /// </summary>
    static BattleMode Enter(int stage)
    {
        TestGame.Lobby();
        PlayerSelf.Instance.SetPartnersForFight(new[] { 10002, 0, 0 });
        ToolUtility.ChangeScene(stage, Global.FightScene, "Loading");
        BattleMode mode = (BattleMode)TestGame.Client.mCurrentGameMode;
        Assert.True(GameHost.RunUntil(() => mode.mState == BattleMode.State.Run && Hero != null, 300));
        return mode;
    }

    static void Stick(float axisZ)
    {
        NotificationDelegCenter.getInstance().dispatchEvent(Global.JoystickMove, new JoystickEventData { axisZ = axisZ });
    }

    // 英雄向右走到触发点, 走到最近的怪跟前就站定按住攻击键
    static bool Fight(int maxFrames, System.Func<bool> done)
    {
        return GameHost.RunUntil(() =>
        {
            Partner p = Hero;
            // Picks the living enemy nearest along Z. FirstOrDefault gives null once none are
            // alive, and then the stick gets 1 so the hero walks on.
            Role e = RM.GetAllAliveEnemy().OrderBy(r => Mathf.Abs(r.GetPositionZ() - p.GetPositionZ())).FirstOrDefault();
            bool near = e != null && Mathf.Abs(e.GetPositionZ() - p.GetPositionZ()) < 1.5f;
            // Reads as near ? 0 : (enemy behind ? -1 : 1). With the hero at Z 4 and the enemy at
            // 6, the gap of 2 is not under 1.5, so the stick gets 1. The attack key is held only
            // while near.
            Stick(near ? 0 : e != null && e.GetPositionZ() < p.GetPositionZ() ? -1 : 1);
            ((MainRoleSkillInput)p.mSkillInput).SetAttackKeyDownInPC(0, near, Direction.Null);
            // RunUntil gives false if maxFrames pass before done holds.
            return done();
        }, maxFrames);
    }

    // 走到第一个触发点就停下, 等第一波的三个怪在前方出生
    static void WalkToFirstWave()
    {
        // The current trigger is taken before walking, so the loop ends when that trigger has
        // turned itself off.
        MonsterTrigger trigger = ToolUtility.GetBattleScene().GetCurMonsterTrigger();
        Assert.True(GameHost.RunUntil(() => { Stick(1); return !trigger.enable; }, 300));
        Stick(0);
        Assert.True(GameHost.RunUntil(() => RM.GetAllAliveEnemy().Count == 3, 60));
    }

    [Fact]
    public void WonBattleClearsEveryWaveAndGrantsTheStagesRewards()
    {
        BattleMode mode = Enter(10001);
        int gold = PlayerSelf.Instance.Gold;
        Partner hero = Hero;

        Assert.True(Fight(30 * 60, () => mode.mState == BattleMode.State.End));
        Assert.True(mode.mStatistic.Stars > 0);
        Assert.Equal(5, ToolUtility.GetBattleScene().CurDeadCount);
        Assert.True(ToolUtility.CheckFbIsPassed(10001));
        Assert.True(mode.mStatistic.GetGoldGain() >= 50);
        // Gold rises by exactly the reported gain, so it is credited once.
        Assert.Equal(gold + mode.mStatistic.GetGoldGain(), PlayerSelf.Instance.Gold);
        TestGame.Frames(90);
        // After 90 more frames the role map holds only the hero, and the dead monsters are gone.
        Assert.Equal(new Role[] { hero }, RM.roleMap.Values);
        TestGame.Leave();
    }

    [Fact]
    public void TimeoutLosesTheBattleWithoutReward()
    {
        BattleMode mode = Enter(10001);
        int gold = PlayerSelf.Instance.Gold;

        Assert.True(GameHost.RunUntil(() => mode.mState == BattleMode.State.End, 30 * 181));
        Assert.True(mode.mTimeEllaps >= 180);
        Assert.Equal(0, mode.mStatistic.Stars);
        Assert.True(mode.mUIBattle.mFailedWithoutTime.gameObject.activeSelf);
        Assert.Equal(gold, PlayerSelf.Instance.Gold);
        TestGame.Leave();
    }

    // 英雄的普攻一次次命中第一波前方的一个怪 (每次先让它回满血), 直到 done(怪, 这一击的掉血)
    internal static Role HitUntil(System.Func<Role, int, bool> done)
    {
        Enter(10001);
        WalkToFirstWave();
        Partner p = Hero;
        Role m = RM.GetAllAliveEnemy().First(r => r.GetPositionZ() > p.GetPositionZ());
        for (int i = 0; i < 1000; i++)
        {
            // Adding HpMax refills the monster before each hit, so HpMax - Hp afterwards is that
            // hit's damage alone. The ally check below expects Hp to stop at HpMax.
            GameBrain.Instance.ChangeHpInBattle(m, m.mRoleBattleAttr.HpMax);
            Assert.True(BattleDamage.Instance.HitHandle(p, m, Skill0(p), Config(p)));
            // If done never holds, the loop stops after 1000 hits and the monster is returned
            // anyway. The battle stays open for the caller to Leave.
            if (done(m, m.mRoleBattleAttr.HpMax - m.mRoleBattleAttr.Hp)) break;
        }
        return m;
    }

    internal static Skill Skill0(Role r)
    {
        return r.mSkillBattleMgr.GetSkillChainByIndex(0).GetNextSkill();
    }

    internal static HitBoxConfig Config(Role r)
    {
        return r.GetHitBoxAnimation().GetComponent<HitBoxConfig>();
    }

    [Fact]
    public void HitDealsSkillDamageCritsByOneAndThreeQuartersAndSparesAllies()
    {
        var drops = new HashSet<int>();
        // HashSet.Add runs on every hit and returns false for a repeat, so this stops once two
        // different drops have been seen.
        Role m = HitUntil((r, d) => drops.Add(d) && drops.Count == 2);
        float damage = GameCalculate.Instance.GetSkillChainDamageInBattle(Hero, m, Skill0(Hero));
        // Sorting drops the order in which they came. If damage were 40.6, the drops would be 40
        // and 71, since 40.6 * 1.75 = 71.05 truncates to 71.
        Assert.Equal(new[] { (int)damage, (int)(damage * 1.75f) }, drops.OrderBy(d => d));
        // 暴击的飘字带暴击标记, 普通命中是减号
        string[] shown = ToolUtility.GetBattleMode().mUIBattle.mHud.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).ToArray();
        Assert.Contains(Global.CritFlag + (int)(damage * 1.75f), shown);
        Assert.Contains("-" + (int)damage, shown);

        // With another monster as attacker, HitHandle returns false and the target keeps full HP,
        // so monsters do not hurt each other.
        Role ally = RM.GetAllAliveEnemy().First(r => r != m);
        GameBrain.Instance.ChangeHpInBattle(m, m.mRoleBattleAttr.HpMax);
        Assert.False(BattleDamage.Instance.HitHandle(ally, m, Skill0(ally), Config(ally)));
        Assert.Equal(m.mRoleBattleAttr.HpMax, m.mRoleBattleAttr.Hp);
        TestGame.Leave();
    }

    [Fact]
    public void BreakingHitPutsTheMonsterInHurtBackUntilItStandsAgain()
    {
        Role m = HitUntil((r, d) => r.fsm.CurrentState is RoleStateHurtBack);
        Assert.IsType<RoleStateHurtBack>(m.fsm.CurrentState);
        Assert.Equal(Direction.Left, m.mRoleControl.CurDir);
        Assert.True(GameHost.RunUntil(() => !(m.fsm.CurrentState is RoleStateHurtBack), 60));
        Assert.IsType<RoleStateStand>(m.fsm.CurrentState);
        TestGame.Leave();
    }

    [Fact]
    public void BattlePropBuffRaisesAttributesUntilItsTimeEnds()
    {
        Enter(10001);
        Partner p = Hero;
        PlayerSelf.Instance.mBackPack.ItemAddById(10008, 1);
        int count = PlayerSelf.Instance.mBackPack.GetTotalNumById(10008);
        RoleBattleAttr a = p.mRoleBattleAttr;
        float attack = a.Attack, defense = a.Defense;
        int hpMax = a.HpMax;

        GameBrain.Instance.UseBattleProps(10008);
        Assert.Equal(count - 1, PlayerSelf.Instance.mBackPack.GetTotalNumById(10008));
        Assert.Equal(attack + p.mRoleBase.Attack * 0.2f, a.Attack, 2);
        Assert.Equal(defense + p.mRoleBase.Defense * 0.2f, a.Defense, 2);
        Assert.True(a.HpMax > hpMax);
        Assert.True(p.mRoleBuffAttr.NoCD);

        // The buff is still active after 30 * 14 frames and gone after 30 * 16, so it ends between
        // those two counts.
        TestGame.Frames(30 * 14);
        Assert.True(p.mRoleBuffAttr.NoCD);
        TestGame.Frames(30 * 2);
        Assert.Equal(attack, a.Attack, 2);
        Assert.Equal(hpMax, a.HpMax);
        Assert.False(p.mRoleBuffAttr.NoCD);
        TestGame.Leave();
    }

    [Fact]
    public void BossDeathHidesItsBarAndEndsItsEscorts()
    {
        TestGame.Lobby();
        PlayerSelf.Instance.RecordDrama(DataCache.GetFubenById(10004).startDrama);
        BattleMode mode = Enter(10004);
        // 打完第一波, 第二波的护卫一出生就停手, 等首领出生
        Assert.True(Fight(30 * 120, () => ToolUtility.GetBattleScene().CurDeadCount == 3 && RM.GetAllAliveEnemy().Count > 0));
        Stick(0);
        Assert.True(GameHost.RunUntil(() => RM.GetAllAliveEnemy().Count == 2, 30));
        Role boss = RM.GetAllAliveEnemy().First(r => r is Boss);
        Assert.True(mode.mUIBattle.mBossHp.gameObject.activeSelf);
        Assert.NotNull(mode.mUIBattle.mBossHp.mHpProgress.fillObj.sprite);

        // ChangeHpInBattle takes a change, so adding 1 - Hp leaves exactly 1 HP.
        GameBrain.Instance.ChangeHpInBattle(boss, 1 - boss.mRoleBattleAttr.Hp);
        Assert.True(GameHost.RunUntil(() => BattleDamage.Instance.HitHandle(Hero, boss, Skill0(Hero), Config(Hero)) && boss.IsDead, 30));
        Assert.False(mode.mUIBattle.mBossHp.gameObject.activeSelf);
        Assert.Empty(RM.GetAllAliveEnemy());
        // 胜利后放过的是结尾对话, 记下它, 下次胜利不再放
        Assert.True(GameHost.RunUntil(() => !PlayerSelf.Instance.CheckDramaValid(DataCache.GetFubenById(10004).endDrama), 30 * 10));
        TestGame.Leave();
    }

    [Fact]
    public void EnterGameSceneMinusOneReleasesTheRolesAndLoadsTheLobby()
    {
        Enter(10001);
        GameObject model = Hero.mRoleGO;

        // EnterGameScene(-1) swaps the mode to LobbyMode and empties roleMap and mPartners before
        // it returns. The hero's GameObject is destroyed only once the lobby has loaded, which
        // Unity's null comparison then shows.
        TestGame.Client.EnterGameScene(-1);
        Assert.IsType<LobbyMode>(TestGame.Client.mCurrentGameMode);
        Assert.Empty(RM.roleMap);
        Assert.Empty(RM.mPartners);
        Assert.True(GameHost.RunUntil(GameHost.InLobby, 60));
        Assert.True(model == null);
    }
}
