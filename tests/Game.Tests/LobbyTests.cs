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
}
