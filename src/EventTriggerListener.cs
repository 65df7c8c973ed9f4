/*
 * Turns Unity pointer callbacks on a UI element into assignable delegates, each called with the
 * element's GameObject. Get reuses an existing component or adds one, so repeated calls share one
 * set of delegates. A pointer down starts a press timer that Update advances; a pointer up or exit
 * stops it, so dragging off the element ends a long press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 挂在界面元素上, 把指针事件转成委托: 点击, 按下, 抬起, 移出, 长按(按住超过判定时间后按间隔重复)
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onUp;
    public VoidDelegate onExit;
    public VoidDelegate onLongPressed;

    private float mLongPressJudge = 1f;
    private float mLongPressInterval = 0.2f;
    private bool mPressed;
    private float mPressTime;
    private float mNextLongPress;

    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void SetLongPressData(float judge, float interval)
    {
        mLongPressJudge = judge;
        mLongPressInterval = interval;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null) onClick(gameObject);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        mPressed = true;
        mPressTime = 0;
        // The first long press fires once the hold reaches mLongPressJudge, then every
        // mLongPressInterval; with 1 and 0.2 that is at 1.0, 1.2 and 1.4 seconds. New values from
        // SetLongPressData take effect at the next press.
        mNextLongPress = mLongPressJudge;
        if (onDown != null) onDown(gameObject);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        mPressed = false;
        if (onUp != null) onUp(gameObject);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mPressed = false;
        if (onExit != null) onExit(gameObject);
    }

    void Update()
    {
        if (!mPressed)
        {
            return;
        }
        mPressTime += Time.deltaTime;
        if (mPressTime >= mNextLongPress)
        {
            // Fires at most once per frame; after a long frame the missed firings catch up one per
            // frame.
            mNextLongPress += mLongPressInterval;
            if (onLongPressed != null) onLongPressed(gameObject);
        }
    }
}
