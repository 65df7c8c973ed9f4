/*
 * Plays the new player's guide the way a user would. Helpers tap objects found by name, wait two
 * frames, and compare the guide window's text with the des of the n-th row of a chain in the guide
 * table, so every step is checked by its text before it is tapped. TakeTheGuide clears the lobby
 * queue and accepts the guide; FirstBattle, NextStage and Win drive battles; Restart shows what
 * the archive keeps. Dispose resets to a new player after each test, so the next one begins
 * outside the guide.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// The new player's guide as a user takes it: from the lobby's guide question through the first
/// won battle, the chains that follow, to single chain 19.
/// </summary>
public class GuideTests : IDisposable
{
    static UIWindowManager WM { get { return UIWindowManager.Instance; } }

    static PlayerSelf P { get { return PlayerSelf.Instance; } }

    // 之后的测试从不在引导中的玩家开始
    public void Dispose()
    {
        // xUnit disposes the class instance after each test, so this runs after every one of them.
        NewPlayer();
    }

    // 引导界面上显示的说明, 没有引导时为 null
    static string Shown()
    {
        // Two frames let the guide window catch up with the last tap before its text is read.
        TestGame.Frames(2);
        UIGuideNew win = (UIGuideNew)WM.GetShownUIWindow(WindowID.WindowID_GuideNew);
        return win == null ? null : win.mDes.text;
    }

    // 引导链 chain 的第 n 步的说明
    static string Des(int chain, int n = 0)
    {
        // Rows are taken in the map's value order, so step n is the n-th row with this uid.
        // ElementAt throws if the chain has fewer rows.
        return DataCache.GetGuideMap().Values.Where(d => d.uid == chain).ElementAt(n).des;
    }

    static void Tap(GameObject go)
    {
        Click(go);
        TestGame.Frames(2);
    }

    static void Tap(Component c)
    {
        Tap(c.gameObject);
    }

    // 显示的是 chain 的第 n 步, 点它指的按钮
    static void Step(int chain, int n, string button)
    {
        Assert.Equal(Des(chain, n), Shown());
        // GameObject.Find only sees active objects, so the named button must be showing.
        Tap(GameObject.Find(button));
    }

    // 显示的是图文步骤, 点引导界面结束它
    static void Image(int chain, int n = 0)
    {
        Assert.Equal(Des(chain, n), Shown());
        // Tapping the guide window itself is what ends a picture step.
        Tap(WM.GetUIWindow(WindowID.WindowID_GuideNew));
    }

    static void Close(WindowID id)
    {
        WM.HideUIWindow(id);
        TestGame.Frames(2);
    }

    // 新玩家: 欢迎提示和公告之后, 对引导的提问答是
    static void TakeTheGuide()
    {
        NewPlayer();
        TestGame.Frames(2);
        // The welcome handle, the notice and the guide question come in this order, each after the
        // previous one closes.
        Tap(((UILobbyDelayHandle)WM.GetUIWindow(WindowID.WindowID_LobbyHandle)).m_CloseBtn);
        Tap(((UINotice)WM.GetUIWindow(WindowID.WindowID_Notice)).m_CloseBtn);
        Tap(((UIGuideSwitch)WM.GetUIWindow(WindowID.WindowID_GuideSwitch)).mYesBtn);
        Assert.Equal(GuideState.Ing, P.m_GuideState);
    }

    // 重启: 退出时存档, 玩家从存档读回
    static void Restart()
    {
        TestGame.Restart();
        TestGame.Frames(2);
        // Only the notice is closed after a restart before the guide is checked.
        Tap(((UINotice)WM.GetUIWindow(WindowID.WindowID_Notice)).m_CloseBtn);
    }

    // 打赢进入的战斗: 剧情点过, 战后礼包关掉, 直到胜利面板出来
    static void Win()
    {
        // On each waited frame, any shown drama is clicked on and the RActivity window is hidden.
        // The waited condition is then passed through unchanged.
        Func<bool, bool> skip = done =>
        {
            UIDrama drama = WM.GetShownUIWindow(WindowID.WindowID_Drama) as UIDrama;
            if (drama != null) Click(drama.m_Click);
            WM.HideUIWindow(WindowID.WindowID_RActivity);
            return done;
        };
        BattleMode mode = ToolUtility.GetBattleMode();
        Assert.True(GameHost.RunUntil(() => skip(mode.mState == BattleMode.State.Run && RoleUtility.GetCurControlPartner() != null), 30 * 30));
        Assert.True(UIBattleTests.Fight(true, 30 * 120, () => mode.mState == BattleMode.State.End));
        Assert.True(GameHost.RunUntil(() => skip(mode.mUIBattle.mVictoryDlgNew.gameObject.activeSelf), 30 * 30));
    }

    static void Exit()
    {
        Tap(GameObject.Find("m_ExitBtn"));
        Assert.True(GameHost.RunUntil(GameHost.InLobby, 300));
    }

    // 引导链 chain 从主城带进下一关, 打赢
    static void NextStage(int chain, int stage)
    {
        Step(chain, 0, "mNormalFb");
        Step(chain, 1, "mFightBtn");
        // m_FightBtn starts the battle from the lineup and is tapped without a guide step check.
        Tap(GameObject.Find("m_FightBtn"));
        Assert.Equal(stage, ToolUtility.GetBattleMode().mSceneId);
        Win();
    }

    // 从引导的第一步打赢第一场战斗: 进关卡, 英雄上阵, 出战, 战斗提示之后主线 2 完成
    static void FirstBattle()
    {
        Step(1, 0, "mNormalFb");
        Step(2, 0, "mFightBtn");
        Assert.Equal(Des(2, 1), Shown());
        // The default hero's lineup entry is tapped for step 1 of chain 2, which Step cannot do by
        // name.
        Tap(HeroSelect.Instance.GetTargetHeroGo(Global.DefPartId));
        Step(2, 2, "m_FightBtn");
        Assert.True(GameHost.RunUntil(() => ToolUtility.GetBattleMode() != null && ToolUtility.GetBattleMode().mState == BattleMode.State.Run, 600));
        // While the battle runs, picture step 3 of chain 2 shows, and the first-fight guide is not
        // yet complete.
        Assert.False(GuideManagerNew.Instance.GetFirstFightGuideComplete());
        Image(2, 3);
        Assert.Equal(2, P.m_GuideStep);
        Win();
        Assert.Equal(Des(3), Shown());
    }

    [Fact]
    public void NewPlayersGuideRunsFromTheFirstWonBattleToItsLastChainAndGivesItsGiftOnce()
    {
        TakeTheGuide();
        FirstBattle();
        // 战斗提示是图文步骤; 之后的按钮步骤点引导界面不结束
        Tap(WM.GetUIWindow(WindowID.WindowID_GuideNew));
        Assert.Equal(Des(3), Shown());
        Exit();
        NextStage(21, 10002);
        Assert.Equal(Des(22), Shown());
        Exit();

        Step(30, 0, "mRoleBtn");
        Assert.Equal(Des(8), Shown());
        Tap(UIRole.Instance.GetTargetHeroTab(Global.JSId));
        Assert.Equal(8, P.m_GuideStep);
        Close(WindowID.WindowID_Role);
        NextStage(21, 10003);
        Exit();
        Step(5, 0, "mRoleBtn");
        Image(6);
        Close(WindowID.WindowID_Role);
        Step(26, 0, "mStrengthBtn");
        Image(27);
        Close(WindowID.WindowID_Role);
        Step(31, 0, "mSkillBtn");
        Image(31, 1);
        Assert.Equal(31, P.m_GuideStep);
        Close(WindowID.WindowID_Role);
        NextStage(21, 10004);
        Assert.Equal(Des(9), Shown());
        Exit();

        // 引导中超值礼包不弹出, 活动副本窗口还在
        Step(10, 0, "m_ActFb");
        Assert.False(WM.CheckUIIsOpen(WindowID.WindowID_ChaoZhiAll));
        Assert.True(UIActFbModeSel.Instance.GetTargetModeItemObj((int)FBType.Exp).activeInHierarchy);
        Assert.Equal(Des(13), Shown());
        Tap(UIActFbModeSel.Instance.GetTargetModeItemObj((int)FBType.Exp));
        Assert.Equal(13, P.m_GuideStep);
        Close(WindowID.WindowID_ActFbSel);
        Step(28, 0, "m7MarkBtn");
        Image(29);
        Close(WindowID.WindowID_7DaysMark);
        Step(24, 0, "mAccomplishmentBtn");
        Assert.Equal(Des(25), Shown());
        UIAccomplishment acc = UIAccomplishment.Instance;
        GameObject get = acc.GetCanGainBtn();
        // The gainable button's grandparent is one of acc.contents. Its index picks the matching
        // toggle, so that tab is opened before the button is tapped.
        Tap(acc.toggles[Array.IndexOf(acc.contents, get.transform.parent.parent.gameObject)]);
        Tap(get);
        // Gaining the reward finishes the main guide, but m_GuideCompleteAll stays false until
        // chain 19.
        Assert.True(P.m_GuideComplete);
        Close(WindowID.WindowID_Accomplishment);

        // 主线走完; 通关 10006 和经验副本后是单独引导 19
        Assert.Null(Shown());
        // With the main guide done, stages are entered directly through GameHost.EnterStage.
        GameHost.EnterStage(10005);
        Win();
        Exit();
        GameHost.EnterStage(10006);
        Win();
        Assert.Equal(Des(16), Shown());
        Exit();
        Step(17, 0, "m_ActFb");
        GameHost.EnterStage(50001);
        Win();
        Assert.Equal(Des(18), Shown());
        Exit();
        // The gift count is read before chain 19 so that the single grant can be counted.
        int gifts = P.mBackPack.GetTotalNumById(10001);
        Step(19, 0, "mRouleeteBtn");
        Assert.False(P.m_GuideCompleteAll);
        Step(19, 1, "BtnBuyOnce");
        // Step 1 of chain 19 completes the whole guide, sets its state to Over and grants one item
        // 10001.
        Assert.True(P.m_GuideCompleteAll);
        Assert.Equal(GuideState.Over, P.m_GuideState);
        Assert.True(P.m_GuideGiftGet);
        Assert.Equal(gifts + 1, P.mBackPack.GetTotalNumById(10001));
        Close(WindowID.WindowID_Roulette);

        // 礼包的提示之后主城再无引导; 重启后也不再给礼包
        Close(WindowID.WindowID_LobbyHandle);
        Assert.Null(Shown());
        // After the restart the flags come back from the archive and the count is still one
        // higher, so no second gift is given.
        Restart();
        Assert.Null(Shown());
        Assert.True(P.m_GuideCompleteAll);
        Assert.Equal(gifts + 1, P.mBackPack.GetTotalNumById(10001));
    }

    [Fact]
    public void GuideProgressIsSavedAndResumedAfterARestart()
    {
        TakeTheGuide();
        FirstBattle();
        Exit();
        Assert.Equal(Des(21), Shown());

        Restart();
        // The archive keeps step 2 and the Ing state, and the lobby shows chain 21 again.
        Assert.Equal(2, P.m_GuideStep);
        Assert.Equal(GuideState.Ing, P.m_GuideState);
        Assert.Equal(Des(21), Shown());
    }

    [Fact]
    public void StepEndsOnlyOnItsOwnTrigger()
    {
        TakeTheGuide();
        Assert.Equal(Des(1), Shown());
        Tap(WM.GetUIWindow(WindowID.WindowID_GuideNew));
        // Triggers meant for other steps, OnUIActive("Victory3Stars") and OnPartnerLoaded, leave
        // chain 1 showing.
        GuideManagerNew.Instance.OnUIActive("Victory3Stars");
        GuideManagerNew.Instance.OnPartnerLoaded(Global.DefPartId);
        Assert.Equal(Des(1), Shown());

        // 不打就关掉关卡窗口: 回到主城, 引导停在这一步, 不往下走
        Step(1, 0, "mNormalFb");
        Assert.Equal(Des(2), Shown());
        Tap(((UIFBSelect)WM.GetUIWindow(WindowID.WindowID_FBSelect)).mCloseBtn);
        Assert.Equal(Des(2), Shown());
        Assert.Equal(0, P.m_GuideStep);
        // The stage entry is reopened with a plain tap, since the shown text is now chain 2's and
        // not chain 1's.
        Tap(GameObject.Find("mNormalFb"));
        Step(2, 0, "mFightBtn");
        Assert.Equal(Des(2, 1), Shown());
        Close(WindowID.WindowID_FBSelect);
    }
}
