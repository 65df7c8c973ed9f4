/// <summary>
/// VIP每日奖励表 vip 的一行
/// </summary>
public class DataVip
{
    public int id;
    public int gainGold;
    public string gainGoods;       // "id,数量"
}
