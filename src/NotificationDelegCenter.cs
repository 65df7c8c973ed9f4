/*
 * Lazily created singleton that maps each event name to one multicast delegate. Adding a listener
 * combines it into that delegate, dispatch calls every combined listener with the same data, and
 * removal drops all listeners of the name at once.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 按事件名派发通知, 一个事件名可有多个监听函数
/// </summary>
public class NotificationDelegCenter
{
    private static NotificationDelegCenter instance;

    private Dictionary<string, Action<Notification>> mListeners = new Dictionary<string, Action<Notification>>();

    public static NotificationDelegCenter getInstance()
    {
        if (instance == null)
        {
            instance = new NotificationDelegCenter();
        }
        return instance;
    }

    public void addEventListener(string eventName, Action<Notification> listener)
    {
        Action<Notification> cur;
        mListeners.TryGetValue(eventName, out cur);
        // For a new name cur stays null, and null plus the listener is just the listener. Adding
        // the same listener twice makes it run twice.
        mListeners[eventName] = cur + listener;
    }

    // 移除该事件名的全部监听
    public void removeEventListener(string eventName)
    {
        mListeners.Remove(eventName);
    }

    public void dispatchEvent(string eventName, Notification data)
    {
        Action<Notification> listener;
        if (mListeners.TryGetValue(eventName, out listener))
        {
            listener(data);
        }
    }
}
