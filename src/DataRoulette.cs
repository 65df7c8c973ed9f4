/// <summary>
/// 转盘表 roulette 的一格
/// </summary>
public class DataRoulette
{
    public int id;
    public int rouletteIndex;      // 转盘位置 1-14, 0 为不上转盘
    public string name;
    public int rouletteType;       // 1 金币 2 钻石 3 道具 4 英雄 5 装备
    public string rouletteId;
    public int num;
    public bool isRarity;
}
