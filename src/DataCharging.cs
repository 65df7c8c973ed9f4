/// <summary>
/// 计费点表 charging 的一行, id 即 PayCode
/// </summary>
public class DataCharging
{
    public int id;
    public string NameCN;
    public string contents;
    public int price;              // 分
    public float costPrice;        // 元
    public string listCost;        // 原价
    public int diamondPrice;
    public int rewardType;         // 1 金币 2 钻石 3 体力 4 礼包
    public string rewardNum;
    public int rewardMoney;        // 金币
    public int rewardGold;         // 钻石
    public string rewardId;        // 道具, "id,数量;id,数量"
    public int rewardHero;
    public string rewardEqiup;     // 装备id, 逗号分隔
}
