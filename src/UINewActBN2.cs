/*
 * Shows three charge items side by side, fills their prices from DataCache each time the window is
 * shown or a resource update arrives, and hides itself when OnNewActGainNormal fires.
 * InitWindowOnAwake wires the five buttons once. OnEnable and OnDisable add and remove the two
 * event handlers, so they run only while the window is active. Each buy tap sets its own button
 * non-interactable, starts a one-second ReActiveBtn coroutine and then asks GameBrain for the
 * purchase. The m_ShiWanBtn button switches to the fight scene instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UINewActBN2 : UIWindow
{
    public Button m_BuyAllBtn;
    public Button m_BuyHeroBtn;
    public Button m_BuyEquipBtn;
    public Button m_CloseBtn;
    public Button m_ShiWanBtn;

    public Text m_OldAllPrice;
    public Text m_NewAllPrice;
    public Text m_OldHeroPrice;
    public Text m_NewHeroPrice;
    public Text m_OldEquipPrice;
    public Text m_NewEquipPrice;

    public GameObject m_BuyAllIcon1;
    public GameObject m_BuyAllIcon2;
    public GameObject m_BuyHeroIcon1;
    public GameObject m_BuyHeroIcon2;
    public GameObject m_BuyEquipIcon1;
    public GameObject m_BuyEquipIcon2;

    public Text m_BuyAllTip;
    public Text m_BuyHeroTip;
    public Text m_BuyEquipTip;

    public override void InitWindowOnAwake()
    {
        // Window identity and click wiring are set once here on Awake; OnShow, not this method,
        // refreshes prices each time the window is shown.
        windowId = WindowID.WindowID_BianNv2;
        windowType = WindowType.Popup;

        EventTriggerListener.Get(m_CloseBtn.gameObject).onClick = OnCloseClick;
        EventTriggerListener.Get(m_BuyAllBtn.gameObject).onClick = OnBuyAllClick;
        EventTriggerListener.Get(m_BuyHeroBtn.gameObject).onClick = OnBuyHeroClick;
        EventTriggerListener.Get(m_BuyEquipBtn.gameObject).onClick = OnBuyEquipClick;
        EventTriggerListener.Get(m_ShiWanBtn.gameObject).onClick = OnShiWanClick;
    }
  

 
    #region 事件
    void OnEnable()
    {
        // These subscriptions are paired with the removals in OnDisable, so showing the window
        // again never stacks duplicate handlers on the shared events.
        DelegateEventHandle.OnNewActGainNormal += OnUpdate;
        DelegateEventHandle.OnResUpdate += OnResUpdate;
    }

    void OnDisable()
    {
        DelegateEventHandle.OnNewActGainNormal -= OnUpdate;
        DelegateEventHandle.OnResUpdate -= OnResUpdate;
    }

    void OnResUpdate()
    {
        // A resource change re-runs the whole of OnShow, so the prices, the tips and the icon
        // visibility follow the current Global.NewJiFeiSwitch value, and the buy buttons become
        // interactable again.
        OnShow();
    }

    void OnUpdate()
    {
        // Any normal gain from the activity closes the popup, which also disables it and so
        // removes both handlers.
        UIWindowManager.Instance.HideUIWindow(WinId);
    }

    public override void OnShow()
    {
        // Hiding within a second of a buy tap stops ReActiveBtn, so the buttons come back here.
        m_BuyAllBtn.interactable = true;
        m_BuyHeroBtn.interactable = true;
        m_BuyEquipBtn.interactable = true;
        // Icon1 and the tip are shown only while Global.NewJiFeiSwitch is true, and Icon2 only
        // while it is false, so each offer shows exactly one of its two icons.
        m_BuyAllIcon1.gameObject.SetActive(Global.NewJiFeiSwitch);
        m_BuyAllIcon2.gameObject.SetActive(!Global.NewJiFeiSwitch);
        m_BuyAllTip.gameObject.SetActive(Global.NewJiFeiSwitch);

        m_BuyHeroIcon1.gameObject.SetActive(Global.NewJiFeiSwitch);
        m_BuyHeroIcon2.gameObject.SetActive(!Global.NewJiFeiSwitch);
        m_BuyHeroTip.gameObject.SetActive(Global.NewJiFeiSwitch);

        m_BuyEquipIcon1.gameObject.SetActive(Global.NewJiFeiSwitch);
        m_BuyEquipIcon2.gameObject.SetActive(!Global.NewJiFeiSwitch);
        m_BuyEquipTip.gameObject.SetActive(Global.NewJiFeiSwitch);

        // Charge item 122 feeds the all row. listCost is already a string, and diamondPrice is a
        // number converted here. The same variable is reused below for items 124 and 123, and tip
        // text is rebuilt only when the switch is on, because the tip is hidden otherwise.
        DataCharging data = DataCache.getChargeItemById(122);
        m_OldAllPrice.text = data.listCost;
        m_NewAllPrice.text = data.diamondPrice.ToString();
        if (Global.NewJiFeiSwitch)
        {
            m_BuyAllTip.text = ToolUtility.GetJiFeiTip(data.diamondPrice);
        }

        data = DataCache.getChargeItemById(124);
        m_OldHeroPrice.text = data.listCost;
        m_NewHeroPrice.text = data.diamondPrice.ToString();
        if (Global.NewJiFeiSwitch)
        {
            m_BuyHeroTip.text = ToolUtility.GetJiFeiTip(data.diamondPrice);
        }

        data = DataCache.getChargeItemById(123);
        m_OldEquipPrice.text = data.listCost;
        m_NewEquipPrice.text = data.diamondPrice.ToString();
        if (Global.NewJiFeiSwitch)
        {
            m_BuyEquipTip.text = ToolUtility.GetJiFeiTip(data.diamondPrice);
        }
    }
    #endregion

    #region Button事件
    void OnCloseClick(GameObject go)
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }
    void OnShiWanClick(GameObject go)
    {
        // The source and the partner are both stored before ChangeScene is called. Unlike the buy
        // buttons, this button is not made non-interactable.
        GameSystem.Instance.mClient.LastShiWanFrom = ShiWanFromType.BianNv2;
        PlayerSelf.Instance.SetPartnerForShiWan(Global.BianNId);
        ToolUtility.ChangeScene(30001, Global.FightScene, "Loading");
    }
    void OnBuyAllClick(GameObject go)
    {
        // Each buy button gets its own coroutine, so the three come back independently, each one
        // second after its own tap.
        m_BuyAllBtn.interactable = false;
        StartCoroutine(ReActiveBtn(m_BuyAllBtn, 1f));

        GameBrain.Instance.NewActBianNv1Buy();
    }
    void OnBuyHeroClick(GameObject go)
    {
        m_BuyHeroBtn.interactable = false;
        StartCoroutine(ReActiveBtn(m_BuyHeroBtn, 1f));

        GameBrain.Instance.NewActBianNv2Buy();
    }
    void OnBuyEquipClick(GameObject go)
    {
        m_BuyEquipBtn.interactable = false;
        StartCoroutine(ReActiveBtn(m_BuyEquipBtn, 1f));

        GameBrain.Instance.NewActBianNv3Buy();
    }
    /// <summary>
    /// WaitForSeconds counts scaled game time, so with Time.timeScale at 0.5 the button returns
    /// after about two real seconds.
    /// </summary>
    IEnumerator ReActiveBtn(Button btn, float time)
    {
        yield return new WaitForSeconds(time);
        btn.interactable = true;
    }
    #endregion
}
