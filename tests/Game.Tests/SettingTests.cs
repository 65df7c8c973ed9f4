/*
 * Tests the settings window opened from the lobby. Gift codes give their reward only for an exact
 * table code, and the notice's gift code page reopens the same window. The music switch controls
 * background music, and the About entry follows Global.isShowAbout each time the window opens.
 */
using UnityEngine;
using Xunit;
using static TestGame;

public class SettingTests
{
    static UISetting OpenFromLobby()
    {
        Lobby();
        Click(UILobby.Instance.mSetting);
        UISetting setting = UIWindowManager.Instance.GetUIWindow(WindowID.WindowID_Setting) as UISetting;
        Assert.True(setting.isShown);
        return setting;
    }

    static string LastTip()
    {
        Transform tips = SystemTip.Instance.transform;
        // The newest tip is the last child of SystemTip's transform. At least one tip must exist,
        // because GetChild(-1) throws.
        return tips.GetChild(tips.childCount - 1).GetComponent<SystemTipItem>().mText.text;
    }

    [Fact]
    public void GiftCodeGrantsItsRewardOnlyForAShippedCode()
    {
        UISetting setting = OpenFromLobby();
        DataGiftCode row = DataCache.GetECodeDataById(1);
        BackPack bag = PlayerSelf.Instance.mBackPack;
        // Records the current count of the reward item, so each check can measure the change.
        int count = bag.GetTotalNumById(row.editId);

        setting.m_CodeInput.text = "";
        Click(setting.m_ExchangeBtn);
        // An empty code only shows a prompt tip.
        Assert.Equal("请输入兑换码", LastTip());
        setting.m_CodeInput.text = row.code + "X";
        Click(setting.m_ExchangeBtn);
        // A code with an extra character matches no table row, so the item count stays the same.
        Assert.Equal(count, bag.GetTotalNumById(row.editId));
        setting.m_CodeInput.text = row.code;
        Click(setting.m_ExchangeBtn);
        Assert.Equal(count + 1, bag.GetTotalNumById(row.editId));
        // The exact code adds one item and records the row id in the user's redeemed list.
        Assert.Contains(row.id, PlayerSelf.Instance.userECode.mCodeIds);

        Click(setting.m_CloseBtn);
        Assert.False(setting.isShown);
        // 公告的礼包码页: 引导结束后确认打开同一个设置界面
        FunctionUtility.OpenGuideSwitch();
        // The guide question is answered no first, so the notice's confirm button opens the same
        // settings instance that was closed above.
        Click(((UIGuideSwitch)UIWindowManager.Instance.GetUIWindow(WindowID.WindowID_GuideSwitch)).mNoBtn);
        FunctionUtility.OpenNotice(5);
        Click(((UINotice)UIWindowManager.Instance.GetUIWindow(WindowID.WindowID_Notice)).m_ConfirmBtn);
        Assert.True(setting.isShown);
        Click(setting.m_CloseBtn);
        // The notice is hidden so that the next test does not find a window left open.
        UIWindowManager.Instance.HideUIWindow(WindowID.WindowID_Notice);
    }

    [Fact]
    public void MusicSwitchStopsTheBackgroundMusicAndAboutFollowsTheOperator()
    {
        Lobby();
        // The flag is set before the window opens, because the About entry is checked against it
        // when the window is shown.
        Global.isShowAbout = true;
        UISetting setting = OpenFromLobby();
        Assert.True(setting.m_About.activeSelf);
        // The first AudioSource on AudioManager is treated as the background music source.
        AudioSource bgm = AudioManager.Instance.gameObject.GetComponents<AudioSource>()[0];

        Click(setting.m_MusicBtn);
        Assert.False(Global.BGMSwitch);
        Assert.False(setting.m_MusicOn.activeSelf);
        AudioManager.Instance.PlayBgMusic("bgm");
        // With the switch off, a request to play background music leaves the source silent;
        // switching it back on starts playback.
        Assert.False(bgm.isPlaying);
        Click(setting.m_MusicBtn);
        Assert.True(Global.BGMSwitch);
        Assert.True(bgm.isPlaying);

        Click(setting.m_CloseBtn);
        Global.isShowAbout = false;
        Click(UILobby.Instance.mSetting);
        // Reopening after the flag is cleared hides About, so the flag is read again on every
        // open.
        Assert.False(setting.m_About.activeSelf);
        Click(setting.m_CloseBtn);
    }
}
