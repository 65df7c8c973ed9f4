/// <summary>
/// 道具大类, the bag's tabs in order; the props table's type column holds the value.
/// </summary>
public enum ItemBigType
{
    Daoju = 0,   //道具
    Cailiao = 1, //材料
    Tuzhi = 2,   //图纸
}
