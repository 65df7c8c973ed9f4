/*
 * Keeps one lazily created manager that loads window prefabs from Resources by id, parents each
 * one under a root object chosen by its window type, and tracks which windows exist and which are
 * shown. InvokeUIWindow finds or instantiates a window and passes it to ShowUI. ShowUI hides a
 * shown Normal window, records the new one as shown, calls DoShowUI, and then either plays a start
 * animation from DataCache data or completes at once. HideUIWindow does the same with an end
 * animation, and UIAnimationComplete with false hides the window, removes it from the shown set
 * and raises OnWindowClose. The three roots are looked up only when OnLevelWasLoaded runs.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
///  界面管理器单例
/// </summary>
public class UIWindowManager {
    /// <summary>
    /// Created on the first read of Instance; the constructor does no setup.
    /// </summary>
    static UIWindowManager instance = null;
    /// <summary>
    /// These three are set only by InitWindowManager, which is reached only through
    /// OnLevelWasLoaded.
    /// </summary>
    GameObject FixedUIWindowRoot; //固定界面节点
    GameObject NormalUIWindowRoot; //普通界面节点
    GameObject PopupUIWindowRoot; //弹出界面节点

    /// <summary>
    /// 已创建窗口
    /// </summary>
    private Dictionary<WindowID, UIWindow> allWindows = new Dictionary<WindowID, UIWindow>();
    /// <summary>
    /// Holds the windows passed to ShowUI and not yet hidden. ShowUI adds every shown window to
    /// allWindows too, and the two maps are cleared together, so every entry here is also in
    /// allWindows.
    /// </summary>
    private Dictionary<WindowID, UIWindow> shownWindows = new Dictionary<WindowID, UIWindow>();
    /// <summary>
    /// Values are appended to Global.UIPrefabPath to form the Resources path. InvokeUIWindow
    /// returns null for an id that is missing here and not already created.
    /// </summary>
    public static Dictionary<WindowID, string> windowPrefabName = new Dictionary<WindowID, string> {
        { WindowID.WindowID_Bag, "UIBag" },
        { WindowID.WindowID_Role, "UIRole" },
        { WindowID.WindowID_ChouJiang, "UIChouJiang" },
        { WindowID.WindowID_JiuGuan, "UIJiuGuan" },
        { WindowID.WindowID_Recharge, "UIRecharge" },
        { WindowID.WindowID_FBSelect, "UIFBSelect" },
        { WindowID.WindowID_MessageBox, "UIMessageBox" },
        { WindowID.WindowID_Detail, "UIDetailDialog" },
        { WindowID.WindowID_Mall, "UIMall" },
        { WindowID.WindowID_BuyDlg, "UIBuyDlg" },
        { WindowID.WindowID_Guide, "UIGuide" },
        { WindowID.WindowID_7DaysMark, "UI7DaysMark" },
        { WindowID.WindowID_GainPop, "UIGainPopDlg"},
        { WindowID.WindowID_RActivity, "UIRechargeActivity"},
        { WindowID.WindowID_GainFly, "UIGainFly"},
        { WindowID.WindowID_ShiWanBox, "UIShiWanBox"},
        { WindowID.WindowID_Xianshi, "UIXianshiActivity"},
        { WindowID.WindowID_Setting, "UISetting"},
        { WindowID.WindowID_KeFu, "UIKeFu"},
        { WindowID.WindowID_Drama, "UIDrama"},
        { WindowID.WindowID_Accomplishment, "UIAccomplishment"},
        { WindowID.WindowID_ActFbModeSel, "UIActFbModeSel"},
        { WindowID.WindowID_ActFbSel, "UIActFbSel"},
        { WindowID.WindowID_Roulette, "UILottery"},
        { WindowID.WindowID_Vip, "UIVip"},
        { WindowID.WindowID_JSEquip, "UINewActJS"},
        { WindowID.WindowID_Buff, "UINewActBuff"},
        { WindowID.WindowID_BianNv1, "UINewActBN1"},
        { WindowID.WindowID_BianNv2, "UINewActBN2"},
        { WindowID.WindowID_OneYuan, "UINewActOneYuan"},
        { WindowID.WindowID_ZhaoXin1, "UINewActZhaoXin1"},
        { WindowID.WindowID_ZhaoXin2, "UINewActZhaoXin2"},
        { WindowID.WindowID_ChaoZhiAll, "UINewActChaoZAll"},
        { WindowID.WindowID_ChaoZhi1, "UINewActChaoZhiStone"},
        { WindowID.WindowID_ChaoZhi2, "UINewActChaoZhiTuzhi"},
        { WindowID.WindowID_ChaoZhi3, "UINewActChaoZhiUp"},
		{ WindowID.WindowID_XianshiNew, "UINewActXianShi"},
		{ WindowID.WindowID_GuideNew, "UIGuideNew"},
		{ WindowID.WindowID_LobbyHandle, "UILobbyDelayHandle"},
        { WindowID.WindowID_MarkGain, "UIMarkPop"},
        { WindowID.WindowID_TimeGiftDetail, "UITimeGiftDetail"},
        { WindowID.WindowID_GuideSwitch, "UIGuideSwitch"},
        { WindowID.WindowID_Notice, "UINotice"},
        { WindowID.WindowID_HeroDisplay, "UIHeroDisplay"},
        { WindowID.WindowID_FirstRecharge, "UIFirstRecharge"},
        { WindowID.WindowID_SecondRecharge, "UISecondRecharge" },
    };

    /// <summary>
    /// ShowUI hands the callback on to DoShowUI unchanged.
    /// </summary>
    public delegate void Callback(CallbackData data);

    /// <summary>
    ///  委托回调数据类
    /// </summary>
    public class CallbackData {
        public object mData;
        public WindowID mWinId;
        public string mDiyStr;
    }

    // 界面关闭事件
    public event System.Action<WindowType, WindowID> OnWindowClose;

    /// <summary>
    /// Stays null until InitWindowManager runs, or when no object named Global.UIRoot is found.
    /// </summary>
    public GameObject UIRoot {
        get; private set;
    }

    public UIWindowManager() {
    }

    /// <summary>
    /// Any type not matched below falls back to the Normal root.
    /// </summary>
    private GameObject GetUIWindowRoot(UIWindow win) {
        WindowType wt = win.WinType;
        GameObject objParent = NormalUIWindowRoot;
        switch (wt) {
            case WindowType.Fixed:
                objParent = FixedUIWindowRoot;
                break;
            case WindowType.Normal:
                objParent = NormalUIWindowRoot;
                break;
            case WindowType.Popup:
                objParent = PopupUIWindowRoot;
                break;
            default:
                break;
        }
        return objParent;
    }

    /// <summary>
    /// 触发窗口
    /// </summary>
    /// <param name="id">窗口ID</param>
    /// <param name="show">显示 or 隐藏</param>
    /// <param name="callback">回调</param>
    /// <returns></returns>
    public UIWindow InvokeUIWindow(WindowID id, bool show = true, Callback callback = null, object data = null) {

        // 窗口预设名，显示并初始化窗口管理
        UIWindow win = GetUIWindow(id);

        // Loads only when this id is not in allWindows; a loaded window is added to allWindows even
        // when it is not shown, so the next call reuses it. An id missing from windowPrefabName
        // returns null.
        if (win == null && windowPrefabName.ContainsKey(id)) {
            string prefabName = windowPrefabName[id]; //获取资源名
            // Resources.Load returns null when nothing exists at the path, and the window is then
            // not created.
            GameObject prefab = Resources.Load(Global.UIPrefabPath + prefabName) as GameObject; //加载预设

            if (prefab != null) {
                // 预设实例化
                GameObject windowObject = Object.Instantiate(prefab);
                if (windowObject != null) {
                    //设置实例化对象名
                    windowObject.name = prefabName;

                    //获取实例化窗口
                    win = windowObject.GetComponent<UIWindow>();
                    // The prefab root must carry a UIWindow component. Otherwise nothing is
                    // recorded and null is returned.
                    if (win == null) {
                        return null;
                    }
                    // The window is added before it is parented, so it is tracked even when show
                    // is false.
                    allWindows.Add(id, win);
                    GameObject objParent = GetUIWindowRoot(win);

                    // The window is stretched to the parent's size. For example, a parent rect of
                    // 1920x1080 gives the window 1920 wide and 1080 high at its current anchors.
                    // SetAsLastSibling puts it after its siblings, so it draws on top of them.
                    Rect rect = objParent.GetComponent<RectTransform>().rect;

                    RectTransform rt = windowObject.GetComponent<RectTransform>();
                    rt.SetParent(objParent.GetComponent<RectTransform>());
                    rt.anchoredPosition3D = Vector3.zero;
                    rt.localScale = Vector3.one;
                    rt.localEulerAngles = Vector3.zero;
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rect.width);
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rect.height);
                    rt.SetAsLastSibling();
                }
            }
        }

        // With show false the window is returned as created and is not added to shownWindows.
        if (win != null && show) {
            ShowUI(win, callback, data);
        }

        return win;
    }

    /// <summary>
    /// 显示窗口
    /// </summary>
    /// <param name="window">窗口实例</param>
    /// <param name="callback">回调函数</param>
    /// <param name="data">回调数据</param>
    public void ShowUI(UIWindow window, Callback callback = null, object data = null) {
        //普通的窗口显示之前隐藏所以普通窗口
        if (window.WinType == WindowType.Normal) {
            // Only the first shown Normal window found is hidden, and this can be the same window
            // being shown again. The break is needed because HideUIWindowImmediately removes the
            // entry from shownWindows, and continuing the foreach over a changed dictionary would
            // throw. The hide plays no end animation and raises no OnWindowClose.
            foreach (var item in shownWindows) {
                if (item.Value.WinType == window.WinType) {
                    HideUIWindowImmediately(item.Value.WinId);
                    break;
                }
            }
        }

        // These two windows are moved to the front on every show. Other windows are moved to the
        // front only when they are created.
        if (window.WinId == WindowID.WindowID_MessageBox || window.WinId == WindowID.WindowID_GuideNew) {
            RectTransform rectTransform = window.transform as RectTransform;
            if (rectTransform != null) {
                rectTransform.SetAsLastSibling();
            }
        }

        // Removing before adding lets a window be shown again without Add throwing on a duplicate
        // key.
        if (allWindows.ContainsKey(window.WinId)) {
            allWindows.Remove(window.WinId);
        }

        if (shownWindows.ContainsKey(window.WinId)) {
            shownWindows.Remove(window.WinId);
        }

        allWindows.Add(window.WinId, window);
        shownWindows.Add(window.WinId, window);

        // DoShowUI runs before the start animation begins.
        window.DoShowUI(callback, data);

        bool isPlaySartAni = false;

        //动画
        DataUi dataUi = DataCache.GetUiDataById((int)window.WinId);
        if (dataUi != null) {
            Animator animator = window.GetComponent<Animator>();

            if (animator && !string.IsNullOrEmpty(dataUi.startAni)) {
                UiAnimationSM ui = animator.GetBehaviour<UiAnimationSM>();
                ui.OnUiAnimationComplete = window.OnAnimationComplete;
                ui.PlayAnimation(dataUi.startAni, true);
                isPlaySartAni = true;
            }
        }

        // Without a start animation, completion is reported at once with true, which
        // UIAnimationComplete ignores.
        if (!isPlaySartAni) {
            window.OnAnimationComplete(true);
        }

        //音效
        AudioManager.Instance.PlayEffectAudio("menu");
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void HideUIWindowImmediately(WindowID id) {
        // Does nothing when the id is not shown. Unlike HideUIWindow, it skips the end animation
        // and raises no OnWindowClose.
        UIWindow win = GetShownUIWindow(id);
        if (win != null) {

            //音效
            AudioManager.Instance.PlayEffectAudio(null);

            win.DoHideUI();
            shownWindows.Remove(win.WinId);
        }
    }

    /// <summary>
    /// This method never removes the window from shownWindows itself. That happens only in
    /// UIAnimationComplete with false, so CheckUIIsOpen still returns true until then.
    /// </summary>
    public void HideUIWindow(WindowID id) {
        UIWindow win = GetShownUIWindow(id);
        if (win != null) {
            //音效
            AudioManager.Instance.PlayEffectAudio(null);
            bool isPlaySartAni = false;
            //动画
            DataUi dataUi = DataCache.GetUiDataById((int)id);
            if (dataUi != null) {
                Animator animator = win.GetComponent<Animator>();

                // Same conditions as the start animation, but it reads endAni and passes false to
                // PlayAnimation.
                if (animator && !string.IsNullOrEmpty(dataUi.endAni)) {
                    UiAnimationSM ui = animator.GetBehaviour<UiAnimationSM>();
                    ui.OnUiAnimationComplete = win.OnAnimationComplete;
                    ui.PlayAnimation(dataUi.endAni, false);
                    isPlaySartAni = true;
                }
            }

            // Without an end animation, completion with false is reported at once.
            if (!isPlaySartAni) {
                win.OnAnimationComplete(false);
            }
        }
    }

    /// <summary>
    /// 窗口启动 与 关闭 动画
    /// </summary>
    public void UIAnimationComplete(UIWindow win, bool isStartAnis) {
        // Start completions (true) need no work here. Only the end of a hide changes state.
        if (!isStartAnis) {
            win.DoHideUI();
            shownWindows.Remove(win.WinId);

            // 界面关闭事件
            if (OnWindowClose != null) {
                // Raised after the window is removed, so handlers already see it as closed.
                OnWindowClose(win.WinType, win.WinId);
            }
        }
    }

    /// <summary>
    /// 获取某个窗口
    /// </summary>
    /// <param name="id">窗口id</param>
    /// <returns>窗口</returns>
    public UIWindow GetUIWindow(WindowID id) {
        if (allWindows.ContainsKey(id)) {
            return allWindows[id];
        }
        return null;
    }

    /// <summary>
    /// 获取一个已经打开的ui窗口
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public UIWindow GetShownUIWindow(WindowID id) {
        // Returns null for ids that were created but are not shown now.
        if (shownWindows.ContainsKey(id)) {
            return shownWindows[id];
        }
        return null;
    }

    /// <summary>
    /// 判断窗口是否是打开状态
    /// </summary>
    /// <param name="id">窗口id</param>
    /// <returns>时候状态</returns>
    public bool CheckUIIsOpen(WindowID id) {
        if (shownWindows.ContainsKey(id)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否还有ui打开
    /// </summary>
    /// <returns></returns>
    public bool CheckNoUIIsOpen() {
        // True only when shownWindows is empty, whatever allWindows holds.
        return shownWindows.Count > 0 ? false : true;
    }

    /// <summary>
    /// UIWindowManager is not a MonoBehaviour, so Unity never calls this itself; a caller must.
    /// Clearing both maps makes later lookups miss, so the next InvokeUIWindow loads a new
    /// instance.
    /// </summary>
    public void OnLevelWasLoaded(int level) {
        allWindows.Clear();
        shownWindows.Clear();
        InitWindowManager();
    }

    /// <summary>
    /// 获得UIRoot
    /// </summary>
    private void InitWindowManager() {
        // If the UI root is not found, the three child roots keep whatever values they had before.
        UIRoot = GameObject.Find(Global.UIRoot);

        if (UIRoot == null) {
            return;
        }

        FixedUIWindowRoot = GameObject.Find(Global.UIFixedRoot);
        NormalUIWindowRoot = GameObject.Find(Global.UINormalRoot);
        PopupUIWindowRoot = GameObject.Find(Global.UIPopupRoot);
    }

    /// <summary>
    /// 获得UI实例
    /// </summary>
    /// <returns>get instance</returns>
    public static UIWindowManager Instance {
        // The instance is made on first access and kept in the static field for later reads.
        get {
            if (instance == null) {
                instance = new UIWindowManager();
            }
            return instance;
        }
    }
}
