using UnityEngine;

/// <summary>
/// 数值公式. A table gives a value at its base level and a ratio: each level above the base adds
/// ratio times the base value (base 100, ratio 0.1: level 1 gives 100, level 5 gives 140).
/// </summary>
public class GameCalculate
{
    //强化每点经验消耗的金币
    private const int GoldPerExp = 2;

    private static GameCalculate instance;

    public static GameCalculate Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameCalculate();
            }
            return instance;
        }
    }

    private float Grow(int baseLevel, int level, float ratio, float baseValue)
    {
        return baseValue * (1 + ratio * (level - baseLevel));
    }

    /// <summary>
    /// 角色(英雄/怪物)属性: the table's value is that of level 1.
    /// </summary>
    public int GetRoleValue(int level, float ratio, int baseValue)
    {
        return Mathf.RoundToInt(Grow(1, level, ratio, baseValue));
    }

    public float GetRoleValue(int level, float ratio, float baseValue)
    {
        return Grow(1, level, ratio, baseValue);
    }

    /// <summary>
    /// 怪物击杀经验
    /// </summary>
    public int GetKillExpValue(int level, float expRatio, int killExp)
    {
        return Mathf.RoundToInt(Grow(1, level, expRatio, killExp));
    }

    /// <summary>
    /// 装备属性: the table's value is that of its base level.
    /// </summary>
    public int GetEquipValue(int baseLevel, int level, float ratio, int baseValue)
    {
        return Mathf.RoundToInt(Grow(baseLevel, level, ratio, baseValue));
    }

    public float GetEquipValue(int baseLevel, int level, float ratio, float baseValue)
    {
        return Grow(baseLevel, level, ratio, baseValue);
    }

    /// <summary>
    /// 装备从 level 升到 level + 1 所需的强化经验
    /// </summary>
    public int GetEquipStrengthExp(int baseLevel, int level, float expRatio, int expneed)
    {
        return Mathf.RoundToInt(Grow(baseLevel, level, expRatio, expneed));
    }

    /// <summary>
    /// 强化消耗: the gold for a strengthen exp, and the exp a sum of gold pays for.
    /// </summary>
    public int GetGoldNeedByExp(int exp)
    {
        return exp * GoldPerExp;
    }

    public int GetExpByGold(int gold)
    {
        return gold / GoldPerExp;
    }

    /// <summary>
    /// 英雄从 level 升到 level + 1 所需经验: 100 at level 1, growing with the square of the level.
    /// </summary>
    public int GetHeroExpNeed(int level)
    {
        return 100 + 10 * level * (level - 1);
    }

    /// <summary>
    /// 技能升级消耗: the chain's gold factor times its current level.
    /// </summary>
    public int GetSkillChainUpCost(SkillChain sc)
    {
        return Mathf.RoundToInt(sc.mGoldFactor * sc.mLevel);
    }

    /// <summary>
    /// 技能伤害系数(百分比) at the chain's level.
    /// </summary>
    public float GetSkillChainDamage(PartnerInfo pInfo, SkillChain sc)
    {
        return GetSkillChainDamageExt(pInfo, sc, sc.mLevel);
    }

    public float GetSkillChainDamageExt(PartnerInfo pInfo, SkillChain sc, int level)
    {
        return GetSkillChainFactor(sc, level) * 100;
    }

    private float GetSkillChainFactor(SkillChain sc, int level)
    {
        return sc.mDamageFactor + sc.mGrowUpFactor * (level - 1);
    }

    /// <summary>
    /// 战斗伤害, from the battle attributes (buffs included): attack times the chain's factor and
    /// the skill's own share, lowered by defense: 100 halves it. At least 1.
    /// </summary>
    public float GetSkillChainDamageInBattle(Role attacker, Role beAttacker, Skill skill)
    {
        SkillChain sc = skill.GetBelongTo();
        float factor = sc != null ? GetSkillChainFactor(sc, sc.mLevel) : 1f;
        float damage = attacker.mRoleBattleAttr.Attack * factor * skill.DPercent;
        damage *= 100f / (100f + Mathf.Max(0, beAttacker.mRoleBattleAttr.Defense));
        return Mathf.Max(1, damage);
    }

    /// <summary>
    /// 命中打断: a crit always breaks; otherwise the skill's 硬直 must reach the target's 韧性 (buffs included).
    /// </summary>
    public bool GetSkillCanHitBreakState(Role attacker, Role beAttacker, Skill skill, BattleHitResultType hitType)
    {
        if (hitType == BattleHitResultType.Crit)
        {
            return true;
        }
        return skill.BeatRate >= beAttacker.mRoleBattleAttr.Tough;
    }

    /// <summary>
    /// 战斗力
    /// </summary>
    public int GetFightPoint(PartnerInfo pInfo)
    {
        int skillLevels = 0;
        foreach (SkillChain sc in pInfo.SkillChains)
        {
            skillLevels += sc.mLevel;
        }
        return Mathf.RoundToInt(pInfo.HpMax * 0.2f + pInfo.Attack + pInfo.Defense + pInfo.Crit * 1000 + skillLevels * 10);
    }
}
