/// <summary>
/// 计费点; each value is the id of its charge item (DataCache.getChargeItemById((int)payCode)).
/// </summary>
public enum PayCode
{
    /// <summary>
    /// Each value is used directly as a charge item id. Renumbering a member changes which item is
    /// charged, and the numbering has gaps.
    /// </summary>
    Gold2w = 101,
    Gold4w = 102,
    Gold9w = 103,
    Gold15w = 104,
    Gold40w = 105,
    Diamond20 = 106,
    Diamond45 = 107,
    Diamond96 = 108,
    Diamond160 = 109,
    Diamond450 = 110,
    BUFFGift = 111,     //战斗强化礼包
    JSEquip = 112,      //剑圣装备
    XianShi = 113,      //限时体验
    VIP = 114,
    OneYuan = 115,      //1元礼包
    GDGift = 116,       //限时体验传说道具礼包
    ChaoZhiStone = 119, //超值礼包1
    ChaoZhiTuzhi = 120, //超值礼包2
    ChaoZhiUp = 121,    //超值礼包3
    BianNvAll = 122,    //变女武 本体+装备
    BianNvE = 123,      //变女武 装备
    BianNvH = 124,      //变女武 本体
    ZhaoXinAll = 125,   //招馨 本体+装备
    ZhaoXinE = 126,     //招馨 装备
    ZhaoXinH = 127,     //招馨 本体
}
