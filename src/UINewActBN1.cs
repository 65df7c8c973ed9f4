/*
 * Runs a purchase window for one activity item. Each show reads a fixed charge entry for the old
 * and new price and uses Global.NewJiFeiSwitch to pick which buy button to show. While enabled, it
 * refreshes on resource updates and hides when the activity gain event fires. Buying calls the
 * game brain and locks the buy button for one second. Trying switches to the fight scene, and
 * DealCallback reports whether both purchase flags are set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UINewActBN1 : UIWindow
{
    public Button m_CloseBtn;
    public Button m_BuyBtn;
    public Button m_ShiWanBtn;
    public Button m_ConfirmBtn;
    public Text m_OldPrice;
    public Text m_NewPrice;
    public Text m_ConfirmTip;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_BianNv1;
        windowType = WindowType.Normal;

        EventTriggerListener.Get(m_CloseBtn.gameObject).onClick = OnCloseClick;
        EventTriggerListener.Get(m_BuyBtn.gameObject).onClick = OnBuyClick;
        EventTriggerListener.Get(m_ShiWanBtn.gameObject).onClick = OnShiWanClick;
        EventTriggerListener.Get(m_ConfirmBtn.gameObject).onClick = OnBuyClick;
    }

    void OnEnable()
    {
        // Pairing with OnDisable keeps both handlers attached only while the object is enabled.
        DelegateEventHandle.OnNewActGainNormal += OnUpdate;
        DelegateEventHandle.OnResUpdate += OnResUpdate;
    }

    void OnDisable()
    {
        DelegateEventHandle.OnNewActGainNormal -= OnUpdate;
        DelegateEventHandle.OnResUpdate -= OnResUpdate;
    }

    void OnResUpdate()
    {
        OnShow();
    }

    void OnUpdate()
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }

    public override void OnShow()
    {
        // Hiding within a second of a buy tap stops ReActiveBtn, so the button comes back here.
        m_BuyBtn.interactable = true;
        DataCharging data = DataCache.getChargeItemById(122);
        m_OldPrice.text = data.listCost;
        m_NewPrice.text = data.diamondPrice.ToString();

        // With the switch on, the direct buy button and price tip show; with it off, only the
        // confirm button shows. Both buttons lead to OnBuyClick.
        m_BuyBtn.gameObject.SetActive(Global.NewJiFeiSwitch);
        m_ConfirmBtn.gameObject.SetActive(!Global.NewJiFeiSwitch);
        m_ConfirmTip.gameObject.SetActive(Global.NewJiFeiSwitch);

        if (Global.NewJiFeiSwitch)
        {
            m_ConfirmTip.text = ToolUtility.GetJiFeiTip(data.diamondPrice);
        }
    }

    void OnCloseClick(GameObject go)
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }
    void OnBuyClick(GameObject go)
    {
        // Locks m_BuyBtn even when the tap came from m_ConfirmBtn.
        m_BuyBtn.interactable = false;
        StartCoroutine(ReActiveBtn(m_BuyBtn, 1.0f));

        GameBrain.Instance.NewActBianNv1Buy();
    }
    void OnShiWanClick(GameObject go)
    {
        // Records where the trial started before the scene change.
        GameSystem.Instance.mClient.LastShiWanFrom = ShiWanFromType.BianNv1;

        PlayerSelf.Instance.SetPartnerForShiWan(Global.BianNId);

        ToolUtility.ChangeScene(30001, Global.FightScene, "Loading");
    }

    IEnumerator ReActiveBtn(Button btn, float time)
    {
        yield return new WaitForSeconds(time);
        btn.interactable = true;
    }

    public override void DealCallback()
    {
        if (mCallback != null)
        {
            UIWindowManager.CallbackData data = new UIWindowManager.CallbackData();
            data.mWinId = WinId;
            data.mData = mCallbackData;
            // BuySuccess needs both purchase flags to be true; if either is false, the result is
            // NoBuy.
            if (PlayerSelf.Instance.mNewActivityBNvBuy2 && PlayerSelf.Instance.mNewActivityBNvBuy3)
            {
                data.mDiyStr = "BuySuccess";
            }
            else
            {
                data.mDiyStr = "NoBuy";
            }

            mCallback(data);
        }
    }
}
