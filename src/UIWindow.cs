/*
 * Base class for windows driven by UIWindowManager. Awake calls InitWindowOnAwake so each subclass
 * can set its id, type and listeners. DoShowUI stores the callback, then activates the object,
 * restarts any enabled legacy Animation and calls OnShow. DoHideUI calls OnHide, deactivates the
 * object and passes the window id and stored data to the callback. isShown keeps repeated show or
 * hide calls from running these steps twice.
 */
using UnityEngine;
using System.Collections;

public class UIWindow : MonoBehaviour
{
    //是否显示
    public bool isShown { get; private set; }
    //ID
    protected WindowID windowId;
    public WindowID WinId
    {
        get { return windowId; }
    }
    //类型
    protected WindowType windowType;
    public WindowType WinType
    {
        get { return windowType; }
    }
    //回调函数
    protected UIWindowManager.Callback mCallback;
    //回调函数的参数
    protected System.Object mCallbackData;
    //是否已获得全部数据
    public bool IsDataOk { get; private set; }
    //是否已播放动画									
    public bool IsAnimationOk { get; private set; }	

    #region 生命周期
    public virtual void InitWindowOnAwake()
    {
    }

    void Awake()
    {
        InitWindowOnAwake();
    }

    // Update is called once per frame
    void Update()
    {
    }
    #endregion

    #region 显示函数
    //显示窗口，回调
    public void DoShowUI(UIWindowManager.Callback callback, System.Object data)
    {
        // The callback and data are replaced on every call, even when the window is already shown.
        mCallback = callback;
        mCallbackData = data;

        if (!isShown)
        {
            isShown = true;
            DoShowAnimation();
            OnShow();
        }
    }
    //播放动画
    public virtual void DoShowAnimation()
    {
        // Rewind before Play restarts the animation from its start on each show.
        StopAllCoroutines();
        gameObject.SetActive(true);
        Animation animation = GetComponent<Animation>();

        if (animation != null && animation.enabled == true)
        {
            animation.Rewind();
            animation.Play();
        }
    }

    public virtual void OnShow()
    {

    }

    public virtual void OnShow(System.Object data)
    {
    }
    #endregion

    #region 隐藏函数
    public void DoHideUI()
    {
        if (isShown)
        {
            isShown = false;
            // OnHide runs while the object is still active, and the callback runs only after it is
            // deactivated.
            OnHide();
            gameObject.SetActive(false);
            DealCallback();
        }
    }

    public virtual void OnHide()
    {
    }
    //处理回调
    public virtual void DealCallback()
    {
        if (mCallback != null)
        {
            // The callback receives the window id with whatever data was passed to DoShowUI.
            UIWindowManager.CallbackData data = new UIWindowManager.CallbackData();
            data.mWinId		= WinId;
            data.mData		= mCallbackData;
            
            mCallback(data);
        }
    }
    //等待一帧再隐载
    IEnumerator RealHide()
    {
        yield return new WaitForEndOfFrame();
        gameObject.SetActive(false);
        
    }
    public void OnAnimationComplete(bool isStartAni)
    {
        // Marks the animation as done before telling the manager which animation, opening or not,
        // finished.
        IsAnimationOk = true;
        UIWindowManager.Instance.UIAnimationComplete(this, isStartAni);
    }
    #endregion
}
