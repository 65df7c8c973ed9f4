/// <summary>
/// 副本类型, the stage table's fbType column; 0 is the main line, the others are the daily activity stages.
/// </summary>
public enum FBType
{
    Normal = 0,
    Exp = 1,
    Gold = 2,
    Equip = 3,
}
