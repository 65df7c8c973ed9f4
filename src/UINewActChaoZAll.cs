/*
 * Normal window that lists three offers, stone, tuzhi and up. It uses charge items 119, 120 and
 * 121 and the same GameBrain calls as the single-offer UINewActChaoZhiStone, UINewActChaoZhiTuzhi
 * and UINewActChaoZhiUp popups. Each time it is shown, it sets the visible icon and confirm tip
 * for each offer from Global.NewJiFeiSwitch and copies the prices from DataCache. A buy tap makes
 * its button non-interactable for one second and requests the purchase. OnNewActGainNormal closes
 * the window.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UINewActChaoZAll : UIWindow
{
    public Button m_CloseBtn;
    public Button m_BuyStoneBtn;
    public Button m_BuyTuzhiBtn;
    public Button m_BuyUpBtn;

    public Text m_OldStonePrice;
    public Text m_NewStonePrice;
    public Text m_OldTuzhiPrice;
    public Text m_NewTuzhiPrice;
    public Text m_OldUpPrice;
    public Text m_NewUpPrice;

    public GameObject m_BuyStoneIcon1;
    public GameObject m_BuyStoneIcon2;

    public Text m_ConfirmTip1;

    public GameObject m_BuyTuzhiIcon1;
    public GameObject m_BuyTuzhiIcon2;

    public Text m_ConfirmTip2;

    public GameObject m_BuyUpIcon1;
    public GameObject m_BuyUpIcon2;

    public Text m_ConfirmTip3;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_ChaoZhiAll;
        windowType = WindowType.Normal;

        EventTriggerListener.Get(m_CloseBtn.gameObject).onClick = OnCloseClick;
        EventTriggerListener.Get(m_BuyStoneBtn.gameObject).onClick = OnBuyStoneClick;
        EventTriggerListener.Get(m_BuyTuzhiBtn.gameObject).onClick = OnBuyTuzhiClick;
        EventTriggerListener.Get(m_BuyUpBtn.gameObject).onClick = OnBuyUpClick;
    }

  
    #region 事件
    void OnEnable()
    {
        // Only the gain event is tracked here. There is no OnResUpdate refresh as in UINewActBN2,
        // so prices change only when OnShow runs again.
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
        // Hiding within a second of a buy tap stops ReActiveBtn, so the buttons come back here.
        m_BuyStoneBtn.interactable = true;
        m_BuyTuzhiBtn.interactable = true;
        m_BuyUpBtn.interactable = true;
        // The icons are GameObject fields, so SetActive is called on them directly. ConfirmTip1,
        // ConfirmTip2 and ConfirmTip3 belong to the stone, tuzhi and up rows in that order.
        m_BuyStoneIcon1.SetActive(Global.NewJiFeiSwitch);
        m_BuyStoneIcon2.SetActive(!Global.NewJiFeiSwitch);
        m_ConfirmTip1.gameObject.SetActive(Global.NewJiFeiSwitch);

        m_BuyTuzhiIcon1.SetActive(Global.NewJiFeiSwitch);
        m_BuyTuzhiIcon2.SetActive(!Global.NewJiFeiSwitch);
        m_ConfirmTip2.gameObject.SetActive(Global.NewJiFeiSwitch);

        m_BuyUpIcon1.SetActive(Global.NewJiFeiSwitch);
        m_BuyUpIcon2.SetActive(!Global.NewJiFeiSwitch);
        m_ConfirmTip3.gameObject.SetActive(Global.NewJiFeiSwitch);

        // The three lookups reuse one variable in the order 119, 120, 121. Each row's tip is
        // written only when the switch is on, because the tip is hidden otherwise.
        DataCharging data = DataCache.getChargeItemById(119);
        m_OldStonePrice.text = data.listCost;
        m_NewStonePrice.text = data.diamondPrice.ToString();
        if (Global.NewJiFeiSwitch)
        {
            m_ConfirmTip1.text = ToolUtility.GetJiFeiTip(data.diamondPrice);
        }

        data = DataCache.getChargeItemById(120);
        m_OldTuzhiPrice.text = data.listCost;
        m_NewTuzhiPrice.text = data.diamondPrice.ToString();
        if (Global.NewJiFeiSwitch)
        {
            m_ConfirmTip2.text = ToolUtility.GetJiFeiTip(data.diamondPrice);
        }

        data = DataCache.getChargeItemById(121);
        m_OldUpPrice.text = data.listCost;
        m_NewUpPrice.text = data.diamondPrice.ToString();
        if (Global.NewJiFeiSwitch)
        {
            m_ConfirmTip3.text = ToolUtility.GetJiFeiTip(data.diamondPrice);
        }
    }
    #endregion

    #region Button事件
    void OnCloseClick(GameObject go)
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }
    void OnBuyStoneClick(GameObject go)
    {
        // Each button runs its own coroutine. Tapping stone and then tuzhi half a second later
        // re-enables them at about one second and about one and a half seconds.
        m_BuyStoneBtn.interactable = false;
        StartCoroutine(ReActiveBtn(m_BuyStoneBtn, 1f));

        GameBrain.Instance.NewActChaoZhiStone();
    }

    void OnBuyTuzhiClick(GameObject go)
    {
        m_BuyTuzhiBtn.interactable = false;
        StartCoroutine(ReActiveBtn(m_BuyTuzhiBtn, 1f));

        GameBrain.Instance.NewActChaoZhiTuZhi();
    }

    void OnBuyUpClick(GameObject go)
    {
        m_BuyUpBtn.interactable = false;
        StartCoroutine(ReActiveBtn(m_BuyUpBtn, 1f));

        GameBrain.Instance.NewActChaoZhiUp();
    }
    /// <summary>
    /// The button is passed in, so this one coroutine method serves all three offers.
    /// </summary>
    IEnumerator ReActiveBtn(Button btn, float time)
    {
        yield return new WaitForSeconds(time);
        btn.interactable = true;
    }
    #endregion
}
