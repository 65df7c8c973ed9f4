/*
 * A three-button popup that reports back to its caller which button was pressed. InitContent has
 * to run before any click: it sets both texts and stores the callback and data that Close later
 * hands back inside a CallbackData.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 试玩英雄对话框：试玩、获取或取消
/// </summary>
public class UIShiWanBox : UIWindow
{
    /// <summary>
    /// mResult 为 ShiWString、OKString 或 CancelString，表示点了哪个按钮
    /// </summary>
    public class CallbackData
    {
        public string mResult;
        public object mData;
    }

    public delegate void Callback(CallbackData data);

    public Text mContent1;
    public Text mContent2;
    public Button mBtnShiWan;
    public Button mBtnOk;
    public Button mBtnCancel;

    /// <summary>
    /// Callers compare mResult against these strings to tell the buttons apart.
    /// </summary>
    public static string ShiWString = "ShiWan";
    public static string OKString = "Ok";
    public static string CancelString = "Cancel";

    private Callback mCallback;
    private System.Object mData;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_ShiWanBox;
        windowType = WindowType.Popup;

        EventTriggerListener.Get(mBtnShiWan.gameObject).onClick = OnButtonShiWan;
        EventTriggerListener.Get(mBtnOk.gameObject).onClick = OnButtonOk;
        EventTriggerListener.Get(mBtnCancel.gameObject).onClick = OnButtonCancel;
    }

    public void InitContent(string context1, string context2, Callback callback, System.Object data)
    {
        mContent1.text = context1;
        mContent2.text = context2;
        mCallback = callback;
        mData = data;
    }

    void OnButtonShiWan(GameObject go)
    {
        Close(ShiWString);
    }

    void OnButtonOk(GameObject go)
    {
        Close(OKString);
    }

    void OnButtonCancel(GameObject go)
    {
        Close(CancelString);
    }

    // 先关闭再回调，回调里可能切换场景
    void Close(string result)
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
        // With no callback set, a click just closes the window without reporting.
        if (null != mCallback)
        {
            CallbackData data = new CallbackData();
            data.mResult = result;
            // The data passed back is whatever InitContent stored, unchanged.
            data.mData = mData;
            mCallback(data);
        }
    }
}
