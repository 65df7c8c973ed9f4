/// <summary>
/// NotificationDelegCenter 派发的事件数据基类
/// </summary>
public class Notification
{
}
