/// <summary>
/// 一次攻击的结果
/// </summary>
public enum BattleHitResultType
{
    Normal,     //普通命中
    Crit,       //暴击
    Miss,       //闪避
}
