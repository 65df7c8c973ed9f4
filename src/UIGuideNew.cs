/*
 * Popup that shows the description of the current guide step.
 */
using UnityEngine.UI;

/// <summary>
/// 新手引导界面：显示当前步骤的说明（步骤随窗口数据传入）；步骤由点击目标或本界面结束
/// </summary>
public class UIGuideNew : UIWindow
{
    public Text mDes;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_GuideNew;
        windowType = WindowType.Popup;
    }

    // 界面已显示时新步骤只替换窗口数据，所以每帧按当前步骤刷新说明
    void Update()
    {
        // If the window data isn't a GuideItemNew, the last description stays on screen.
        GuideItemNew item = mCallbackData as GuideItemNew;
        if (item != null)
        {
            mDes.text = item.m_Des;
        }
    }
}
