/// <summary>
/// 发给状态机的消息，由当前状态的 OnMessage 处理
/// </summary>
public class Telegram
{
}
