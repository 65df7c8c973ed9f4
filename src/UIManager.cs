/*
 * Serialises the opening and closing of UI windows through a queue processed one event per frame.
 * ShowUI and HideUI only enqueue events. Update looks at the head event and starts it through
 * ProcessShowUI or ProcessHideUI, which mark it Process; it then waits until UIAnimComplete marks
 * it End before dequeuing it. Opened windows are parented under a Fixed, Normal or Popup root,
 * found by name after each level load, and tracked in UiOpenList, which the lookups by id or type
 * search. Showing a Normal window while another Normal one is open first queues a hide of the open
 * one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// One queued request; its state moves from None to Process to End as Update and the completion
/// callback advance it.
/// </summary>
public class UIEvent
{
    public UIEventType m_EventType;
    public UIEventState m_EventState;
    public WindowID m_Id;
    public object m_Data;
    public UICallback m_Callback;
}


public class UIManager : MonoBehaviour
{
    public GameObject UIRoot { get; private set; }
    private GameObject FixedUIWindowRoot;
    private GameObject NormalUIWindowRoot;
    private GameObject PopupUIWindowRoot;


    /// <summary>
    /// Only the head is worked on, so a long animation delays every request behind it.
    /// </summary>
    private Queue<UIEvent> uiEvents = new Queue<UIEvent>();
    /// <summary>
    /// Windows instantiated by ProcessShowUI; they are removed when a hide completes or by
    /// CloseAllUI.
    /// </summary>
    private List<UIBase> UiOpenList = new List<UIBase>();

    private static UIManager instance;
    public static UIManager Instance { get { return instance; } }

    /// <summary>
    /// The singleton points at whichever instance was enabled last and is cleared on disable.
    /// </summary>
    private void OnEnable()
    {
        instance = this;
    }

    private void OnDisable()
    {
        instance = null;
    }

    public void OnLevelWasLoaded(int level)
    {
        InitUiManager();
    }

    private void InitUiManager()
    {
        // Without a UI root, the old window roots and pending events are kept as they were.
        UIRoot  = GameObject.Find(Global.UIRoot);
        if (UIRoot == null)
        {
            return;
        }
        FixedUIWindowRoot = GameObject.Find(Global.UIFixedRoot);
        NormalUIWindowRoot = GameObject.Find(Global.UINormalRoot);
        PopupUIWindowRoot = GameObject.Find(Global.UIPopupRoot);

        uiEvents.Clear();
    }

    private UIBase GetSameTypeUi(WindowType type)
    {
        // Returns the first open window of that type, or null.
        return UiOpenList.Find((UIBase s) => { return s.m_UiType == type; });
    }

    private bool CheckUiExist(WindowID id)
    {
        UIBase ui = UiOpenList.Find((UIBase s) => { return s.m_UiId == id; });
        return ui != null;
    }

    private UIBase GetUiById(WindowID id)
    {
        return UiOpenList.Find((UIBase s) => { return s.m_UiId == id; });
    }

    public void ShowUI(WindowID uiId, object data = null, UICallback callback = null)
    {
        DataUi dataUi = DataCache.GetUiDataById((int)uiId);
        if (dataUi == null)
        {
            return;
        }

        // Only Normal windows replace each other; for Fixed and Popup windows, the only check is
        // against an open window with the same id.
        if (dataUi.type == (int)WindowType.Normal)
        {
            UIBase ui = GetSameTypeUi((WindowType)dataUi.type);
            if (ui != null)
            {
                // For example, with Normal window A open and B requested, the queue becomes Hide A
                // then B, so A finishes closing before B is created.
                uiEvents.Enqueue(new UIEvent()
                {
                    m_EventType = UIEventType.Hide,
                    m_Id = ui.m_UiId
                });
                uiEvents.Enqueue(new UIEvent()
                {
                    m_Id = uiId,
                    m_Data = data,
                    m_Callback = callback
                });
                return;
            }
        }

        // A window already open with this id is not queued again; requests still waiting in the
        // queue are not checked.
        if (!CheckUiExist(uiId))
        {
            uiEvents.Enqueue(new UIEvent()
            {
                m_Id = uiId,
                m_Data = data,
                m_Callback = callback
            });
        }
    }

    public void HideUI(WindowID uiId)
    {
        UIBase ui = GetUiById(uiId);
        // Unity's object null check also treats a destroyed window as missing.
        if (!ui)
        {
            Debug.LogError(string.Format("UI (id = {0}) 不存在", uiId));
            return;
        }

        uiEvents.Enqueue(new UIEvent()
        {
            m_EventType = UIEventType.Hide,
            m_Id = uiId
        });
    }

    /// <summary>
    /// Destroys every tracked window at once, without end animations, and drops all pending events
    /// along with their callbacks.
    /// </summary>
    public void CloseAllUI()
    {
        foreach (var item in UiOpenList)
        {
            GameObject.Destroy(item.gameObject);
        }

        UiOpenList.Clear();
        uiEvents.Clear();
    }

    private void Update()
    {
        // One step per frame: a fresh head is started, a head in Process blocks, and a head in End
        // is dequeued, so the next event starts on the following frame.
        if (uiEvents.Count > 0)
        {
            UIEvent ue = uiEvents.Peek();
            if (ue.m_EventState == UIEventState.None)
            {
                if (ue.m_EventType == UIEventType.Show)
                {
                    ProcessShowUI(ue);
                }
                else if (ue.m_EventType == UIEventType.Hide)
                {
                    ProcessHideUI(ue);
                }
            }
            else
            {
                if (ue.m_EventState == UIEventState.Process)
                {
                    return;
                }
                if (ue.m_EventState == UIEventState.End)
                {
                    uiEvents.Dequeue();
                }
            }
        }
    }

    private void ProcessShowUI(UIEvent ue)
    {
        DataUi dataUi = DataCache.GetUiDataById((int)ue.m_Id);
        if (dataUi == null)
        {
            ue.m_EventState = UIEventState.End;
            return;
        }

        // Marking Process before loading keeps Update from starting this event again on the next
        // frame.
        ue.m_EventState = UIEventState.Process;

        GameObject prefab = Resources.Load(Global.UIPrefabPath + dataUi.prefab) as GameObject;
        if (prefab != null)
        {
            GameObject windowObject = UnityEngine.Object.Instantiate(prefab);
            if (windowObject != null)
            {
                UIBase ui = windowObject.GetComponent<UIBase>();
                if (null == ui)
                {
                    ue.m_EventState = UIEventState.End;
                    return;
                }
                ui.m_UiId = ue.m_Id;
                ui.m_UiType = (WindowType)dataUi.type;

                GameObject root = GetUIWindowRoot((WindowType)dataUi.type);
                Rect rect = root.GetComponent<RectTransform>().rect;

                RectTransform rt = windowObject.GetComponent<RectTransform>();
                rt.SetParent(root.GetComponent<RectTransform>());
                rt.anchoredPosition3D = Vector3.zero;
                rt.localScale = Vector3.one;
                rt.localEulerAngles = Vector3.zero;
                // Sizing to the root's rect makes the window fill its layer, and moving it to the
                // last sibling draws it above earlier windows in the same root.
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rect.width);
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rect.height);
                rt.SetAsLastSibling();

                // The window is registered before its animation, so lookups and a later hide can
                // find it.
                UiOpenList.Add(ui);

                Animator animator = ui.GetComponent<Animator>();
                // Without an animator or a start animation, completion is reported right away.
                if (animator != null && !string.IsNullOrEmpty(dataUi.startAni))
                {
                    UiAnimationSM ua = animator.GetBehaviour<UiAnimationSM>();
                    ua.OnUiAnimationComplete = ui.OnAnimComplete;
                    ua.PlayAnimation(dataUi.startAni, true, false);
                }
                else
                {
                    ui.OnAnimComplete(true);
                }
            }
        }
        else
        {
            ue.m_EventState = UIEventState.End;
        }
    }

    private void ProcessHideUI(UIEvent ue)
    {
        UIBase ui = GetUiById(ue.m_Id);
        if (ui == null)
        {
            ue.m_EventState = UIEventState.End;
            Debug.LogError(string.Format("UI (id = {0}) 不存在", ue.m_Id));
            return;
        }
        ue.m_EventState = UIEventState.Process;

        DataUi dataUi = DataCache.GetUiDataById((int)ue.m_Id);

        Animator animator = ui.GetComponent<Animator>();
        // With no end animation, the window goes straight to completion with isStart false.
        if (animator != null && !string.IsNullOrEmpty(dataUi.endAni))
        {
            UiAnimationSM ua = animator.GetBehaviour<UiAnimationSM>();
            ua.OnUiAnimationComplete = ui.OnAnimComplete;
            ua.PlayAnimation(dataUi.endAni, false, false);
        }
        else
        {
            ui.OnAnimComplete(false);
        }
    }

    public void UIAnimComplete(UIBase ui, bool isStart)
    {
        // Completion counts only when the head event belongs to this window; callbacks from other
        // windows are ignored.
        UIEvent ue = uiEvents.Peek();
        if (ue != null && ue.m_Id == ui.m_UiId)
        {
            ue.m_EventState = UIEventState.End;
            // 关闭动画结束: 移出列表并销毁
            if (!isStart)
            {
                UiOpenList.Remove(ui);
                Destroy(ui.gameObject);
            }
        }
    }

    private GameObject GetUIWindowRoot(WindowType type)
    {
        // Types other than the three listed fall back to the Normal root.
        GameObject go = NormalUIWindowRoot;
        switch (type)
        {
            case WindowType.Fixed:
                go = FixedUIWindowRoot;
                break;
            case WindowType.Normal:
                go = NormalUIWindowRoot;
                break;
            case WindowType.Popup:
                go = PopupUIWindowRoot;
                break;
        }

        return go;
    }
}
