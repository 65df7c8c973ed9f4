/*
 * Base for UI panels. Awake calls the overridable OnAwake, subclasses fill in the show, prepared
 * and hide hooks, and OnAnimComplete passes this panel and its isStart flag to UIManager.
 */
using UnityEngine;

public class UIBase : MonoBehaviour
{
    public Animator      m_Animator;
    protected UICallback m_UICallback;

    public WindowType    m_UiType;
    public WindowID      m_UiId;

    void Awake()
    {
        this.OnAwake();
    }

    //UIBase 初始化
    public virtual void OnAwake(){}
    //UIBase 显示
    public virtual void OnShow() { }
    //UIBase 已经显示
    public virtual void OnPrepared() { }
    //UIBase 隐藏
    public virtual void OnHide() { }
    //UIBase 动画结束
    public void OnAnimComplete(bool isStart)
    {
        UIManager.Instance.UIAnimComplete(this, isStart);
    }
}
