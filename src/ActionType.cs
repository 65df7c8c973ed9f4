/// <summary>
/// 伤害飘字的类型
/// </summary>
public enum ActionType
{
    ReduceHp,   //扣血
    CritHp,     //暴击扣血
    Shanbi,     //闪避
}
