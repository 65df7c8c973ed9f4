/// <summary>
/// UIManager 队列中请求的状态: 未处理, 处理中(动画播放), 结束
/// </summary>
public enum UIEventState
{
    None = 0,
    Process = 1,
    End = 2,
}
