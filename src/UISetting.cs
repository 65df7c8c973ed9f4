/*
 * Settings window whose state lives in Global. OnShow syncs the music marker and the About section
 * from Global flags. The music button flips Global.BGMSwitch and pauses or resumes background
 * music to match, and the exchange button passes a non-empty code to GameBrain.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设置界面: 兑换码兑换, 背景音乐开关, 关于(Global.isShowAbout 打开时才显示)
/// </summary>
public class UISetting : UIWindow
{
    public InputField m_CodeInput;
    public Button m_ExchangeBtn;
    public Button m_MusicBtn;
    public GameObject m_MusicOn;        // 音乐开着时显示的标记
    public GameObject m_About;
    public Button m_CloseBtn;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_Setting;
        windowType = WindowType.Normal;

        EventTriggerListener.Get(m_ExchangeBtn.gameObject).onClick = OnExchangeClick;
        EventTriggerListener.Get(m_MusicBtn.gameObject).onClick = OnMusicClick;
        EventTriggerListener.Get(m_CloseBtn.gameObject).onClick = OnCloseClick;
    }

    public override void OnShow()
    {
        m_MusicOn.SetActive(Global.BGMSwitch);
        m_About.SetActive(Global.isShowAbout);
    }

    void OnExchangeClick(GameObject go)
    {
        string code = m_CodeInput.text;
        // An empty field shows a tip and never reaches GameBrain; whitespace-only text counts as
        // not empty and is sent.
        if (string.IsNullOrEmpty(code))
        {
            SystemTip.Instance.Display("请输入兑换码");
            return;
        }
        GameBrain.Instance.ECodeExchange(code);
    }

    void OnMusicClick(GameObject go)
    {
        Global.BGMSwitch = !Global.BGMSwitch;
        if (Global.BGMSwitch)
        {
            AudioManager.Instance.ResumeBGM();
        }
        else
        {
            AudioManager.Instance.PauseBGM();
        }
        // Refreshing the marker here keeps it in step with the flag without reopening the window.
        m_MusicOn.SetActive(Global.BGMSwitch);
    }

    void OnCloseClick(GameObject go)
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }
}
