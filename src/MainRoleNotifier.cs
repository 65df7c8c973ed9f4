/*
 * Broadcasts main-role level and VIP changes to registered listeners. AddListener skips
 * duplicates, and each Notify method calls the matching callback on every non-null listener in the
 * order they were added.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainRoleNotifier
{

    static MainRoleNotifier instance;
    /// <summary>
    /// Enumerated by foreach, so adding or removing listeners from inside a callback throws
    /// InvalidOperationException.
    /// </summary>
    public List<Listener> listeners = new List<Listener>();
    public MainRoleNotifier() { }

    public static MainRoleNotifier Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MainRoleNotifier();
            }
            return instance;
        }
    }

    public void AddListener(Listener listener)
    {
        if (listeners.Contains(listener) == false)
        {
            listeners.Add(listener);
        }
    }

    public void RemoveListener(Listener listener)
    {
        // Removing a listener that is not registered does nothing.
        listeners.Remove(listener);
    }

    /// <summary>
    /// Passes the old and new level through unchanged; listeners compare them themselves.
    /// </summary>
    public void NotifyLevelChange(int oldL, int newL)
    {
        foreach (Listener listener in listeners)
        {
            if (listener != null)
            {
                listener.OnLevelChange(oldL, newL);
            }
        }
    }

    public void NotifyVipChange(Role role)
    {
        foreach (Listener listener in listeners)
        {
            if (listener != null)
            {
                listener.OnVipChange(role);
            }
        }
    }

    /// <summary>
    /// Implemented by anything that wants main-role level or VIP updates; register it with
    /// AddListener.
    /// </summary>
    public interface Listener
    {
        void OnLevelChange(int oldLevel, int newLevel);

        void OnVipChange(Role role);
    }
}
