/*
 * Lets a new player pick whether to run the tutorial. Both buttons go through Choose, which writes
 * the choice into PlayerSelf, marks the choice as made, saves, and hides the window.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新玩家选择是否进行新手引导；关闭后大厅继续其弹窗流程
/// </summary>
public class UIGuideSwitch : UIWindow
{
    public Button mYesBtn;
    public Button mNoBtn;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_GuideSwitch;
        windowType = WindowType.Normal;

        EventTriggerListener.Get(mYesBtn.gameObject).onClick = OnYesClick;
        EventTriggerListener.Get(mNoBtn.gameObject).onClick = OnNoClick;
    }

    void OnYesClick(GameObject go)
    {
        Choose(true);
    }

    void OnNoClick(GameObject go)
    {
        Choose(false);
    }

    void Choose(bool start)
    {
        PlayerSelf.Instance.mGuideStart = start;
        PlayerSelf.Instance.m_GuideState = start ? GuideState.Ing : GuideState.Over;
        PlayerSelf.Instance.GuideSwitchChoosed = true;
        // Saving only after all three fields are set stores the choice and the made-choice flag
        // together.
        PlayerSelf.Instance.Save();
        UIWindowManager.Instance.HideUIWindow(WinId);
    }
}
