/*
 * Normal window for charge item 115. Unlike the other offer windows, it shows costPrice as the new
 * price and builds its tip with GetRMBPayTip from PayCode.OneYuan rather than from a diamond
 * price. UpdateState closes the window on OnNewActGainNormal. A buy tap passes m_CurPary to
 * GameBrain.NewActOneYuanBuy.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UINewActOneYuan : UIWindow
{
    public Button m_CloseBtn;
    public Button m_BuyBtn;

    public Image m_TitleIcon;

    public Text m_OldPrice;
    public Text m_NewPrice;

    public Text m_ConfirmTip;

    public Sprite[] m_TitleSprites;
    public Sprite[] m_NameSprites;

    private EPartType m_CurPary;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_OneYuan;
        windowType = WindowType.Normal;

        EventTriggerListener.Get(m_CloseBtn.gameObject).onClick = OnCloseClick;
        EventTriggerListener.Get(m_BuyBtn.gameObject).onClick = OnBuyClick;
    }
   
    #region 事件
    void OnEnable()
    {
        DelegateEventHandle.OnNewActGainNormal += UpdateState;
    }

    void OnDisable()
    {
        DelegateEventHandle.OnNewActGainNormal -= UpdateState;
    }
 

    public override void OnShow()
    {
        // Hiding within a second of a buy tap stops ReActiveBtn, so the button comes back here.
        m_BuyBtn.interactable = true;
        // There is no Icon1 and Icon2 pair here; only the confirm tip follows
        // Global.NewJiFeiSwitch.
        m_ConfirmTip.gameObject.SetActive(Global.NewJiFeiSwitch);

        DataCharging data = DataCache.getChargeItemById(115);
        if (data == null)
        {
            Debug.LogError(string.Format("计费点 {0} 不存在", PayCode.OneYuan));
            return;
        }
        m_OldPrice.text = data.listCost;
        m_NewPrice.text = data.costPrice.ToString();
        if (Global.NewJiFeiSwitch)
        {
            m_ConfirmTip.text = ToolUtility.GetRMBPayTip(PayCode.OneYuan);
        }
    }
    void UpdateState()
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }
    #endregion

    #region Button事件
    void OnCloseClick(GameObject go)
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }

    void OnBuyClick(GameObject go)
    {
        // Starting the coroutine first does not undo the disable on the next line. The coroutine
        // runs only up to its WaitForSeconds yield now, and it sets interactable back to true
        // about a second later.
        StartCoroutine(ReActiveBtn(1f));
        m_BuyBtn.interactable = false;
        GameBrain.Instance.NewActOneYuanBuy(m_CurPary);
    }
    IEnumerator ReActiveBtn(float time)
    {
        yield return new WaitForSeconds(time);
        m_BuyBtn.interactable = true;
    }
    #endregion
}
