/// <summary>
/// 转盘累计次数宝箱表 rouletteExBox 的一行
/// </summary>
public class DataRouletteExBox
{
    public int id;
    public int times;              // 本周抽奖次数达到后可开启
    public int gainGold;
    public int gainDiamond;
    public string gainGoods;
}
