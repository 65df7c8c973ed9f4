/*
 * Shows the second recharge reward window. OnShow picks which buttons to show from PlayerSelf
 * counters. The recharge button opens the recharge store, and the gain button claims reward 2
 * through GameBrain.FirstRechargeGain.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISecondRecharge : UIWindow
{
    public Button m_RechargeBtn;
    public Button m_GainBtn;
    public Button m_Close;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_SecondRecharge;
        windowType = WindowType.Normal;
        EventTriggerListener.Get(m_RechargeBtn.gameObject).onClick = OnRechargeBtnClick;
        EventTriggerListener.Get(m_GainBtn.gameObject).onClick = OnGainBtnClick;
        EventTriggerListener.Get(m_Close.gameObject).onClick = OnCloseClick;
    }

    public override void OnShow()
    {
        // The recharge button is hidden from the second successful recharge on.
        if (PlayerSelf.Instance.RechargeSuccCount > 1)
        {
            m_RechargeBtn.gameObject.SetActive(false);
        }
        else
        {
            m_RechargeBtn.gameObject.SetActive(true);
        }

        // The claim button appears only after two or more recharges while the reward gain count is
        // at most 1. For example, 2 recharges and 1 gain shows it.
        if (PlayerSelf.Instance.FirstRechargeRewardGainCount <= 1 && PlayerSelf.Instance.RechargeSuccCount > 1)
        {
            m_GainBtn.gameObject.SetActive(true);
        }
        else
        {
            m_GainBtn.gameObject.SetActive(false);
        }
        
    }

    void OnRechargeBtnClick(GameObject go)
    {
        FunctionUtility.OpenUIRecharge();
    }

    void OnGainBtnClick(GameObject go)
    {
        // The window hides whether or not FirstRechargeGain returns true.
        if (GameBrain.Instance.FirstRechargeGain(2))
        {
            UIWindowManager.Instance.HideUIWindow(WinId);
        }
        else
        {
            UIWindowManager.Instance.HideUIWindow(WinId);
        }
    }

    void OnCloseClick(GameObject go)
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }
}
