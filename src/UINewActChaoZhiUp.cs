/*
 * Popup for the single charge item 121 with its list price, discounted price and a buy button. The
 * button calls GameBrain.NewActChaoZhiUp, the same call made by the up row of UINewActChaoZAll.
 * The window hides itself on OnNewActGainNormal while it is enabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UINewActChaoZhiUp : UIWindow
{
    public Button m_BuyBtn;
    public Button m_CloseBtn;

    public Text m_OldPrice;
    public Text m_NewPrice;

    public GameObject m_BuyIcon1;
    public GameObject m_BuyIcon2;

    public Text m_ConfirmTip;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_ChaoZhi3;
        windowType = WindowType.Popup;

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

        // If item 121 cannot be found, the error cites PayCode.ChaoZhiUp and the method exits
        // after the icon and tip visibility is set. The price texts keep their earlier values.
        DataCharging data = DataCache.getChargeItemById(121);
        if (data == null)
        {
            Debug.LogError(string.Format("计费点 {0} 不存在", PayCode.ChaoZhiUp));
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
        // All three steps run in one click handler: the button is disabled, the one-second
        // re-enable starts, and the purchase request goes out.
        m_BuyBtn.interactable = false;
        StartCoroutine(ReActiveBtn(m_BuyBtn, 1f));
        GameBrain.Instance.NewActChaoZhiUp();
    }
    IEnumerator ReActiveBtn(Button btn, float time)
    {
        yield return new WaitForSeconds(time);
        btn.interactable = true;
    }
    #endregion

}
