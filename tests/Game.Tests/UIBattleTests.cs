/*
 * Battle UI tests on level 10001. Enter opens every battle with the guide turned off and 10002
 * leading. Fight moves the hero toward the nearest enemy once per frame until a condition holds.
 * The tests cover the head panel, skill buttons, combo, buffs, hero switching, pause and the
 * victory panels.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static TestGame;

public class UIBattleTests
{
    static Partner Hero { get { return RoleUtility.GetCurControlPartner(); } }

    // 玩家不做新手引导 (引导中英雄无敌, 也没有暂停键), 带审判 (和 second) 进 10001
    internal static UIBattle Enter(int second = 0)
    {
        TestGame.Lobby();
        FunctionUtility.OpenGuideSwitch();
        Click(((UIGuideSwitch)UIWindowManager.Instance.GetUIWindow(WindowID.WindowID_GuideSwitch)).mNoBtn);
        // Three fight slots: 10002 leads, the second is optional, and 0 fills a slot that stays
        // empty.
        PlayerSelf.Instance.SetPartnersForFight(new[] { 10002, second, 0 });
        ToolUtility.ChangeScene(10001, Global.FightScene, "Loading");
        BattleMode mode = (BattleMode)TestGame.Client.mCurrentGameMode;
        // Waits up to 300 frames until the battle is running and a controlled hero exists.
        Assert.True(GameHost.RunUntil(() => mode.mState == BattleMode.State.Run && Hero != null, 300));
        return mode.mUIBattle;
    }

    static BattleStatistic Stat { get { return ToolUtility.GetBattleMode().mStatistic; } }

    // 走向最近的怪, 到跟前时 attack 决定是否按住攻击键
    internal static bool Fight(bool attack, int maxFrames, System.Func<bool> done)
    {
        return GameHost.RunUntil(() =>
        {
            Partner p = Hero;
            // The nearest enemy is measured by Z distance only; the battle is treated as one lane.
            Role e = TestGame.Client.mRoleManager.GetAllAliveEnemy().OrderBy(r => Mathf.Abs(r.GetPositionZ() - p.GetPositionZ())).FirstOrDefault();
            bool near = e != null && Mathf.Abs(e.GetPositionZ() - p.GetPositionZ()) < 1.5f;
            // Within 1.5 units the joystick is centred. Otherwise the hero moves -1 toward an
            // enemy at lower Z, and +1 when the enemy is ahead or when there is no enemy.
            float axis = near ? 0 : e != null && e.GetPositionZ() < p.GetPositionZ() ? -1 : 1;
            NotificationDelegCenter.getInstance().dispatchEvent(Global.JoystickMove, new JoystickEventData { axisZ = axis });
            ((MainRoleSkillInput)p.mSkillInput).SetAttackKeyDownInPC(0, near && attack, Direction.Null);
            // The lambda runs once per frame, and RunUntil checks its done() result against
            // maxFrames.
            return done();
        }, maxFrames);
    }

    static float Width(ProgressWithGradient bar)
    {
        // Bar width is the mask's sizeDelta.x, and the tests expect 100 when the bar is full.
        return bar.mMaskImage.GetComponent<RectTransform>().sizeDelta.x;
    }

    [Fact]
    public void HeadPanelShowsTheHerosHpAndEnergyAndHisDeathTheFailurePanel()
    {
        UIBattle ui = Enter();
        PartnerHeadPanel head = ui.mPartnerHead;
        Partner hero = Hero;
        RoleBattleAttr a = hero.mRoleBattleAttr;
        Assert.True(head.gameObject.activeSelf);
        Assert.Equal(a.HpMax + "/" + a.HpMax, head.mHpText.text);
        Assert.Equal(100, Width(head.mEnergyProgress));

        Assert.True(GameHost.RunUntil(() => hero.fsm.CurrentState is RoleStateStand, 90));
        NotificationDelegCenter.getInstance().dispatchEvent(Global.DoubleClick, new DoubleClickData { axisZ = 1 });
        // The double-click event takes 25 energy: the bar drops from 100 to 75.
        Assert.Equal(75, Width(head.mEnergyProgress));
        TestGame.Frames(31);
        // After 31 frames the bar is expected to have gained exactly one second's worth of
        // GetEnergyPerSecond.
        Assert.Equal(75 + ToolUtility.GetBattleMode().GetEnergyPerSecond(), Width(head.mEnergyProgress));

        Assert.True(Fight(false, 30 * 30, () => a.Hp < a.HpMax));
        Assert.Equal(a.Hp + "/" + a.HpMax, head.mHpText.text);
        // The HP bar matches the HP ratio to one decimal place; 300 of 400 HP gives a width of 75.
        Assert.Equal(100f * a.Hp / a.HpMax, Width(head.mHpProgress), 1);
        Assert.False(ui.mFightFailed.gameObject.activeSelf);

        GameBrain.Instance.ChangeHpInBattle(hero, 1 - a.Hp);
        Assert.True(Fight(false, 30 * 120, () => hero.IsDead));
        Assert.Equal("0/" + a.HpMax, head.mHpText.text);
        Assert.True(ui.mFightFailed.gameObject.activeSelf);
        Click(ui.mFightFailed.mAgainBtn);
        Assert.True(GameHost.RunUntil(() => ToolUtility.GetBattleMode().mState == BattleMode.State.Run && Hero != null, 300));
        // The Again button restarts the battle with a new hero object.
        Assert.NotSame(hero, Hero);
        Leave();
    }

    [Fact]
    public void SkillButtonsShowTheHerosChainsAndCooldownAndComboCountsHisHits()
    {
        UIBattle ui = Enter();
        Partner hero = Hero;
        BattleUISkillBtn[] btns = ui.mSkillPanelRight.GetComponent<BattleUISkill>().mSkillBtns;
        // Five chain buttons are active and the sixth is hidden. The five map to input keys 0 to
        // 4.
        Assert.Equal(new[] { true, true, true, true, true, false }, btns.Select(b => b.gameObject.activeSelf));
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, btns.Take(5).Select(b => b.mSkillChain.mSkillChainInputKey));
        Assert.Equal("skill_10002_1", btns[1].mIcon.sprite.name);
        CanvasGroup combe = ui.mCombe.GetComponent<CanvasGroup>();
        // The combo counter is hidden, with alpha 0, until hits land.
        Assert.Equal(0, combe.alpha);

        Assert.True(Fight(true, 30 * 30, () => Stat.Combe >= 3));
        Assert.Equal(Stat.Combe.ToString(), ui.mCombe.mNum.text);
        Assert.Equal(1, combe.alpha);
        Assert.True(Fight(true, 30 * 60, () => hero.mRoleBattleAttr.Power >= 20));
        // Attacking stops until the combo resets. After 10 more frames the counter shows 0 and is
        // hidden again.
        Assert.True(Fight(false, 30 * 10, () => Stat.Combe == 0));
        TestGame.Frames(10);
        Assert.Equal("0", ui.mCombe.mNum.text);
        Assert.Equal(0, combe.alpha);

        int power = hero.mRoleBattleAttr.Power, dead = ToolUtility.GetBattleScene().CurDeadCount;
        // 挨打硬直时按下的技能放不出来: 像玩家一样再按
        int frame = 0;
        Assert.True(Fight(false, 30 * 3, () =>
        {
            // The button is pressed again every 10 frames while its cooldown fill is 0. This
            // repeats the press when hit stun swallowed an earlier one.
            if (frame++ % 10 == 0 && btns[1].mCdFrame.fillAmount == 0)
            {
                ExecuteEvents.Execute(btns[1].mTouch.gameObject, new PointerEventData(null), ExecuteEvents.pointerDownHandler);
            }
            return btns[1].mCdFrame.fillAmount > 0;
        }));
        // The skill costs 20 power, and each kill in the meantime gives back 10. Starting at 25
        // power with one kill, the expected power is 25 - 20 + 10 = 15.
        Assert.Equal(power - 20 + 10 * (ToolUtility.GetBattleScene().CurDeadCount - dead), hero.mRoleBattleAttr.Power);
        Assert.True(btns[1].mCdNum.gameObject.activeSelf);
        // The cooldown number shows the chain's remaining time with one decimal.
        Assert.Equal(btns[1].mSkillChain.GetChainCDTimeLeft().ToString("0.0"), btns[1].mCdNum.text);
        // Allows up to 9 battle seconds for the cooldown to end; once it does, the number is
        // hidden.
        Assert.True(Fight(false, 30 * 9, () => btns[1].mCdFrame.fillAmount == 0));
        Assert.False(btns[1].mCdNum.gameObject.activeSelf);
        Leave();
    }

    [Fact]
    public void BuffButtonUsesItsPropAndAHeroHeadSwitchesTheHero()
    {
        TestGame.Lobby();
        if (!PlayerSelf.Instance.HasTargetPartner(10001))
        {
            PlayerSelf.Instance.AddPartner(10001);
        }
        // One prop 10007 is added so that the buff button has something to use.
        PlayerSelf.Instance.mBackPack.ItemAddById(10007, 1);
        UIBattle ui = Enter(10001);
        int props = PlayerSelf.Instance.mBackPack.GetTotalNumById(10007);
        Click(ui.mBuffPanel.GetBuffItemObj(10007).GetComponent<BuffItem>().mTouch);
        Assert.Equal(props - 1, PlayerSelf.Instance.mBackPack.GetTotalNumById(10007));

        // Using the buff opens the choosing bar, and clicking head 10001 there switches the
        // controlled hero.
        Assert.True(ui.mChoosenBar.gameObject.activeSelf);
        Click(ui.GetTargetChoseHeadObj(10001));
        Assert.True(GameHost.RunUntil(() => Hero.EId == 10001, 30));
        Leave();
    }

    [Fact]
    public void PauseStopsTheBattleUntilContinueAndItsExitGivesUpToTheLobby()
    {
        UIBattle ui = Enter();
        PauseMenu menu = ui.mPauseMenu;
        Assert.True(ui.mPauseBtn.gameObject.activeSelf);
        Assert.False(menu.gameObject.activeSelf);

        Click(ui.mPauseBtn);
        float time = Stat.BattleTime;
        TestGame.Frames(30);
        Assert.True(menu.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // While paused, the time scale is 0 and battle time does not advance over 30 frames.
        Assert.Equal(time, Stat.BattleTime);

        Click(menu.mContinueBtn);
        TestGame.Frames(30);
        Assert.False(menu.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        // After Continue, 30 frames add one second of battle time, allowing for a precision of 2
        // decimals.
        Assert.Equal(time + 1, Stat.BattleTime, 2);

        Click(ui.mPauseBtn);
        Click(menu.mExitBtn);
        // Exiting from the pause menu restores the time scale to 1 at once, before the lobby is
        // reached.
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameHost.RunUntil(GameHost.InLobby, 60));
    }

    [Fact]
    public void WonBattleShowsItsStarsAndRewardsOnTheVictoryPanels()
    {
        UIBattle ui = Enter();
        UIWinStar win = ui.mVictoryEffect.GetComponent<UIWinStar>();
        UIVictory3Stars dlg = ui.mVictoryDlgNew;

        Assert.True(Fight(true, 30 * 60, () => ToolUtility.GetBattleMode().mState == BattleMode.State.End));
        BattleStatistic stat = Stat;
        Assert.True(GameHost.RunUntil(() => ui.mVictoryEffect.activeSelf, 60));
        // The first Stars stars of the effect are lit with alpha 1, and the rest have alpha 0.
        Assert.Equal(Enumerable.Range(0, 3).Select(i => i < stat.Stars ? 1f : 0f), win.starList.Select(s => s.GetComponent<CanvasGroup>().alpha));
        // The dialog's fields are checked only once the diamond award text is filled, allowing up
        // to 8 seconds.
        Assert.True(GameHost.RunUntil(() => !string.IsNullOrEmpty(dlg.m_AwardDiamondText.text), 30 * 8));
        // Star one is always earned; star two needs a battle time of 90 seconds or less, and star
        // three needs no deaths.
        Assert.Equal(new[] { true, stat.BattleTime <= 90, stat.DeadCount == 0 }, dlg.m_Stars.Select(s => s.activeSelf));
        Assert.Equal("通关时间不超过90秒", dlg.m_StarConditions[1].text);
        Assert.Equal(stat.GetGoldGain().ToString(), dlg.m_AwardGoldText.text);
        Assert.Equal(stat.GetExpGain().ToString(), dlg.m_AwardExpText.text);
        // Only the first hero display is shown, because Enter() brought a single partner.
        Assert.Equal(new[] { true, false, false }, dlg.m_HeroDisplays.Select(h => h.gameObject.activeSelf));
        TestGame.Frames(30);
        // After 30 more frames, the active grids list the gained items in the same order as
        // GetItemsGain.
        Assert.Equal(stat.GetItemsGain().Select(i => i.EditId), dlg.m_Grids.Where(g => g.gameObject.activeSelf).Select(g => g.GetItem().EditId));
        Assert.NotEmpty(stat.GetItemsGain());
        Click(dlg.m_ExitBtn);
        Assert.True(GameHost.RunUntil(GameHost.InLobby, 60));
    }
}
