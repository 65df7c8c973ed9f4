/// <summary>
/// 击飞过程的阶段
/// </summary>
public enum FlyState
{
    flying,
}
