/*
 * Shows a recruit shop window with three purchases: the whole shop (charge item 125), the hero
 * item (127) and the equipment item (126). OnShow re-enables all three buy buttons, toggles each
 * offer's icon pair and tip by Global.NewJiFeiSwitch, then fills the old and diamond prices per
 * offer. OnResUpdate reruns OnShow so the prices refresh. Each buy handler locks its own button
 * for one second through ReActiveBtn and makes one GameBrain call. The window hides on close or on
 * DelegateEventHandle.OnNewActGainNormal, and the trial button enters the fight scene with the
 * recruit partner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class UINewActZhaoXin2 : UIWindow
{
    public Button m_BuyAllBtn;                      //购买整个招财商店
    public Button m_BuyHeroBtn;                      //购买英雄
    public Button m_BuyEquipBtn;                         //购买装备
    public Button m_CloseBtn;                       //关闭按钮
    public Button m_ShiWanBtn;                      //试玩按钮

    public Text m_OldAllPrice;                          //老的价格
    public Text m_NewAllPrice;                        //新的价格
    public Text m_OldHeroPrice;
    public Text m_NewHeroPrice;
    public Text m_OldEquipPrice;
    public Text m_NewEquipPrice;

    public GameObject m_BuyAllIcon1;
    public GameObject m_BuyAllIcon2;
    public Text m_ConfirmTip1;                                      //计费系统文本1

    public GameObject m_BuyHeroIcon1;
    public GameObject m_BuyHeroIcon2;
    public Text m_ConfirmTip2;                                      //计费系统文本2

    public GameObject m_BuyEquipIcon1;
    public GameObject m_BuyEquipIcon2;
    public Text m_ConfirmTip3;                                      //计费系统文本3
    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_ZhaoXin2;
        // Opened as a popup, unlike the ZhaoXin1 and XianShi windows, which are Normal.
        windowType = WindowType.Popup;

        EventTriggerListener.Get(m_CloseBtn.gameObject).onClick = OnCloseClick;
        EventTriggerListener.Get(m_BuyAllBtn.gameObject).onClick = OnBuyAllClick;
        EventTriggerListener.Get(m_BuyHeroBtn.gameObject).onClick = OnBuyHeroClick;
        EventTriggerListener.Get(m_BuyEquipBtn.gameObject).onClick = OnBuyEquipClick;
        EventTriggerListener.Get(m_ShiWanBtn.gameObject).onClick = OnShiWanClick;
    }


    private void OnEnable()
    {
        DelegateEventHandle.OnNewActGainNormal += OnUpdate;
        // Subscribed only while enabled; OnDisable removes both handlers, so events after the
        // window is disabled do not rerun OnShow.
        DelegateEventHandle.OnResUpdate += OnResUpdate;
    }

    private void OnDisable()
    {
        DelegateEventHandle.OnNewActGainNormal -= OnUpdate;
        DelegateEventHandle.OnResUpdate -= OnResUpdate;
    }

    private void OnResUpdate()
    {
        OnShow();
    }




    private void OnUpdate()
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }

    public override void OnShow()
    {
        // Hiding within a second of a buy tap stops ReActiveBtn, so the buttons come back here.
        m_BuyAllBtn.interactable = true;
        m_BuyHeroBtn.interactable = true;
        m_BuyEquipBtn.interactable = true;
        // Each offer has two icons and one tip. With the switch on, Icon1 and the tip show; with
        // it off, only Icon2 shows.
        m_BuyAllIcon1.SetActive(Global.NewJiFeiSwitch);
        m_BuyAllIcon2.SetActive(!Global.NewJiFeiSwitch);
        m_ConfirmTip1.gameObject.SetActive(Global.NewJiFeiSwitch);
        m_BuyHeroIcon1.SetActive(Global.NewJiFeiSwitch);
        m_BuyHeroIcon2.SetActive(!Global.NewJiFeiSwitch);
        m_ConfirmTip2.gameObject.SetActive(Global.NewJiFeiSwitch);
        m_BuyEquipIcon1.SetActive(Global.NewJiFeiSwitch);
        m_BuyEquipIcon2.SetActive(!Global.NewJiFeiSwitch);
        m_ConfirmTip3.gameObject.SetActive(Global.NewJiFeiSwitch);

        #region 整个招财商店
        // One local is reused for all three charge items, so each region must read its values
        // before the next lookup replaces dc.
        DataCharging dc = DataCache.getChargeItemById(125);
        m_OldAllPrice.text = dc.listCost;
        m_NewAllPrice.text = dc.diamondPrice.ToString();

        if (Global.NewJiFeiSwitch)
        {
            m_ConfirmTip1.text = ToolUtility.GetJiFeiTip(dc.diamondPrice);
        }
        #endregion


        #region 英雄大招书
        // Item 127 fills the hero prices and the second tip.
        dc = DataCache.getChargeItemById(127);
        m_OldHeroPrice.text = dc.listCost;
        m_NewHeroPrice.text = dc.diamondPrice.ToString();
        if (Global.NewJiFeiSwitch)
        {
            m_ConfirmTip2.text = ToolUtility.GetJiFeiTip(dc.diamondPrice);
        }

        #endregion

        #region 装备
        // Item 126 fills the equipment prices and the third tip, so the ids are not in region
        // order.
        dc = DataCache.getChargeItemById(126);
        m_OldEquipPrice.text = dc.listCost;
        m_NewEquipPrice.text = dc.diamondPrice.ToString();
        if (Global.NewJiFeiSwitch)
        {
            m_ConfirmTip3.text = ToolUtility.GetJiFeiTip(dc.diamondPrice);
        }

        #endregion
    

    }

    void OnCloseClick(GameObject go)
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }


    void OnShiWanClick(GameObject go)
    {

        // Same setup as the ZhaoXin1 trial except for the recorded source, ZhaoXin2.
        GameSystem.Instance.mClient.LastShiWanFrom = ShiWanFromType.ZhaoXin2;
        PlayerSelf.Instance.SetPartnerForShiWan(Global.ZhaoXId);
        ToolUtility.ChangeScene(30001, Global.FightScene, "Loading");
    }
    /// <summary>
    /// 购买整个商店
    /// </summary>
    void OnBuyAllClick(GameObject go)
    {
        m_BuyAllBtn.interactable = false;
        StartCoroutine(ReActiveBtn(m_BuyAllBtn, 1.0f));
        // Uses the same GameBrain call as the single buy button of UINewActZhaoXin1, which matches
        // charge item 125 being shown in both windows.
        GameBrain.Instance.NewActZhaoXin1Buy();
    }

    /// <summary>
    /// 购买英雄
    /// </summary>
    void OnBuyHeroClick(GameObject go)
    {
        m_BuyHeroBtn.interactable = false;
        StartCoroutine(ReActiveBtn(m_BuyHeroBtn, 1.0f));
        // The hero purchase maps to NewActZhaoXin2Buy, and the equipment purchase below maps to
        // NewActZhaoXin3Buy.
        GameBrain.Instance.NewActZhaoXin2Buy();
    }

    /// <summary>
    /// 购买装备
    /// </summary>
    void OnBuyEquipClick(GameObject go)
    {
        m_BuyEquipBtn.interactable = false;
        StartCoroutine(ReActiveBtn(m_BuyEquipBtn, 1.0f));
        GameBrain.Instance.NewActZhaoXin3Buy();
    }

    /// <summary>
    /// Takes the button as a parameter so each buy button gets its own one-second lock; locking one
    /// leaves the other two usable.
    /// </summary>
    IEnumerator ReActiveBtn(Button btn, float time)
    {
        yield return new WaitForSeconds(time);
        btn.interactable = true;
    }


}
