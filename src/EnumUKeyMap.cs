/// <summary>
/// 战斗技能按钮的下标（PC键位 J K L U I O），none 为不对应普通键的必杀技按钮
/// </summary>
public enum EnumUKeyMap
{
    j,
    k,
    l,
    u,
    i,
    none,
}
