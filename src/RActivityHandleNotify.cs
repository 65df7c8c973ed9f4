/// <summary>
/// 充值活动结果的监听者(大厅实现)
/// </summary>
public class RActivityHandleNotify : NotifyBase<RActivityHandleNotify, RActivityHandleNotify.Listener>
{
    /// <summary>
    /// Listener contract; this notifier adds no typed Notify method of its own.
    /// </summary>
    public interface Listener
    {
        void OnRActivityUpdate(RActivityType type, bool success);
    }
}
