/// <summary>
/// 功能, keyed by FunctionManager as an int.
/// </summary>
public enum FunctionType
{
    None,
    CHAT,
    BAG,
    FRIEND,
    ACHIEVEMENT,
    SETTING,
    STATUS,
    PIFU,
    RONGLIAN,
    INTENSIFY,
    Accomplishment,
    Role,
    Skill,
    EquipStrength,
    EquipJinjie,
    EquipJinjieFull,
}
