/*
 * Holds an owned hero. JSON restores the archived fields, and InitById then fills the model and
 * display fields from the hero table, seeds starting equipment when none is archived, rebuilds the
 * skill chains and recomputes attributes. After an equipment change, UpdateEquipAttr totals the
 * equipment bonuses and UpdateTotalAttr adds them to the level-scaled table values. A level change
 * recomputes ExpMax and notifies MainRoleNotifier. Current Hp is reset to HpMax on every
 * recomputation.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// 玩家拥有的英雄. The archive keeps EditId, Level, Exp, JueXing, the equipment and the skill
/// chains (each chain's Id and mLevel); InitById rebuilds everything else from the hero table.
/// Attributes are the hero's own at its level plus what its equipment gives.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class PartnerInfo
{
    [JsonProperty]
    public int EditId;
    [JsonProperty]
    public int Level = 1;
    [JsonProperty]
    public int Exp;
    //觉醒
    [JsonProperty]
    public bool JueXing;
    [JsonProperty]
    public List<Equipment> Equipments = new List<Equipment>();
    [JsonProperty]
    public List<SkillChain> SkillChains = new List<SkillChain>();

    public string Name;
    public string ModelName;
    public string ModelIcon;
    public string SmallIcon;
    public int MaxLevel;
    public int ExpMax;

    public int Hp;
    public int HpMax;
    public int Attack;
    public int Defense;
    public float Crit;
    public float Tough;
    public float Beat;
    public int FightPoint;

    public float MoveSpeed;
    public float DangerousRange;
    public bool IsShortRange;
    public string DeathEffect;
    public string BornEffect;
    public string SpurtAni;
    public string SpurtEff1;
    public string SpurtEff2;

    //装备加成
    private int mEquipHp;
    private int mEquipAttack;
    private int mEquipDefense;
    private float mEquipCrit;

    public PartnerInfo(int editId)
    {
        EditId = editId;
    }

    /// <summary>
    /// Fills the hero from the table. A new hero (no equipment yet) gets the table's starting
    /// equipment at level 1; archived equipment and skill levels are kept.
    /// </summary>
    public void InitById()
    {
        // An id missing from the hero table leaves every non-archived field untouched.
        DataHero data = DataCache.GetHeroById(EditId);
        if (data == null)
        {
            return;
        }
        Name = data.HeroName;
        ModelName = data.model;
        ModelIcon = data.modelIcon;
        SmallIcon = data.iconSmall;
        MaxLevel = data.maxLevel;
        MoveSpeed = data.movespeed;
        DangerousRange = data.range;
        IsShortRange = data.shortRange;
        DeathEffect = data.death;
        BornEffect = data.debut;
        SpurtAni = data.spurtAni;
        SpurtEff1 = data.spurtEff1;
        SpurtEff2 = data.spurtEff2;

        // Archived equipment takes priority; only an empty list is seeded. Each seeded piece
        // starts at level 1 without recomputing attributes, since that happens once below.
        if (Equipments.Count == 0)
        {
            foreach (int eid in ToolUtility.GetEquipListByString(data.equips))
            {
                ChangeEquipmentOnly(eid, 1, false);
            }
        }
        foreach (Equipment equip in Equipments)
        {
            equip.InitById();
        }
        BuildSkillChains(data);
        // The order matters: ExpMax for the current level first, then the equipment sums, then the
        // totals that read those sums.
        ExpMax = GameCalculate.Instance.GetHeroExpNeed(Level);
        UpdateEquipAttr();
        UpdateTotalAttr();
    }

    /// <summary>
    /// One chain per skill column of the table, its index being the input key (key 5 opens with
    /// 觉醒). Levels already reached are kept.
    /// </summary>
    private void BuildSkillChains(DataHero data)
    {
        // There are six fixed slots, and the array position i becomes the chain's key index. A
        // missing table id skips its slot but does not shift the later indices.
        int[] ids = { data.skill_1, data.skill_2, data.skill_3, data.skill_4, data.skill_5, data.skill_6 };
        List<SkillChain> chains = new List<SkillChain>();
        for (int i = 0; i < ids.Length; i++)
        {
            DataSkillChain sd = DataCache.GetSkillChainById(ids[i]);
            if (sd == null)
            {
                continue;
            }
            SkillChain sc = new SkillChain(sd, i, this);
            // Looks up the chain with the same id in the previous list, before that list is
            // replaced at the end, so its level carries over.
            SkillChain old = GetSkillChain(sd.ID);
            if (old != null)
            {
                sc.mLevel = old.mLevel;
            }
            chains.Add(sc);
        }
        // The list is replaced whole, so chains whose id is no longer in the table are dropped
        // along with their levels.
        SkillChains = chains;
    }

    public SkillChain GetSkillChain(int id)
    {
        return SkillChains.Find(s => s.Id == id);
    }

    public void SkillUpdate(SkillChain target, int level)
    {
        // Sets the chain's level and recomputes the totals; the equipment sums are left as they
        // are.
        target.mLevel = level;
        UpdateTotalAttr();
    }

    /// <summary>
    /// 觉醒: opens the awakening skill.
    /// </summary>
    public void JueXingOption()
    {
        // Set before the rebuild, which hands this hero to each new SkillChain. Levels of existing
        // chains carry over.
        JueXing = true;
        DataHero data = DataCache.GetHeroById(EditId);
        if (data != null)
        {
            BuildSkillChains(data);
        }
        UpdateTotalAttr();
    }

    public int GetExpNeedToNext()
    {
        return ExpMax - Exp;
    }

    public void LevelChangeUpdate(int level, int exp)
    {
        // The old level is kept for the notification. ExpMax and the totals already follow the new
        // level before listeners are told.
        int oldLevel = Level;
        Level = level;
        Exp = exp;
        ExpMax = GameCalculate.Instance.GetHeroExpNeed(Level);
        UpdateTotalAttr();
        MainRoleNotifier.Instance.NotifyLevelChange(oldLevel, Level);
    }

    public Equipment GetEquipByType(EPartType type)
    {
        return Equipments.Find(s => s.SType == type);
    }

    public Equipment GetFirstEquip()
    {
        return Equipments.Count > 0 ? Equipments[0] : null;
    }

    //默认显示武器
    public Equipment GetDefaultEquipForStrengthen()
    {
        return GetEquipByType(EPartType.Wuqi);
    }

    public int GetAttackByEquip()
    {
        return mEquipAttack;
    }

    /// <summary>
    /// Puts on the equip at level in its part's place (the old piece is gone). False for an unknown
    /// equip id.
    /// </summary>
    public bool ChangeEquipmentOnly(int eid, int level, bool updateAttr)
    {
        DataEquip data = DataCache.GetEquipById(eid);
        if (data == null)
        {
            return false;
        }
        // A fresh piece replaces any worn piece of the same part type, so a new weapon id swaps
        // out the old weapon. If no piece of that type is worn, the new one is appended.
        Equipment equip = new Equipment();
        equip.EditId = eid;
        equip.Level = level;
        equip.InitById();
        int index = Equipments.FindIndex(s => s.SType == equip.SType);
        if (index >= 0)
        {
            Equipments[index] = equip;
        }
        else
        {
            Equipments.Add(equip);
        }
        // Callers that change several pieces can pass false and recompute once, as InitById does.
        if (updateAttr)
        {
            UpdateEquipAttr();
            UpdateTotalAttr();
        }
        return true;
    }

    /// <summary>
    /// Replaces a strengthened or advanced piece by its new state.
    /// </summary>
    public void EquipUpdate(Equipment oldEquip, Equipment newEquip)
    {
        // Matches the old piece by reference first, then by part type, and appends the new piece
        // when neither matches.
        int index = Equipments.IndexOf(oldEquip);
        if (index < 0)
        {
            index = Equipments.FindIndex(s => s.SType == newEquip.SType);
        }
        if (index >= 0)
        {
            Equipments[index] = newEquip;
        }
        else
        {
            Equipments.Add(newEquip);
        }
        UpdateEquipAttr();
        UpdateTotalAttr();
    }

    public void UpdateEquipAttr()
    {
        // The sums restart from zero so repeated calls do not pile up. UpdateTotalAttr reads these
        // cached sums, so this must run first after any equipment change.
        mEquipHp = mEquipAttack = mEquipDefense = 0;
        mEquipCrit = 0;
        foreach (Equipment equip in Equipments)
        {
            mEquipHp += equip.Hp;
            mEquipAttack += equip.Attack;
            mEquipDefense += equip.Defense;
            mEquipCrit += equip.Crit;
        }
    }

    public void UpdateTotalAttr()
    {
        DataHero data = DataCache.GetHeroById(EditId);
        if (data == null)
        {
            return;
        }
        // Each stat is the table value scaled by GameCalculate for the current level, plus the
        // equipment sum. Tough and Beat get no equipment bonus.
        HpMax = GameCalculate.Instance.GetRoleValue(Level, data.hpRatio, data.hp) + mEquipHp;
        // Current Hp is reset to full on every recomputation, including skill and level changes.
        Hp = HpMax;
        Attack = GameCalculate.Instance.GetRoleValue(Level, data.attackRatio, data.attack) + mEquipAttack;
        Defense = GameCalculate.Instance.GetRoleValue(Level, data.defRatio, data.defense) + mEquipDefense;
        Crit = GameCalculate.Instance.GetRoleValue(Level, data.critRatio, data.crit) + mEquipCrit;
        Tough = GameCalculate.Instance.GetRoleValue(Level, data.toughRatio, data.tough);
        Beat = GameCalculate.Instance.GetRoleValue(Level, data.beatRatio, data.beat);
        FightPoint = GameCalculate.Instance.GetFightPoint(this);
    }

    public bool CheckTargetQualityFull(ItemQuality quality)
    {
        // True only when there are at least Global.PartnersEquipNum pieces and every one is at or
        // above the quality. For example, all blue pieces pass a Green target, but a single green
        // piece fails a Blue target.
        return Equipments.Count >= Global.PartnersEquipNum && Equipments.TrueForAll(s => s.Quality >= quality);
    }

    public bool CheckTargetQualitySingle(EPartType part, ItemQuality quality)
    {
        Equipment equip = GetEquipByType(part);
        return equip != null && equip.Quality >= quality;
    }
}
