/// <summary>
/// UIManager 队列中的请求类型; Show 必须是默认值
/// </summary>
public enum UIEventType
{
    Show = 0,
    Hide = 1,
}
