/*
 * Shows the VIP purchase and daily-gift window. UpdateState reads the price of charge item 114 and
 * the player's VIP flags, sets one of three states, and from it picks the icon sprite, whether the
 * button works and which buy hints are shown. A click either buys VIP or claims the daily gift,
 * depending on state. Buy and gift results arrive through events subscribed only while the window
 * is enabled, and a successful result refreshes the state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIVip : UIWindow
{
    /// <summary>
    /// The numeric values index m_StateSprites, so that array must be ordered NoVip, Ungain,
    /// HasGain.
    /// </summary>
    private enum State
    {
        NoVip = 0,
        Ungain,
        HasGain,
    }
    /// <summary>
    /// Seconds during which further button clicks are ignored after one is accepted.
    /// </summary>
    private const float BlockTime = 1f;
    public Button m_VipBtn;
    public Button m_CloseBtn;
    public Image m_Icon;
    public Sprite[] m_StateSprites;
    public Text m_OldPrice;
    public Text m_NewPrice;
    public GameObject m_BuyIcon1, m_BuyIcon2;
    public Text m_ConfirmTip;

    State m_VipState;
    float m_BlockEllapsed;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_Vip;
        windowType = WindowType.Normal;
        EventTriggerListener.Get(m_VipBtn.gameObject).onClick = OnVipBtnClick;
        EventTriggerListener.Get(m_CloseBtn.gameObject).onClick = OnCloseBtnClick;
    }

    void OnEnable()
    {
        DelegateEventHandle.OnVipBuyResult += OnVipBuyResult;
        DelegateEventHandle.OnVipGiftDailyGain += OnVipDailyGain;
    }

    void OnDisable()
    {
        DelegateEventHandle.OnVipBuyResult -= OnVipBuyResult;
        DelegateEventHandle.OnVipGiftDailyGain -= OnVipDailyGain;
    }

    public override void OnShow()
    {
        UpdateState();
    }

    void UpdateState()
    {
        DataCharging data = DataCache.getChargeItemById(114);
        m_OldPrice.text = data.listCost;
        m_NewPrice.text = data.diamondPrice.ToString();
        if (!PlayerSelf.Instance.Vip.IsVip)
        {
            m_VipState = State.NoVip;
        }
        else if(PlayerSelf.Instance.Vip.GainToday)
        {
            m_VipState = State.HasGain;
        }
        else
        {
            m_VipState = State.Ungain;
        }

        // The button stays clickable in NoVip and Ungain and is disabled once today's gift is
        // taken.
        m_Icon.sprite = m_StateSprites[(int)m_VipState];
        m_VipBtn.interactable = (m_VipState != State.HasGain);

        // With Global.NewJiFeiSwitch on, m_BuyIcon1 shows in every state and the confirm tip only
        // while not VIP; with it off, m_BuyIcon2 shows only while not VIP.
        m_BuyIcon1.SetActive(Global.NewJiFeiSwitch);
        m_BuyIcon2.SetActive(!Global.NewJiFeiSwitch && m_VipState == State.NoVip);
        m_ConfirmTip.gameObject.SetActive(Global.NewJiFeiSwitch && m_VipState == State.NoVip);
        if(Global.NewJiFeiSwitch && m_VipState == State.NoVip)
        {
            m_ConfirmTip.text = ToolUtility.GetJiFeiTip(data.diamondPrice);
        }
    }

    void OnVipBuyResult(bool result)
    {
        if (result)
        {
            UpdateState();
        }
    }

    void OnVipDailyGain(bool result)
    {
        if (result)
        {
            UpdateState();
        }
    }

    void OnVipBtnClick(GameObject go)
    {
        // Debounce: after a click at time t, further clicks are ignored until Update has counted
        // about one second down to zero.
        if (m_BlockEllapsed > 0f) return;

        m_BlockEllapsed = BlockTime;
        if (m_VipState == State.NoVip)
        {
            GameBrain.Instance.BuyVip();
        }
        else if (m_VipState == State.Ungain)
        {
            GameBrain.Instance.GainVipGiftDaily();
        }
    }

    void OnCloseBtnClick(GameObject go)
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }

    void Update()
    {
        // Clamped at zero so the check in OnVipBtnClick sees exactly zero once the block ends.
        if (m_BlockEllapsed > 0f)
        {
            m_BlockEllapsed -= Time.deltaTime;
            m_BlockEllapsed = Mathf.Max(0f, m_BlockEllapsed);
        }
    }
}
