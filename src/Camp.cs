/// <summary>
/// 阵营常量：中立阵营不属于任何一方，与谁都不互相攻击
/// </summary>
public static class Camp
{
    public const RoleCamp Neutral = 0;
}
