/*
 * Normal window for charge item 112, showing its list price and discounted price. Its buy button
 * calls GameBrain.NewActJSEquipBuy. The window hides itself when OnNewActGainNormal fires while it
 * is enabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UINewActJS : UIWindow
{
    public Button m_CloseBtn;
    public Button m_BuyBtn;

    public Text m_OldPrice;
    public Text m_NewPrice;

    public GameObject m_BuyIcon1;
    public GameObject m_BuyIcon2;

    public Text m_ConfirmTip;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_JSEquip;
        windowType = WindowType.Normal;

        EventTriggerListener.Get(m_CloseBtn.gameObject).onClick = OnCloseClick;
        EventTriggerListener.Get(m_BuyBtn.gameObject).onClick = OnBuyClick;
    }
     

    #region 事件
    void OnEnable()
    {
        DelegateEventHandle.OnNewActGainNormal += OnUpdate;
    }

    void OnDisable()
    {
        DelegateEventHandle.OnNewActGainNormal -= OnUpdate;
    }

    void OnUpdate()
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }

    public override void OnShow()
    {
        // Hiding within a second of a buy tap stops ReActiveBtn, so the button comes back here.
        m_BuyBtn.interactable = true;
        m_BuyIcon1.SetActive(Global.NewJiFeiSwitch);
        m_BuyIcon2.SetActive(!Global.NewJiFeiSwitch);
        m_ConfirmTip.gameObject.SetActive(Global.NewJiFeiSwitch);

        // A missing item 112 is logged under PayCode.JSEquip and ends OnShow early, after the icon
        // and tip visibility has already been set.
        DataCharging data = DataCache.getChargeItemById(112);
        if (data == null)
        {
            Debug.LogError(string.Format("计费点 {0} 不存在", PayCode.JSEquip));
            return;
        }
        m_OldPrice.text = data.listCost;
        m_NewPrice.text = data.diamondPrice.ToString();

        if (Global.NewJiFeiSwitch)
        {
            m_ConfirmTip.text = ToolUtility.GetJiFeiTip(data.diamondPrice);
        }
    }
    #endregion

    #region Button事件
    void OnCloseClick(GameObject go)
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }
    void OnBuyClick(GameObject go)
    {
        // Here the purchase request goes out before the button is set non-interactable. Both
        // happen in the same click handler, and the button comes back one second later.
        GameBrain.Instance.NewActJSEquipBuy();

        m_BuyBtn.interactable = false;
        StartCoroutine(ReActiveBtn(1f));
    }
    /// <summary>
    /// This coroutine always re-enables m_BuyBtn, the window's only buy button.
    /// </summary>
    IEnumerator ReActiveBtn(float time)
    {
        yield return new WaitForSeconds(time);
        m_BuyBtn.interactable = true;
    }
    #endregion
}
