/// <summary>
/// 引导步骤的状态
/// </summary>
public enum GuideItemState
{
    Waiting,
    Ing,
    End,
}
