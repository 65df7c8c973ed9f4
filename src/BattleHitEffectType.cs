/// <summary>
/// 打击效果类型，取技能表的 hitEffect；0 表示没有受击反应
/// </summary>
public enum BattleHitEffectType
{
    None,
}
