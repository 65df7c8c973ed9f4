/*
 * A popup that shows two text lines and reports which button closed it. InitContent stores the
 * message's callback and payload. Either button hides the window first, then calls the callback
 * with OKString or CancelString plus the stored payload.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMessageBox : UIWindow
{
    public class CallbackData
    {
        public string mResult;
        public object mData;
    }

    public delegate void Callback(CallbackData data);

    public class Message
    {
        public string mContext2;
        public string mContext1;
        public System.Object mData;
        public Callback mCallback;
    }

    public Text mContent2;
    public Text mContent1;
    public Button mBtnOk;
    public Button mBtnCancel;

    public GameObject mOkIconNormal;
    public GameObject mOkIconBuy;

    /// <summary>
    /// These are static, so changing them alters the result strings of every message box.
    /// </summary>
    public static string OKString = "Ok";
    public static string CancelString = "Cancel";

    private Callback mMsgCallback;
    private System.Object mMsgData;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_MessageBox;
        windowType = WindowType.Popup;

        EventTriggerListener.Get(mBtnOk.gameObject).onClick = OnButtonOk;
        EventTriggerListener.Get(mBtnCancel.gameObject).onClick = OnButtonCancel;
    }

    public void InitContent(Message msg, bool isBuy = false)
    {
        // A null message keeps the texts, callback and payload from the previous use.
        if (msg != null)
        {
            mContent2.text = msg.mContext2;
            mContent1.text = msg.mContext1;
            mMsgCallback = msg.mCallback;
            mMsgData = msg.mData;
        }

        // Exactly one OK icon is active; the buy icon shows only when the switch is on and isBuy
        // is true.
        mOkIconBuy.SetActive(Global.NewJiFeiSwitch && isBuy);
        mOkIconNormal.SetActive(!Global.NewJiFeiSwitch || !isBuy);
    }

    public void OnButtonOk(GameObject go)
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
        // With no callback, the buttons just close the box.
        if (null != mMsgCallback)
        {
            CallbackData data = new CallbackData();
            data.mResult = OKString;
            data.mData = mMsgData;
            mMsgCallback(data);
        }
    }

    public void OnButtonCancel(GameObject go)
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
        if (null != mMsgCallback)
        {
            CallbackData data = new CallbackData();
            data.mResult = CancelString;
            data.mData = mMsgData;
            mMsgCallback(data);
        }
    }
}
