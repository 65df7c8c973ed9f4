/// <summary>
/// 朝向（沿 z 轴）：Null 表示没有方向
/// </summary>
public enum Direction
{
    Null,
    Left,
    Right,
}
