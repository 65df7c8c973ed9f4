/*
 * Opens the game's UI windows through the UIWindowManager singleton, with one static entry per
 * screen. Simple screens go through Open, which has the manager show the window at once and can
 * pass a callback and data. Screens that need data before they appear use Load to get the window
 * without showing it, call its init method, and then Show it. The guide helpers open the guide
 * window and rewire click handlers so that a click ends the current guide step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 各功能界面的打开入口: 通过 UIWindowManager 打开窗口并交给它需要的数据
/// </summary>
public class FunctionUtility
{
    static UIWindow Open(WindowID id, UIWindowManager.Callback callback = null, object data = null)
    {
        // Passing true shows the window at once. Callers cast the result with as, which gives null
        // if the window is not of the expected type.
        return UIWindowManager.Instance.InvokeUIWindow(id, true, callback, data);
    }

    // 取得(必要时加载)窗口而不显示, 用于在 OnShow 之前设置数据, 之后再 Show
    static T Load<T>(WindowID id) where T : UIWindow
    {
        return UIWindowManager.Instance.InvokeUIWindow(id, false) as T;
    }

    static void Show(UIWindow win)
    {
        UIWindowManager.Instance.ShowUI(win);
    }

    #region 大厅功能
    public static void OpenUIBag() { Open(WindowID.WindowID_Bag); }
    public static void OpenUIJiuGuan() { Open(WindowID.WindowID_JiuGuan); }
    public static void OpenUIMall() { Open(WindowID.WindowID_Mall); }
    public static void OpenUIRecharge() { Open(WindowID.WindowID_Recharge); }
    public static void OpenUIRouleete() { Open(WindowID.WindowID_Roulette); }
    public static void OpenUIVip() { Open(WindowID.WindowID_Vip); }
    public static void OpenUI7DayMark() { Open(WindowID.WindowID_7DaysMark); }
    public static void OpenUIAccomplishment() { Open(WindowID.WindowID_Accomplishment); }
    public static void OpenUIActFbModeSel() { Open(WindowID.WindowID_ActFbModeSel); }
    public static void OpenUIKeFu() { Open(WindowID.WindowID_KeFu); }
    public static void OpenUISetting() { Open(WindowID.WindowID_Setting); }
    public static void OpenUITimeGift() { Open(WindowID.WindowID_TimeGiftDetail); }
    public static void OpenGuideSwitch() { Open(WindowID.WindowID_GuideSwitch); }
    public static void OpenLobbyDelayHandle() { Open(WindowID.WindowID_LobbyHandle); }

    // 英雄界面, 切到对应功能页
    public static void OpenUIRole(FunctionType funcType, object data)
    {
        // The window is already showing when UIFuncSet switches it to the page for funcType. The
        // Skill, EquipStrength and EquipJinjie shortcuts below all come through here with null
        // data.
        UIRole win = Open(WindowID.WindowID_Role) as UIRole;
        win.UIFuncSet(funcType, data);
    }

    public static void OpenUISkill() { OpenUIRole(FunctionType.Skill, null); }
    public static void OpenUIStrengthen() { OpenUIRole(FunctionType.EquipStrength, null); }
    public static void OpenUIJinJie() { OpenUIRole(FunctionType.EquipJinjie, null); }

    // 选关界面, fbId 为要定位的副本(0 为不指定)
    public static void OpenUIFubenSelect(int fbId = 0)
    {
        // Load, then InitData, then Show: the stage to focus on is set before the window is shown.
        // An fbId of 0 selects no stage.
        UIFBSelect win = Load<UIFBSelect>(WindowID.WindowID_FBSelect);
        win.InitData(fbId);
        Show(win);
    }

    public static void OpenUIActFbSel(FBType type)
    {
        UIActFbSel win = Load<UIActFbSel>(WindowID.WindowID_ActFbSel);
        // The second argument to InitData is always 0 from this entry.
        win.InitData(type, 0);
        Show(win);
    }

    public static void OpenNotice(int showIndex)
    {
        UINotice win = Load<UINotice>(WindowID.WindowID_Notice);
        win.InitData(showIndex);
        Show(win);
    }

    public static void OpenUIMarkPop(int day)
    {
        UIMarkPop win = Open(WindowID.WindowID_MarkGain) as UIMarkPop;
        win.Display(day);
    }

    // 首充奖励未领取时为首充界面, 否则为续充界面
    public static void OpenUIRechargeAward()
    {
        // A count of 0 opens the first-recharge window, and a count of 1 or more opens the second
        // one.
        if (PlayerSelf.Instance.FirstRechargeRewardGainCount < 1)
        {
            Open(WindowID.WindowID_FirstRecharge);
        }
        else
        {
            Open(WindowID.WindowID_SecondRecharge);
        }
    }
    #endregion

    #region 活动
    // 充值活动, 指定类型时翻到该页
    public static void OpenUIActivity(UIWindowManager.Callback callback = null, RActivityType? type = null)
    {
        UIRechargeActivity win = Open(WindowID.WindowID_RActivity, callback) as UIRechargeActivity;
        // With no type given, the window stays on the page it opens with.
        if (type.HasValue)
        {
            win.ShowTarget(type.Value);
        }
    }

    public static void OpenUIBianNv1(UIWindowManager.Callback callback = null, object data = null) { Open(WindowID.WindowID_BianNv1, callback, data); }
    public static void OpenUIBianNv2() { Open(WindowID.WindowID_BianNv2); }
    public static void OpenUIZhaoXin1(UIWindowManager.Callback callback = null, object data = null) { Open(WindowID.WindowID_ZhaoXin1, callback, data); }
    public static void OpenUIZhaoXin2() { Open(WindowID.WindowID_ZhaoXin2); }
    public static void OpenUIJSEquip() { Open(WindowID.WindowID_JSEquip); }
    public static void OpenUIBuff() { Open(WindowID.WindowID_Buff); }
    public static void OpenUIOneYuan() { Open(WindowID.WindowID_OneYuan); }
    public static void OpenUIXianShi() { Open(WindowID.WindowID_XianshiNew); }
    public static void OpenUIChaoZhi() { Open(WindowID.WindowID_ChaoZhiAll); }
    public static void OpenUIChaoZhiStone() { Open(WindowID.WindowID_ChaoZhi1); }
    public static void OpenUIChaoZhiTuzhi() { Open(WindowID.WindowID_ChaoZhi2); }
    public static void OpenUIChaoZhiUp() { Open(WindowID.WindowID_ChaoZhi3); }
    #endregion

    #region 对话框
    public static void ShowMessageBox(string context1, string context2, UIMessageBox.Callback callback, object data = null, bool isBuy = false)
    {
        UIMessageBox win = Open(WindowID.WindowID_MessageBox) as UIMessageBox;
        // The message carries both texts, the callback and the data. InitContent receives it
        // together with isBuy after the window is already open.
        UIMessageBox.Message msg = new UIMessageBox.Message();
        msg.mContext1 = context1;
        msg.mContext2 = context2;
        msg.mCallback = callback;
        msg.mData = data;
        win.InitContent(msg, isBuy);
    }

    public static void ShowShiwanBox(string context1, string context2, UIShiWanBox.Callback callback, object data)
    {
        UIShiWanBox win = Open(WindowID.WindowID_ShiWanBox) as UIShiWanBox;
        win.InitContent(context1, context2, callback, data);
    }

    public static void ShowBuyDlg(int mallId)
    {
        UIBuyDlg win = Open(WindowID.WindowID_BuyDlg) as UIBuyDlg;
        win.SetBuyItem(mallId);
    }

    public static void ShowDetailDlg(Item item)
    {
        UIDetailDialog win = Open(WindowID.WindowID_Detail) as UIDetailDialog;
        win.SetItemDetail(item);
    }

    public static void ShowHero(int eid)
    {
        UIHeroDisplay win = Load<UIHeroDisplay>(WindowID.WindowID_HeroDisplay);
        win.Init(eid);
        Show(win);
    }

    public static void ShowDrama(UIWindowManager.Callback callback, List<DataDrama> datas)
    {
        // The same drama list goes in as window data and as the argument to StartDrama.
        UIDrama win = Open(WindowID.WindowID_Drama, callback, datas) as UIDrama;
        win.StartDrama(datas);
    }

    // 获得物品弹框, gained 为 false 时是奖励预览
    public static void ShowGainDlg(List<Item> items, int gold, int diamond, bool gained)
    {
        // The four values travel as one Tuple in the window's data, so the gain window must read
        // them in this order: items, gold, diamond, gained.
        Open(WindowID.WindowID_GainPop, null, Tuple.Create(items, gold, diamond, gained));
    }
    #endregion

    #region 引导
    // 高亮目标; 点击目标时先结束当前引导步骤, 再执行目标自己的点击
    public static void ShowGuide(GameObject target, GuideItemNew item)
    {
        // 图文步骤在引导界面上的点击取下, 按钮步骤只在按钮上结束
        EventTriggerListener.Get(Open(WindowID.WindowID_GuideNew, null, item).gameObject).onClick = null;
        // The target's existing click handler is saved and replaced by a one-shot wrapper. The
        // button keeps working, and only its first click ends the guide step.
        EventTriggerListener listener = EventTriggerListener.Get(target);
        EventTriggerListener.VoidDelegate own = listener.onClick;
        listener.onClick = go =>
        {
            // The saved handler is put back before OnEndTrigger runs. If ending the step opens
            // another guide on the same target, it wraps the real handler and not this wrapper.
            listener.onClick = own;
            GuideManagerNew.Instance.OnEndTrigger();
            // The saved handler still runs on this first click, with the same GameObject, after
            // the step has ended.
            if (own != null) own(go);
        };
    }

    // 无目标的图文引导, 点击引导界面结束该步骤
    public static void ShowGuideWithImage(GameObject target, GuideItemNew item)
    {
        UIWindow win = Open(WindowID.WindowID_GuideNew, null, item);
        // Any click on the guide window ends the step. This handler replaces whatever onClick the
        // window had.
        EventTriggerListener.Get(win.gameObject).onClick = go => GuideManagerNew.Instance.OnEndTrigger();
    }
    #endregion
}
