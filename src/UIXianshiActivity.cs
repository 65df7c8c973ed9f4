/*
 * Window with a close button and a recharge button; recharge calls GameBrain.XianshiActivity(6),
 * and the update event is subscribed only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIXianshiActivity : UIWindow {
    //关闭按钮
    public Button mCloseBtn;
    //充值按钮
    public Button mRechargeBtn;
    public override void InitWindowOnAwake() {
        windowId    = WindowID.WindowID_Xianshi;
        windowType  = WindowType.Normal;

        //购买按钮
        EventTriggerListener.Get(mRechargeBtn.gameObject).onClick = OnRechargeClick;
        //关闭按钮
        EventTriggerListener.Get(mCloseBtn.gameObject).onClick = OnCloseClick;
    }
    void OnEnable()
    {
        DelegateEventHandle.OnXianshiUpdate += OnXianshiHandle;
    }

    void OnDisable()
    {
        DelegateEventHandle.OnXianshiUpdate -= OnXianshiHandle;
    }
    void OnXianshiHandle(bool success)
    {
        
    }
    void OnCloseClick(GameObject go)
    {
        // Plays the close sound before asking the manager to hide this window by its id.
        AudioManager.Instance.PlayEffectAudio("close", 1.0f);
        UIWindowManager.Instance.HideUIWindow(WinId);
    }
    void OnRechargeClick(GameObject go)
    {
        GameBrain.Instance.XianshiActivity(6);
    }
}
