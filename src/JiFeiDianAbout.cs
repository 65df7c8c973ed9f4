/// <summary>
/// 计费点: what happened in the current battle, deciding which gift is offered after it
/// (InitEnterBattle clears it). LastFailed stays from a lost battle until the next one passes its
/// death point.
/// </summary>
public class JiFeiDianAbout
{
    public static bool BuyBuffInThisBattle;
    public static bool DieInThisBattle;
    public static bool ReviveInThisBattle;
    public static bool LastFailed;

    public static void InitEnterBattle()
    {
        BuyBuffInThisBattle = false;
        DieInThisBattle = false;
        ReviveInThisBattle = false;
    }

    private static bool Offer()
    {
        return DieInThisBattle && !ReviveInThisBattle && NewActivityAbout.GetNewActPopAllowed();
    }

    //战斗强化礼包
    public static bool ShowBuffActivity()
    {
        return Offer() && !BuyBuffInThisBattle && !PlayerSelf.Instance.mRActivityBuffGift;
    }

    //剑圣装备礼包: 剑圣 fought
    public static bool ShowEquipActivity()
    {
        return Offer() && !PlayerSelf.Instance.mRActivityEquipGift && PlayerSelf.Instance.CheckHeroInLastFight(Global.JSId);
    }

    //剑圣觉醒: owned and not awakened
    public static bool ShowJueXingActivity()
    {
        return Offer() && !PlayerSelf.Instance.mRActivityJueXing && PlayerSelf.Instance.CheckCanJuexingJS() == 0;
    }
}
