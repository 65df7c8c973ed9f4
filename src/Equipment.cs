/*
 * Models one equipment piece: Json.NET in opt-in mode serializes only EditId, Level and ExpCur,
 * and InitById rebuilds every other field from the equip table row. A piece read back from JSON
 * goes through the parameterless constructor, so its derived fields stay at their defaults until
 * InitById runs; the DataEquip constructor calls it itself. CanJinjie then uses LevelMax and
 * UpToId to decide whether advancing is possible.
 */
using Newtonsoft.Json;

/// <summary>
/// 英雄身上的一件装备. Only EditId, Level and ExpCur go into the archive; InitById fills the rest
/// from the equip table: the attribute of its part at its level, the strengthen exp for the next
/// level and what advancing (进阶) needs.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class Equipment
{
    [JsonProperty]
    public int EditId;
    [JsonProperty]
    public int Level = 1;
    //当前等级已有的强化经验
    [JsonProperty]
    public int ExpCur;

    public string Name;
    public string Icon;
    public EPartType SType;
    public ItemQuality Quality;
    public int LevelMax;
    //升到下一级所需经验
    public int ExpNeed;

    public int Hp;
    public int Attack;
    public int Defense;
    public float Crit;

    //进阶
    public int UpToId;
    public int UpToCL;
    public int UpCLNum;
    public int UpGold;

    public Equipment() { }

    public Equipment(DataEquip data)
    {
        EditId = data.id;
        Level = data.level;
        InitById();
    }

    public bool CanJinjie
    {
        // Needs the max level, a nonzero upId and an existing target row; for example, Level 10 of
        // LevelMax 10 with upId 0 gives false.
        get { return Level >= LevelMax && UpToId > 0 && DataCache.GetEquipById(UpToId) != null; }
    }

    public void InitById()
    {
        DataEquip data = DataCache.GetEquipById(EditId);
        if (data == null)
        {
            // An unknown EditId returns early and leaves name, stats and exp need at their earlier
            // or default values.
            return;
        }
        Name = data.name;
        Icon = data.icon;
        SType = (EPartType)data.partType;
        Quality = (ItemQuality)data.quality;
        LevelMax = data.levelMax;
        ExpNeed = GameCalculate.Instance.GetEquipStrengthExp(data.level, Level, data.expRatio, data.expneed);
        // 每件装备只有本部位的一种属性
        Hp = Attack = Defense = 0;
        Crit = 0;
        switch (SType)
        {
            case EPartType.Toukui:
                Hp = GameCalculate.Instance.GetEquipValue(data.level, Level, data.hpRatio, data.hp);
                break;
            case EPartType.Wuqi:
                Attack = GameCalculate.Instance.GetEquipValue(data.level, Level, data.attackRatio, data.attakc);
                break;
            case EPartType.Kaijia:
                Defense = GameCalculate.Instance.GetEquipValue(data.level, Level, data.defRatio, data.defense);
                break;
            case EPartType.Jiezhi:
                Crit = GameCalculate.Instance.GetEquipValue(data.level, Level, data.critRatio, data.crit);
                break;
        }
        UpToId = data.upId;
        UpToCL = data.upCL;
        UpCLNum = data.upCLNum;
        UpGold = data.upGold;
    }
}
