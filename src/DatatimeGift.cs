/// <summary>
/// 在线时长礼包表 timeGift 的一行, id 为第几档
/// </summary>
public class DatatimeGift
{
    public int id;
    public int fate;               // 需要在线的秒数
    public int gainGold;
    public int gainDiamond;
    public string gainGoods;
}
