/*
 * A draw window that registers itself as the static Instance on awake, then sets its id and Normal
 * type. Only the close button is wired; it plays the close sound and hides the window by its fixed
 * id.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChouJiang : UIWindow
{

    public Button mCloseBtn;

    public Button mGoldOne;
    public Button mGoldTen;
    public Button mJewelOne;
    public Button mJewelTen;

    public static UIChouJiang Instance
    {
        get;
        private set;
    }
    public override void InitWindowOnAwake()
    {
        Instance = this;

        windowId = WindowID.WindowID_ChouJiang;
        windowType = WindowType.Normal;
        
        EventTriggerListener.Get(mCloseBtn.gameObject).onClick = OnCloseClick;
    }
    public override void OnShow()
    {
    }

    public override void OnHide()
    {
        
    }

    void OnCloseClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("close", 1.0f);
        UIWindowManager.Instance.HideUIWindow(WindowID.WindowID_ChouJiang);
	}
}
