/*
 * Shows a single recruit offer window with one buy button and a trial button. OnShow reads charge
 * item 125, fills the old and diamond prices, and picks which buy icon and tip to show from
 * Global.NewJiFeiSwitch. It is rerun whenever DelegateEventHandle.OnResUpdate fires, so the values
 * stay current. Buying goes through GameBrain and locks the button for a second, while the trial
 * button sets up a partner and switches to the fight scene. DealCallback reports whether both
 * ZhaoXin purchase flags are set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UINewActZhaoXin1 : UIWindow
{
    public Button m_BuyBtn;             //购买按钮
    public Button m_CloseBtn;           //关闭按钮
    public Button m_ShiWanBtn;          //试玩按钮
    public Text m_ValueNew;             //新的价格
    public Text m_ValueOld;             //老的价格
    public GameObject m_BuyIcon1;       //带计费选择的购买按钮
    public GameObject m_BuyIcon2;       //不带计费的购买按钮
    public Text m_ConfirmTip;          //计费系统的按钮文本提示

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_ZhaoXin1;
        windowType = WindowType.Normal;

        EventTriggerListener.Get(m_CloseBtn.gameObject).onClick = OnCloseClick;
        EventTriggerListener.Get(m_BuyBtn.gameObject).onClick = OnBuyClick;
        EventTriggerListener.Get(m_ShiWanBtn.gameObject).onClick = OnShiWanClick;
    }


    private void OnEnable()
    {
        DelegateEventHandle.OnNewActGainNormal += OnUpdate;
        // Both subscriptions are removed in OnDisable, so only an enabled window refreshes or
        // hides on these events.
        DelegateEventHandle.OnResUpdate += OnResUpdate;
    }

    private void OnDisable()
    {
        DelegateEventHandle.OnNewActGainNormal -= OnUpdate;
        DelegateEventHandle.OnResUpdate -= OnResUpdate;
    }

    private void OnResUpdate()
    {
        OnShow();
    }


    private void OnUpdate()
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }

    public override void OnShow()
    {
        // Hiding within a second of a buy tap stops ReActiveBtn, so the button comes back here.
        m_BuyBtn.interactable = true;
        // Exactly one of the two buy icons is visible, chosen by the billing switch.
        m_BuyIcon1.SetActive(Global.NewJiFeiSwitch);
        m_BuyIcon2.SetActive(!Global.NewJiFeiSwitch);
        m_ConfirmTip.gameObject.SetActive(Global.NewJiFeiSwitch);
        
        // The new price shown is the diamondPrice field, and the tip below is built from that same
        // value.
        DataCharging dc = DataCache.getChargeItemById(125);
        m_ValueOld.text = dc.listCost;
        m_ValueNew.text = dc.diamondPrice.ToString();


        if (Global.NewJiFeiSwitch)
        {
            m_ConfirmTip.text = ToolUtility.GetJiFeiTip(dc.diamondPrice);
        }
     
    }

    void OnShiWanClick(GameObject go)
    {
        // Source and partner are stored on shared singletons before ChangeScene runs, so they are
        // already set when the fight scene loads.
        GameSystem.Instance.mClient.LastShiWanFrom = ShiWanFromType.ZhaoXin1;
        PlayerSelf.Instance.SetPartnerForShiWan(Global.ZhaoXId);
        ToolUtility.ChangeScene(30001, Global.FightScene, "Loading");
    }

    void OnCloseClick(GameObject go)
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }

    void OnBuyClick(GameObject go)
    {
        m_BuyBtn.interactable = false;
        StartCoroutine(ReActiveBtn(1.0f));
        GameBrain.Instance.NewActZhaoXin1Buy();
    }

    IEnumerator ReActiveBtn(float time)
    {
        yield return new WaitForSeconds(time);
        m_BuyBtn.interactable = true;
    }


    public override void DealCallback()
    {
        // Runs only when a callback was registered, and passes mCallbackData along unchanged.
        if (mCallback != null)
        {
            // mDiyStr is "BuySuccess" only when both mNewActivityZhaoXBuy2 and
            // mNewActivityZhaoXBuy3 are true; either one alone gives "NoBuy".
            UIWindowManager.CallbackData data = new UIWindowManager.CallbackData 
            {
                mWinId = WinId,
                mDiyStr = (PlayerSelf.Instance.mNewActivityZhaoXBuy2 && PlayerSelf.Instance.mNewActivityZhaoXBuy3) ? "BuySuccess" : "NoBuy",
                mData = mCallbackData
            };
            mCallback(data);
        }
    }


}
