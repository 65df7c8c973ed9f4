/*
 * Shows queued lobby tips one at a time. Every show and every confirm tap dequeues the next id
 * from LobbyDelayHandle and looks up its tip text. The window hides once an id has no tip data.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILobbyDelayHandle : UIWindow
{
    public Image m_CommonIcon;
    public Image m_JSIcon;
    public Text m_ContentDes;
    public Button m_Confirm;
    public Button m_CloseBtn;

    private int m_CurId;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_LobbyHandle;
        windowType = WindowType.Normal;

        EventTriggerListener.Get(m_Confirm.gameObject).onClick = OnConfirmClick;
        EventTriggerListener.Get(m_CloseBtn.gameObject).onClick = OnCloseClick;
    }

    public override void OnShow()
    {
        ShowLastTip();

        // OnShow reads m_CurId after ShowLastTip, so the guide is told this window is active
        // unless the freshly dequeued id is 1.
        if (m_CurId != 1)
        {
            GuideManagerNew.Instance.OnUIActive(name);
        }
    }

    void OnCloseClick(GameObject go)
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }

    void OnConfirmClick(GameObject go)
    {
        ShowLastTip();
    }

    void ShowLastTip()
    {
        m_CurId = LobbyDelayHandle.Instance.Dequeue();
        DataFuncOpenTip data = DataCache.GetFuncOpenTipById(m_CurId);
        if (data != null)
        {
            // Each of the first three format placeholders becomes a line break.
            m_ContentDes.text = string.Format(data.des, "\n", "\n", "\n");
        }
        else
        {
            UIWindowManager.Instance.HideUIWindow(WinId);
        }

        // Icons are toggled even on the hiding path; the JS icon appears only for PassGuide8, the
        // common icon otherwise.
        m_JSIcon.gameObject.SetActive(m_CurId == (int)ELobbyDelayEvent.PassGuide8);
        m_CommonIcon.gameObject.SetActive(m_CurId != (int)ELobbyDelayEvent.PassGuide8);
    }
}
