/*
 * Drives the first-recharge window. Buttons are wired once on awake, and each show reads the
 * player's recharge and reward counts to decide which buttons appear. Recharging opens the
 * recharge UI. Claiming calls the game brain and then either opens the award window or hides this
 * one.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFirstRecharge : UIWindow
{
    public Button m_RechargeBtn;
    public Button m_GainBtn;
    public Button m_Close;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_FirstRecharge;
        windowType = WindowType.Normal;

        EventTriggerListener.Get(m_RechargeBtn.gameObject).onClick = OnRechargeBtnClick;
        EventTriggerListener.Get(m_GainBtn.gameObject).onClick = OnGainBtnClick;
        EventTriggerListener.Get(m_Close.gameObject).onClick = OnCloseClick;
    }

    public override void OnShow()
    {
        // Recharge stays offered only until one recharge has succeeded.
        if (PlayerSelf.Instance.RechargeSuccCount > 0)
        {
            m_RechargeBtn.gameObject.SetActive(false);
        }
        else
        {
            m_RechargeBtn.gameObject.SetActive(true);
        }

        // Claim appears only after a recharge and before any reward claim; for example, 2
        // recharges and 0 claims shows it.
        if (PlayerSelf.Instance.FirstRechargeRewardGainCount <= 0 && PlayerSelf.Instance.RechargeSuccCount > 0)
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
        // A false result hides this window instead of opening the award.
        if (GameBrain.Instance.FirstRechargeGain(1))
        {
            FunctionUtility.OpenUIRechargeAward();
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
