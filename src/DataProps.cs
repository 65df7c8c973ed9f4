/// <summary>
/// 道具表 props 的一行
/// </summary>
public class DataProps
{
    public int id;
    public string name;
    public string icon;
    public string des;
    public int quality;
    public int type;               // 大类 ItemBigType
    public int subType;            // 材料: 0 经验药 1 强化材料
    public int price;              // 出售价格
    public bool canSell;
    public bool canUse;
    public int useLevel;
    public string gain;            // 使用获得, "id,数量;id,数量"
    public int gainGold;
    public int gainDiamond;
    public int gainExp;
    public int buffId;
    public float useCd;
    public string source;          // 产出关卡, 逗号分隔
}
