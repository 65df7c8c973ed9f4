/*
 * Sends bag changes to registered listeners in three kinds: a plain refresh, a prop used (by its
 * id), or props gained together with gold and diamond amounts. Each method hands NotifyBase a
 * lambda that calls the matching Listener method.
 */
using System.Collections.Generic;

/// <summary>
/// 背包变化通知: 刷新, 道具使用, 获得道具
/// </summary>
public class BackPackUpdateNotify : NotifyBase<BackPackUpdateNotify, BackPackUpdateNotify.Listener>
{
    public interface Listener
    {
        void OnBackPackUpdate();
        void OnPropsUsed(int eid);
        void OnPropsGainNotify(List<Item> itemList, int gold, int diamond);
    }

    public void NotifyBackPackUpdate()
    {
        Notify(l => l.OnBackPackUpdate());
    }

    public void NotifyPropsUsed(int eid)
    {
        Notify(l => l.OnPropsUsed(eid));
    }

    public void NotifyPorpsGain(List<Item> itemList, int gold, int diamond)
    {
        Notify(l => l.OnPropsGainNotify(itemList, gold, diamond));
    }
}
