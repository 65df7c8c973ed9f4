/*
 * Plain window that registers as WindowID_KeFu and hides itself through UIWindowManager when the
 * mTouch image is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIKeFu : UIWindow
{
    public Image mTouch;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_KeFu;
        windowType = WindowType.Normal;

        EventTriggerListener.Get(mTouch.gameObject).onClick = OnTouchClick;
    }

    void OnTouchClick(GameObject go)
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }
}
