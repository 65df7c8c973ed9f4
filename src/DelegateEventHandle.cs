/*
 * Static events let any code raise game-wide notices without holding a reference to the listeners:
 * each notify method checks for subscribers and invokes its event with the given arguments, so
 * raising with no listeners does nothing. Subscribers add and remove handlers on the static events
 * themselves; being static, a handler stays attached until it is removed, which keeps its target
 * object reachable. Handlers run synchronously on the caller's thread in subscription order, so an
 * exception in one stops the rest and comes back out of the notify call.
 */
using System;

/// <summary>
/// 全局事件: 界面与战斗订阅 On* 事件, 逻辑层调用对应的通知函数
/// </summary>
public class DelegateEventHandle
{
    // 金币钻石等资源变化
    public static event Action OnResUpdate;
    public static void ResUpdateNotify()
    {
        // The null check is needed because an event with no handlers is null, and invoking it
        // would throw a NullReferenceException.
        if (OnResUpdate != null) OnResUpdate();
    }

    // 背包变化
    public static event Action OnBackpackUpdate;
    public static void BackpackUpdate()
    {
        if (OnBackpackUpdate != null) OnBackpackUpdate();
    }

    // 购买英雄结果
    public static event Action<int, bool> OnBuyHeroResult;
    /// <summary>
    /// Fired for both outcomes; eid and success are passed through untouched, so each subscriber
    /// must check success itself.
    /// </summary>
    public static void BuyHeroNotify(int eid, bool success)
    {
        if (OnBuyHeroResult != null) OnBuyHeroResult(eid, success);
    }

    // 每日刷新
    public static event Action OnDailyUpdate;
    public static void DailyUpdate()
    {
        if (OnDailyUpdate != null) OnDailyUpdate();
    }

    // 剧情结束
    public static event Action OnDramaFinish;
    public static void DramaFinish()
    {
        if (OnDramaFinish != null) OnDramaFinish();
    }

    // 装备强化
    public static event Action<Equipment, Equipment, PartnerInfo> OnEquipStrength;
    /// <summary>
    /// Passes the piece before and after strengthening, so a listener can compare their stats;
    /// belong is the hero wearing it.
    /// </summary>
    public static void EquipStrengthUpdate(Equipment oldEquip, Equipment newEquip, PartnerInfo belong)
    {
        if (OnEquipStrength != null) OnEquipStrength(oldEquip, newEquip, belong);
    }

    // 英雄经验变化
    public static event Action<PartnerInfo> OnExpUpdate;
    public static void ExpUpdateNotify(PartnerInfo pInfo)
    {
        if (OnExpUpdate != null) OnExpUpdate(pInfo);
    }

    // 英雄升级
    public static event Action<PartnerInfo> OnLevelUpdate;
    public static void LevelUpNotify(PartnerInfo pInfo)
    {
        if (OnLevelUpdate != null) OnLevelUpdate(pInfo);
    }

    // 技能升级
    public static event Action<int, PartnerInfo> OnSkillUpdate;
    public static void SkillUpdate(int scId, PartnerInfo pInfo)
    {
        if (OnSkillUpdate != null) OnSkillUpdate(scId, pInfo);
    }

    // 技能升级特效
    public static event Action<SkillChain> OnSkillUp;

    // 成就变化
    public static event Action OnAchievementUpdate;
    public static void AchievementUpdate()
    {
        if (OnAchievementUpdate != null) OnAchievementUpdate();
    }

    // 打断测试
    public static event Action OnHitBreakTest;
    public static void HitBreakTestNotify()
    {
        if (OnHitBreakTest != null) OnHitBreakTest();
    }

    // 新活动领取或购买
    public static event Action OnNewActGainNormal;
    public static void NewActGainNomalNotify()
    {
        if (OnNewActGainNormal != null) OnNewActGainNormal();
    }

    // 七日签到
    public static event Action On7DayMarkUpdate;
    /// <summary>
    /// Raises On7DayMarkUpdate, the seven-day sign-in event, despite the differing method name.
    /// </summary>
    public static void SDayMarkNotify()
    {
        if (On7DayMarkUpdate != null) On7DayMarkUpdate();
    }

    // 战斗中切换英雄
    public static event Action OnPartnerChangeInBattle;
    public static void PartnerChangeNotify()
    {
        if (OnPartnerChangeInBattle != null) OnPartnerChangeInBattle();
    }

    // 充值活动结果
    public static event Action<RActivityType, bool> OnRechargeActivityResult;
    /// <summary>
    /// type tells which recharge activity the result belongs to; a failed result is raised too,
    /// with success false.
    /// </summary>
    public static void RechargeActivityResult(RActivityType type, bool success)
    {
        if (OnRechargeActivityResult != null) OnRechargeActivityResult(type, success);
    }

    // 首充奖励领取
    public static event Action OnRechargeAwardGain;
    public static void RechargeAwardGainNotify()
    {
        if (OnRechargeAwardGain != null) OnRechargeAwardGain();
    }

    // 充值成功
    public static event Action OnRechargeSuccUpdate;
    public static void RechargeSuccNotify()
    {
        if (OnRechargeSuccUpdate != null) OnRechargeSuccUpdate();
    }

    // 复活结果
    public static event Action<bool> OnReviveResult;
    public static void ReviveResultNotify(bool success)
    {
        if (OnReviveResult != null) OnReviveResult(success);
    }

    // 购买VIP结果
    public static event Action<bool> OnVipBuyResult;
    public static void VipBuyResult(bool success)
    {
        if (OnVipBuyResult != null) OnVipBuyResult(success);
    }

    // VIP每日礼包领取
    public static event Action<bool> OnVipGiftDailyGain;
    public static void VipDailyGain(bool success)
    {
        if (OnVipGiftDailyGain != null) OnVipGiftDailyGain(success);
    }

    // 限时活动结果
    public static event Action<bool> OnXianshiUpdate;
    public static void XianshiNotify(bool success)
    {
        if (OnXianshiUpdate != null) OnXianshiUpdate(success);
    }
}
