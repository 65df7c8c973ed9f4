/*
 * Normal window for the single charge item 111, showing its list price and discounted price and a
 * buy button that calls GameBrain.NewActBuffBuy. It hides itself on OnNewActGainNormal, which is
 * subscribed only while the window is enabled. A buy tap makes the button non-interactable for one
 * second through ReActiveBtn.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UINewActBuff : UIWindow
{
    public Button m_CloseBtn;
    public Button m_BuyBtn;

    public Text m_OldValue;
    public Text m_NewValue;

    public GameObject m_BuyIcon1;
    public GameObject m_BuyIcon2;

    public Text m_ConfirmTip;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_Buff;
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
        m_BuyIcon1.gameObject.SetActive(Global.NewJiFeiSwitch);
        m_BuyIcon2.gameObject.SetActive(!Global.NewJiFeiSwitch);
        m_ConfirmTip.gameObject.SetActive(Global.NewJiFeiSwitch);

        // If item 111 is missing, the error names PayCode.BUFFGift and the method returns after
        // the icon and tip visibility is already set. The price texts then keep whatever they held
        // before.
        DataCharging data = DataCache.getChargeItemById(111);
        if (data == null)
        {
            Debug.LogError(string.Format("计费点 {0} 不存在", PayCode.BUFFGift));
            return;
        }
        m_OldValue.text = data.listCost;
        m_NewValue.text = data.diamondPrice.ToString();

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
        // The button goes non-interactable before the purchase request, within the same click
        // handler.
        m_BuyBtn.interactable = false;
        StartCoroutine(ReActiveBtn(1f));

        GameBrain.Instance.NewActBuffBuy();
    }
    /// <summary>
    /// This coroutine always re-enables m_BuyBtn, the window's only buy button, so it takes no
    /// button parameter.
    /// </summary>
    IEnumerator ReActiveBtn(float time)
    {
        yield return new WaitForSeconds(time);
        m_BuyBtn.interactable = true;
    }
    #endregion
}
