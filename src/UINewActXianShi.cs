/*
 * Shows the limited-time offer window. OnShow fills the old and new price from charge item 113
 * and, when Global.NewJiFeiSwitch is on, a payment tip. Update counts
 * PlayerSelf.Instance.XianshiTime down each frame, and Display renders it as hours, minutes and
 * seconds. The buy button calls GameBrain and is locked for one second by ReActiveBtn against
 * repeated taps. The window hides itself on close or when DelegateEventHandle.OnNewActGainNormal
 * fires, a handler held only while the object is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UINewActXianShi : UIWindow
{
    public Button m_CloseBtn;                                   //关闭按钮
    public Button m_BuyBtn;                                     //购买按钮
    public Text m_OldPrice;                                     //老的价格
    public Text m_NewPrice;                                     //新的价格
    public Text m_TimeLeft;                                     //持续时间
    public GameObject m_BuyIcon1;                               //带有计费系统的购买面板
    public GameObject m_BuyIcon2;                               //不带计费系统的购买面板

    public Text m_ConfirmTip;                                       //计费系统文本提示


    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_XianshiNew;
        windowType = WindowType.Normal;

        EventTriggerListener.Get(m_CloseBtn.gameObject).onClick = OnCloseClick;
        EventTriggerListener.Get(m_BuyBtn.gameObject).onClick = OnBuyClick;
    }


    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled window no longer reacts to the
        // event.
        DelegateEventHandle.OnNewActGainNormal += OnUpdate;
    }

    private void OnDisable()
    {
        DelegateEventHandle.OnNewActGainNormal -= OnUpdate;
    }

    private void OnUpdate()
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }

    public override void OnShow()
    {
        // Hiding within a second of a buy tap stops ReActiveBtn, so the button comes back here.
        m_BuyBtn.interactable = true;
        m_BuyIcon2.SetActive(false);
        m_ConfirmTip.gameObject.SetActive(Global.NewJiFeiSwitch);
        DataCharging dc = DataCache.getChargeItemById(113);
        // Without the charge item, an error is logged and the prices and tip are left as they
        // were.
        if (dc == null)
        {
            Debug.LogError(string.Format("计费点 {0} 不存在", PayCode.XianShi));
            return;
        }
        m_OldPrice.text = dc.listCost;
        m_NewPrice.text = dc.costPrice.ToString();

        if (Global.NewJiFeiSwitch)
        {
            m_ConfirmTip.text = ToolUtility.GetRMBPayTip(PayCode.XianShi);
        }

    }

    void OnCloseClick(GameObject go)
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }

    void OnBuyClick(GameObject go)
    {
        // Disabled before the purchase call, so a second tap within the same second cannot send a
        // second request.
        m_BuyBtn.interactable = false;
        StartCoroutine(ReActiveBtn(m_BuyBtn, 1.0f));
        GameBrain.Instance.NewActXianShiBuy();
    }

    IEnumerator ReActiveBtn(Button btn, float time)
    {
        yield return new WaitForSeconds(time);
        btn.interactable = true;
    }

    private void Display(float time)
    {
        // The cast applies to time before the division, so fractions are dropped. For example,
        // 3725.6 gives h 1, subMin 125, m 2 and s 5, shown as 01:02:05.
        int h = (int)time / 3600;
        int subMin = (int)time % 3600;
        int m = subMin / 60;
        int s = subMin % 60;
        Color c = Color.green;
        // Turns red once an hour or less remains, including at zero.
        if (time <= 3600.0f)
        {
            c = Color.red;
        }
        m_TimeLeft.color = c;
        m_TimeLeft.text = string.Format("{0:00}:{1:00}:{2:00}", h, m, s);
    }

    private void Update()
    {
        // The shared timer is decremented here and clamped at zero, so once it reaches 0 the check
        // still passes and 00:00:00 keeps being drawn each frame. A negative value skips the
        // countdown entirely.
        if (PlayerSelf.Instance.XianshiTime >= 0)
        {
            PlayerSelf.Instance.XianshiTime -= Time.deltaTime;
            PlayerSelf.Instance.XianshiTime = Mathf.Max(0, PlayerSelf.Instance.XianshiTime);
            Display(PlayerSelf.Instance.XianshiTime);
        }
    }
}
