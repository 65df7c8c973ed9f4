/*
 * Popup for the single charge item 119, showing its list price, its discounted price and a buy
 * button. The button calls GameBrain.NewActChaoZhiStone, the same call made by the stone row of
 * UINewActChaoZAll. The window closes on OnNewActGainNormal, which is subscribed only while the
 * window is enabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UINewActChaoZhiStone : UIWindow
{
    public Button m_BuyStoneBtn;
    public Button m_CloseBtn;

    public Text m_OldPrice;
    public Text m_NewPrice;

    public GameObject m_BuyIcon1;
    public GameObject m_BuyIcon2;

    public Text m_ConfirmTip;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_ChaoZhi1;
        windowType = WindowType.Popup;

        EventTriggerListener.Get(m_CloseBtn.gameObject).onClick = OnCloseClick;
        EventTriggerListener.Get(m_BuyStoneBtn.gameObject).onClick = OnBuyClick;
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
        m_BuyStoneBtn.interactable = true;
        m_BuyIcon1.SetActive(Global.NewJiFeiSwitch);
        m_BuyIcon2.SetActive(!Global.NewJiFeiSwitch);
        m_ConfirmTip.gameObject.SetActive(Global.NewJiFeiSwitch);

        // When item 119 is absent, the error names PayCode.ChaoZhiStone and the method stops after
        // the icon toggles. The price and tip texts then keep what they showed after the last
        // successful lookup.
        DataCharging data = DataCache.getChargeItemById(119);
        if (data == null)
        {
            Debug.LogError(string.Format("计费点 {0} 不存在", PayCode.ChaoZhiStone));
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
        // The button is set non-interactable, the one-second re-enable is started, and then the
        // purchase is requested, all within the same frame.
        m_BuyStoneBtn.interactable = false;
        StartCoroutine(ReActiveBtn(m_BuyStoneBtn, 1f));

        GameBrain.Instance.NewActChaoZhiStone();
    }
    IEnumerator ReActiveBtn(Button btn, float time)
    {
        yield return new WaitForSeconds(time);
        btn.interactable = true;
    }
    #endregion

}
