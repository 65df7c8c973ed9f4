/// <summary>
/// 技能类型，取技能表的 skillType
/// </summary>
public enum SkillType
{
    PhysicalAtk,    //普通攻击
    BaPing,         //霸屏技能
}
