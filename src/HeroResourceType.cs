/// <summary>
/// 英雄获取途径, the hero table's resourceType column (HeroManager: 2 check-in count, 3 stage id).
/// </summary>
public enum HeroResourceType
{
    Buy = 0,       //钻石购买
    ChouJiang = 1, //抽奖
    Mark = 2,      //签到
    Fb = 3,        //副本
}
