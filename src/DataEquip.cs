/// <summary>
/// 装备表 equip 的一行
/// </summary>
public class DataEquip
{
    public int id;
    public string name;
    public string icon;
    public int quality;
    public int partType;
    /// <summary>
    /// Base level of the row: Equipment.InitById passes it with the piece's current Level into
    /// GameCalculate, and the Equipment(DataEquip) constructor starts a piece at it.
    /// </summary>
    public int level;
    public int levelMax;
    public int expneed;
    public float expRatio;
    public int hp;
    public float hpRatio;
    /// <summary>
    /// Read only for weapons (Wuqi); each part type uses just its own stat column.
    /// </summary>
    public int attakc;
    public float attackRatio;
    public int defense;
    public float defRatio;
    public float crit;
    public float critRatio;
    public int upId;               // 进阶后的装备, 0 为不能进阶
    public int upCL;               // 进阶材料
    public int upCLNum;
    public int upGold;
}
