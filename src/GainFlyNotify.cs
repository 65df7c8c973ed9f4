/*
 * Passes the items, gold and diamond to animate as a gain to the Listener objects, through
 * NotifyBase's Notify.
 */
using System.Collections.Generic;

/// <summary>
/// 获得物品的飞行表现通知
/// </summary>
public class GainFlyNotify : NotifyBase<GainFlyNotify, GainFlyNotify.Listener>
{
    public interface Listener
    {
        void OnGainFly(List<Item> items, int gold, int diamond);
    }

    public void NotifyGainFly(List<Item> items, int gold, int diamond)
    {
        Notify(l => l.OnGainFly(items, gold, diamond));
    }
}
