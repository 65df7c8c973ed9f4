/*
 * Popup for the single charge item 120 with its list price, discounted price and a buy button. The
 * button calls GameBrain.NewActChaoZhiTuZhi, the same call made by the tuzhi row of
 * UINewActChaoZAll. An OnNewActGainNormal event received while the window is enabled hides it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UINewActChaoZhiTuzhi : UIWindow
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
        windowId = WindowID.WindowID_ChaoZhi2;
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

        // A missing item 120 is logged under PayCode.ChaoZhiTuzhi, and OnShow returns early. The
        // icons and tip visibility are already updated by then, but the price texts from before
        // remain.
        DataCharging data = DataCache.getChargeItemById(120);
        if (data == null)
        {
            Debug.LogError(string.Format("计费点 {0} 不存在", PayCode.ChaoZhiTuzhi));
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
        // The button stays non-interactable for one second of scaled time, and then ReActiveBtn
        // restores it, unless the window is hidden first.
        m_BuyBtn.interactable = false;
        StartCoroutine(ReActiveBtn(m_BuyBtn, 1f));
        GameBrain.Instance.NewActChaoZhiTuZhi();
    }
    IEnumerator ReActiveBtn(Button btn, float time)
    {
        yield return new WaitForSeconds(time);
        btn.interactable = true;
    }
    #endregion

}
