/// <summary>
/// 七日签到表 sign 的一行; id 1-7 为首周, 8-14 为之后各周
/// </summary>
public class DataSign
{
    public int id;
    public string icon;
    public string rewardName;
    public string rewardValue;
    public string rewardNum;
    public int gainGold;
    public int gainDiamond;
    public string gainGoods;
    public int gainHero;
    public int gainEquip;
}
