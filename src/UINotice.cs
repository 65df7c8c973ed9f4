/*
 * Notice window with six tabs, each showing a fixed text. InitData picks the starting tab; OnShow
 * rebuilds the tabs from the RoleTabItem prefab, selects that tab and shows its text. The confirm
 * button appears once the guide is over, except on tab 4, and opens a different window for each
 * tab.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UINotice : UIWindow {

    /// <summary>
    /// Titles and Contexts need at least this many entries, since tabs and texts share the same
    /// index.
    /// </summary>
    private const int NoticeCount = 6;
    public RectTransform m_TabRoot;

    public float mTopSpace;     // 距离上方距离
    public float mLineSpace;    // 之间间距


    public Button m_CloseBtn;

    public Button m_ConfirmBtn;

    public Text m_Content;

    public TextAsset m_ContentAsset;

    private int m_CurIndex = 0;

    private readonly string[] Titles = new[] {"流星", "夺命枪", "钻石夺宝", "首周签到", "官方活动", "礼包码" };
    private string[] Contexts = new string[]
    {
"新增英雄——流星\n一人一鞭行走于江湖的女侠客！\n神出鬼没的鞭影快如流星！\n现在，有着【女王】气质的流星\n将有机会加入您的麾下！",
"新增英雄——夺命枪\n夺命三兄弟之首，为人最重义气！\n豪爽的性格，高强的武艺！\n来到异世的他，等待着你的召唤！",
"新增【钻石夺宝】功能\n花费60钻兑换300金币的同时\n可以额外获得一次夺宝机会！\n每一次的奖励，都让你欲罢不能！",
"首周连续7天登录，可以获得审判者全套紫装\n更有诸多道具金币等你来拿！\n与众多英雄们，一起战斗吧！",
"关注【捕快】官方微信号：examplegame\n回复\"捕快礼包码\"\n更有\"美女玩家特区\"等各类周边活动\n还在等什么？赶快来参与吧",
"礼包码的使用方式介绍：\n在游戏中，点击：\n【设置】→【兑换码】→【正确输入礼包码】\n礼包码获取方式：\n关注【捕快】官方微信号：examplegame\n回复\"捕快礼包码\""
    };
    

    List<TabItem> tabs = new List<TabItem>();

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_Notice;
        windowType = WindowType.Normal;
        EventTriggerListener.Get(m_CloseBtn.gameObject).onClick = CloseClick;
        EventTriggerListener.Get(m_ConfirmBtn.gameObject).onClick = OnConfirmClick;
    }
    /// <summary>
    /// Call this before showing. An index outside 0 to 5 makes ShowContent index past the end of
    /// Contexts.
    /// </summary>
    public void InitData(int showIndex)
    {
        m_CurIndex = showIndex;
    }

    public override void OnShow()
    {
        AddTabs();
        // OnTabClick already shows the content when the index matches a tab; this call also covers
        // the case where no tabs were built.
        OnTabClick(m_CurIndex);
        ShowContent(m_CurIndex);
        
    }

    private void ShowContent(int tabIndex)
    {
        m_Content.text = Contexts[tabIndex];
        Debug.Log("Cur state = " + PlayerSelf.Instance.m_GuideState);
        // The button's visibility depends on m_CurIndex, not tabIndex, so callers set m_CurIndex
        // first.
        m_ConfirmBtn.gameObject.SetActive((PlayerSelf.Instance.m_GuideState == GuideState.Over) && (m_CurIndex != 4));
    }

    void AddTabs()
    {
        foreach (var item in tabs)
        {
            // Tabs from an earlier show are destroyed immediately, before six new ones are
            // created.
            DestroyImmediate(item.gameObject);
        }
        tabs.Clear();
        var asset = Resources.Load(Global.UIPrefabPath + "RoleTabItem") as GameObject;
        // If the prefab fails to load, no tabs exist and OnTabClick selects nothing.
        if (asset == null) return;
        for (int i = 0; i < NoticeCount; ++i)
        {
            var go = Instantiate(asset);
            var trans = go.GetComponent<RectTransform>();

            trans.SetParent(m_TabRoot);
            trans.localScale = Vector3.one;
            // Tab i sits below the top by mTopSpace plus i rows of height and spacing. For
            // example, top 10, spacing 5 and height 40 place tab 2 at y = -10 - 2 * 45 = -100.
            trans.anchoredPosition3D = new Vector3(0, -mTopSpace - i * (mLineSpace + trans.rect.height), 0);
            trans.localEulerAngles = Vector3.zero;
            trans.SetAsLastSibling();

            var item = go.GetComponent<TabItem>();
            item.Init(Titles[i], i, gameObject,true);
            item.SetFlag(false);
            tabs.Add(item);
        }


    }

    public void OnTabClick(int index)
    {
        for (int i = 0; i < tabs.Count; ++i)
        {
            tabs[i].SetSelectedState(i == index);
            if (i == index)
            {
                m_CurIndex = i;
                ShowContent(m_CurIndex);
            }
        }
    }

    private void CloseClick(GameObject go)
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }

    private void OnConfirmClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("click", 1f);
        switch (m_CurIndex)
        {
            // Tab 4 does nothing here, and ShowContent hides the button on that tab anyway.
            case 4:
                break;
            case 5:
                FunctionUtility.OpenUISetting();
                break;
            case 0:
                // The hero offer opens unless both purchase flags are set; in that case a
                // two-second tip shows instead.
                if (!PlayerSelf.Instance.mNewActivityBNvBuy2 || !PlayerSelf.Instance.mNewActivityBNvBuy3)
                    FunctionUtility.OpenUIBianNv2();
                else
                {
                    SystemTip.Instance.Display("您已拥有英雄【猎魔女王】", 2f, 0f);
                }
                break;
            case 1:
                if (!PlayerSelf.Instance.mNewActivityZhaoXBuy2 || !PlayerSelf.Instance.mNewActivityZhaoXBuy3)
                    FunctionUtility.OpenUIZhaoXin2();
                else
                {
                    SystemTip.Instance.Display("您已拥有英雄【杀戮枪神】", 2f, 0f);
                }
                break;
            case 2:
                FunctionUtility.OpenUIRouleete();
                break;
            case 3:
                FunctionUtility.OpenUI7DayMark();
                break;
        }
    }
}
