/// <summary>
/// 充值活动
/// </summary>
public enum RActivityType
{
    JSJueXing, //剑圣觉醒
    BuffGift,  //战斗强化
    EquipGift, //装备礼包
}
