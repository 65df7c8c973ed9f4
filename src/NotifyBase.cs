/*
 * Generic base for listener-style notifiers. T is the concrete notifier, created lazily as the
 * shared Instance, and L is its listener interface. Subclasses wrap Notify in typed calls over the
 * listener list.
 */
using System.Collections.Generic;

/// <summary>
/// 监听者式通知的公共部分: 单例, 监听者列表, 逐个通知
/// </summary>
public class NotifyBase<T, L> where T : new()
{
    private static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }

    private List<L> mListeners = new List<L>();

    public void AddListener(L listener)
    {
        // A listener that is already registered is not added again, so each one is called once per
        // Notify.
        if (!mListeners.Contains(listener))
        {
            mListeners.Add(listener);
        }
    }

    public void RemoveListener(L listener)
    {
        mListeners.Remove(listener);
    }

    // 遍历副本, 监听者在回调中移除自己也不影响其他监听者
    protected void Notify(System.Action<L> call)
    {
        foreach (L listener in mListeners.ToArray())
        {
            call(listener);
        }
    }
}
