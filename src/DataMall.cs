/// <summary>
/// 商城表 mall 的一行
/// </summary>
public class DataMall
{
    public int id;
    public string name;
    public int eid;                // 道具id
    public int count;
    public int price;
    public int coinType;           // 0 金币 1 钻石
}
