/*
 * Checks the lobby's own flow: a new player's pop-ups arrive one at a time, each after the last is
 * closed. The value gift offer pops at most once. Leaving a tavern trial or a lost battle brings
 * back the tavern or the equipment offer without a new login. Shown waits two frames before asking
 * whether a window is open.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class LobbyTests
{
    static UIWindowManager WM { get { return UIWindowManager.Instance; } }

    static bool Shown(WindowID id)
    {
        TestGame.Frames(2);
        return WM.CheckUIIsOpen(id);
    }

    [Fact]
    public void NewPlayersLobbyStartsUpAndPopsItsQueueOneAfterAnother()
    {
        NewPlayer();
        PlayerSelf p = PlayerSelf.Instance;
        ResShow res = UILobby.Instance.mResShow;
        Assert.Equal(p.Gold.ToString(), res.mGoldValue.text);
        Assert.Equal(p.Diamond.ToString(), res.mJewelValue.text);

        // 新玩家的欢迎提示 (延后的大厅事件) 先于公告
        Assert.True(Shown(WindowID.WindowID_LobbyHandle));
        Assert.False(WM.CheckUIIsOpen(WindowID.WindowID_Notice));
        Click(((UILobbyDelayHandle)WM.GetUIWindow(WindowID.WindowID_LobbyHandle)).m_CloseBtn);
        Assert.True(Shown(WindowID.WindowID_Notice));
        Assert.False(WM.CheckUIIsOpen(WindowID.WindowID_GuideSwitch));
        Click(((UINotice)WM.GetUIWindow(WindowID.WindowID_Notice)).m_CloseBtn);
        Assert.True(Shown(WindowID.WindowID_GuideSwitch));
        Click(((UIGuideSwitch)WM.GetUIWindow(WindowID.WindowID_GuideSwitch)).mNoBtn);
        // Answering no ends the guide at once, and the queue moves on to the 7DaysMark and VIP
        // windows.
        Assert.Equal(GuideState.Over, p.m_GuideState);

        Assert.True(Shown(WindowID.WindowID_7DaysMark));
        Assert.False(WM.CheckUIIsOpen(WindowID.WindowID_Vip));
        Click(((UI7DaysMark)WM.GetUIWindow(WindowID.WindowID_7DaysMark)).mClose);
        Assert.True(Shown(WindowID.WindowID_Vip));
        Click(((UIVip)WM.GetUIWindow(WindowID.WindowID_Vip)).m_CloseBtn);
        Assert.False(Shown(WindowID.WindowID_Vip));
        Assert.True(WM.CheckNoUIIsOpen());
    }

    [Fact]
    public void ValueGiftOfferPopsAtMostOnceSoTheAskedWindowIsReached()
    {
        TestGame.Lobby();
        Button entry = UILobby.Instance.mFunctionBottom.mAccomplishmentBtn;
        int offers = 0;
        // On a click the offer may cover the asked window; in that case both are hidden and the
        // next round clicks again. For example: the offer shows, both are hidden, the second click
        // opens only Accomplishment. Two offers, or no Accomplishment at the end, fail.
        for (int i = 0; i < 2; i++)
        {
            Click(entry);
            TestGame.Frames(1);
            if (WM.CheckUIIsOpen(WindowID.WindowID_ChaoZhiAll))
            {
                offers++;
                WM.HideUIWindow(WindowID.WindowID_ChaoZhiAll);
                WM.HideUIWindow(WindowID.WindowID_Accomplishment);
            }
        }
        Assert.True(offers <= 1);
        Assert.True(WM.CheckUIIsOpen(WindowID.WindowID_Accomplishment));
        WM.HideUIWindow(WindowID.WindowID_Accomplishment);
    }

    // 一场战斗进入并跑到英雄能操作, 再 leave 回主城 (不重新登录)
    static void Battle(System.Action play)
    {
        // play runs only after the battle is in Run with a hero to control.
        Assert.True(GameHost.RunUntil(() => ToolUtility.GetBattleMode() != null && ToolUtility.GetBattleMode().mState == BattleMode.State.Run && RoleUtility.GetCurControlPartner() != null, 300));
        play();
        TestGame.Leave();
    }

    [Fact]
    public void ReturningFromATrialOrALostBattleReopensItsScreenWithoutALogin()
    {
        NewPlayer();
        TestGame.Lobby();
        // 酒馆里试玩, 回到主城重开酒馆
        Click(UILobby.Instance.mFunctionBottom.mJiuGuanBtn);
        UIJiuGuan tavern = UIJiuGuan.Instance;
        // The trial runs on the first tile whose hero is not yet owned.
        Click(tavern.mGridRoot.GetComponentsInChildren<JiuGuanItem>().First(i => !i.GetHas()).mTouch);
        Click(tavern.mShiWanBtn);
        Battle(() => { });
        Assert.True(Shown(WindowID.WindowID_JiuGuan));
        WM.HideUIWindow(WindowID.WindowID_JiuGuan);

        // 剑圣出战阵亡, 回到主城弹剑圣装备礼包
        PlayerSelf.Instance.AddPartner(Global.JSId);
        PlayerSelf.Instance.SetPartnersForFight(new[] { Global.JSId, 0, 0 });
        GameHost.EnterStage(10001);
        Battle(() =>
        {
            Partner hero = RoleUtility.GetCurControlPartner();
            // Adding 1 - Hp leaves the hero at 1 HP, so the fight ends in a loss.
            GameBrain.Instance.ChangeHpInBattle(hero, 1 - hero.mRoleBattleAttr.Hp);
            Assert.True(UIBattleTests.Fight(false, 30 * 120, () => ToolUtility.GetBattleMode().mUIBattle.mFightFailed.gameObject.activeSelf));
        });
        // After the lost battle with hero Global.JSId, the lobby opens the JSEquip offer.
        Assert.True(Shown(WindowID.WindowID_JSEquip));
        WM.HideUIWindow(WindowID.WindowID_JSEquip);
    }
}
