/// <summary>
/// 装备部位, the equip table's partType column.
/// </summary>
public enum EPartType
{
    Toukui = 1, //头盔
    Wuqi = 2,   //武器
    Kaijia = 3, //铠甲
    Jiezhi = 4, //戒指
}
