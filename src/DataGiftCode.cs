/// <summary>
/// 兑换码表 giftCode 的一行
/// </summary>
public class DataGiftCode
{
    public int id;
    public string code;
    public int editId;             // 兑换得到的道具
}
