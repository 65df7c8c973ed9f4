using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class GuideTests
{
    static UIWindowManager WM { get { return UIWindowManager.Instance; } }

    static void Click(GameObject go)
    {
        TestGame.Click(go);
        TestGame.Frames(2);
    }

    // 引导界面上显示的说明, 没有引导时为 null
    static string Shown()
    {
        TestGame.Frames(1);
        UIGuideNew win = (UIGuideNew)WM.GetShownUIWindow(WindowID.WindowID_GuideNew);
        return win == null ? null : win.mDes.text;
    }

    static string Des(int gid)
    {
        return DataCache.GetGuideMap()[gid].des;
    }

    // 新玩家选择进行引导; 引导从存档进度 step 重新开始, 如 PlayerSelf.Init 所做
    static void FreshGuide(int step = 0)
    {
        TestGame.Lobby();
        WindowTests.WirePrefabs();
        FunctionUtility.OpenGuideSwitch();
        Click(((UIGuideSwitch)WM.GetUIWindow(WindowID.WindowID_GuideSwitch)).mYesBtn.gameObject);
        Assert.Equal(GuideState.Ing, PlayerSelf.Instance.m_GuideState);
        WM.HideUIWindow(WindowID.WindowID_GuideNew);
        GuideManagerNew.Instance.Init(false, step);
    }

    [Fact]
    public void NewPlayersGuideRunsThroughItsChainsOnTheirTriggersAndSavesProgress()
    {
        FreshGuide();
        PlayerSelf p = PlayerSelf.Instance;
        GuideManagerNew.Instance.OnUIActive("UILobby");
        Assert.Equal(Des(1), Shown());

        Click(GameObject.Find("mNormalFb"));
        Assert.True(WM.CheckUIIsOpen(WindowID.WindowID_FBSelect));
        Assert.Equal(Des(2), Shown());
        Assert.False(GuideManagerNew.Instance.GetFirstFightGuideComplete());
        Click(GameObject.Find("mFightBtn"));
        Assert.Null(Shown());
        Assert.Equal(2, p.m_GuideStep);
        Assert.Contains("\"m_GuideStep\": 2", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerSelf.json")));

        int[] next = { 8, 6, 27, 31, 13, 29, 25 };
        for (int i = 0; i < next.Length; i++)
        {
            GuideManagerNew.Instance.OnUIActive("UILobby");
            Assert.Equal(Des(3 + i), Shown());
            Click(WM.GetUIWindow(WindowID.WindowID_GuideNew).gameObject);
            Assert.Equal(next[i], p.m_GuideStep);
        }
        Assert.True(p.m_GuideComplete && GuideManagerNew.Instance.GuideComplete);
        GuideManagerNew.Instance.OnUIActive("UILobby");
        Assert.Null(Shown());
        WM.HideUIWindow(WindowID.WindowID_FBSelect);
    }

    [Fact]
    public void GuideResumesFromTheArchiveAfterAReload()
    {
        FreshGuide(2);
        GuideManagerNew.Instance.OnUIActive("UILobby");
        Click(WM.GetUIWindow(WindowID.WindowID_GuideNew).gameObject);
        Assert.Equal(8, PlayerSelf.Instance.m_GuideStep);

        PlayerSelf.Instance.Exit();
        foreach (System.Type t in new[] { typeof(PlayerSelf), typeof(LocalData) })
        {
            t.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        LocalData.getInstance();
        PlayerSelf.Instance.Init();

        Assert.Equal(8, PlayerSelf.Instance.m_GuideStep);
        Assert.False(PlayerSelf.Instance.m_GuideComplete);
        GuideManagerNew.Instance.OnUIActive("UILobby");
        Assert.Equal(Des(4), Shown());
        Click(WM.GetUIWindow(WindowID.WindowID_GuideNew).gameObject);
        Assert.Equal(6, PlayerSelf.Instance.m_GuideStep);
    }

    [Fact]
    public void TriggerThatIsNotTheCurrentStepsDoesNothing()
    {
        FreshGuide();
        GuideManagerNew.Instance.OnUIActive("UIFBSelect");
        GuideManagerNew.Instance.OnEndTrigger();
        Assert.Null(Shown());

        GuideManagerNew.Instance.OnUIActive("UILobby");
        GuideManagerNew.Instance.OnUIActive("UIBag");
        GuideManagerNew.Instance.OnPartnerLoaded(10001);
        Assert.Equal(Des(1), Shown());
        Assert.False(GuideManagerNew.Instance.GetFirstFightGuideComplete());
        WM.HideUIWindow(WindowID.WindowID_GuideNew);
    }
}
