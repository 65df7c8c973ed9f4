/// <summary>
/// 充值表 recharge 的一行
/// </summary>
public class DataRecharge
{
    public int id;
    public int coinType;           // 0 金币 1 钻石
    public int coinNum;
    public int price;              // 元
    public int icon;               // 图标序号
}
