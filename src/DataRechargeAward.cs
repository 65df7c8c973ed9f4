/// <summary>
/// 充值奖励表 rechargeAward 的一行
/// </summary>
public class DataRechargeAward
{
    public int id;
    public int awardHero;
    public string awardEquip;      // 装备id, 逗号分隔
    public int forHero;
}
