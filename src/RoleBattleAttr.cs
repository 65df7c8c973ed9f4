/*
 * Derives a role's battle stats from its RoleBase values scaled by the RoleBuffAttr percentages.
 * InitBattleAttr must run on entering battle. UpdateBattleAttr runs again whenever base values or
 * buffs change.
 */
using UnityEngine;

/// <summary>
/// 战斗属性：由RoleBase的基础属性加上buff加成得到，战斗中的血量、能量、怒气都记在这里
/// </summary>
public class RoleBattleAttr
{
    private Role mOwner;

    public RoleBattleAttr(Role owner)
    {
        mOwner = owner;
    }

    public int Hp { get; set; }
    public int HpMax { get; set; }
    public float Attack { get; set; }
    public float Defense { get; set; }
    public float Crit { get; set; }
    public float Tough { get; set; }

    //能量（冲刺消耗，每秒恢复）
    public int Energy { get; set; }
    public int EnergyMax { get; set; }
    //怒气（杀怪获得，霸屏技能消耗）
    public int Power { get; set; }

    /// <summary>
    /// 进入战斗时调用：血量取基础血量，能量满，怒气为0
    /// </summary>
    public void InitBattleAttr()
    {
        UpdateBattleAttr();
        // Stats are computed first so that HpMax exists for clamping base Hp into [0, HpMax].
        Hp = Mathf.Clamp(mOwner.mRoleBase.Hp, 0, HpMax);
        EnergyMax = Global.EnergyMax;
        Energy = EnergyMax;
        Power = 0;
    }

    /// <summary>
    /// 基础属性或buff变化后重算，当前血量不超过新的上限
    /// </summary>
    public void UpdateBattleAttr()
    {
        RoleBase rb = mOwner.mRoleBase;
        RoleBuffAttr buff = mOwner.mRoleBuffAttr;
        // The percentages are fractions: base HpMax 1000 with HpMaxPer 0.2 gives 1200, truncated
        // to an int.
        HpMax = (int)(rb.HpMax * (1 + buff.HpMaxPer));
        Attack = rb.Attack * (1 + buff.AttackPer);
        Defense = rb.Defense * (1 + buff.DefensePer);
        Crit = rb.Crit * (1 + buff.CritPer);
        Tough = rb.Tough * (1 + buff.ToughPer);
        // This only ever lowers Hp; a larger maximum does not refill it.
        Hp = Mathf.Min(Hp, HpMax);
    }
}
