/// <summary>
/// 英雄表 hero 的一行
/// </summary>
public class DataHero
{
    public int id;
    public string HeroName;
    public string describe;
    public int HeroLevel;          // 获得时的等级
    public int maxLevel;
    public int heroStar;
    public bool juexing;           // 获得时是否已觉醒
    public int price;              // 招募所需钻石
    public int resourceType;       // 获得途径 HeroResourceType
    public int resourceData;       // 途径参数: 钻石数、关卡id或签到天数
    public string resourceDes;
    public string model;
    public string modelIcon;
    public string iconSmall;
    public string choseIcon1;
    public string choseIcon2;
    public string dramaIcon;
    public float scale;
    /// <summary>
    /// Base stats, each followed by its Ratio column; the equip and monster tables use the same
    /// base-and-ratio layout, which Equipment.InitById passes with the level into GameCalculate.
    /// </summary>
    public int hp;
    public float hpRatio;
    public int attack;
    public float attackRatio;
    public int defense;
    public float defRatio;
    public float crit;
    public float critRatio;
    public float tough;
    public float toughRatio;
    public float beat;
    public float beatRatio;
    public float movespeed;
    public float range;            // 警戒范围
    public bool shortRange;        // 近战
    public string death;           // 死亡特效
    public string debut;           // 出场特效
    public string dieSound;
    public string attackAudio;
    public string spurtAni;
    public string spurtEff1;
    public string spurtEff2;
    /// <summary>
    /// An Equipment built from one of these equip rows with the Equipment(DataEquip) constructor
    /// starts at that row's own level, not at level 1.
    /// </summary>
    public string equips;          // 初始装备id, 逗号分隔
    /// <summary>
    /// Six slots, each naming a skill chain row (DataSkillChain.ID), which in turn lists up to six
    /// skill rows.
    /// </summary>
    public int skill_1;            // 技能链id
    public int skill_2;
    public int skill_3;
    public int skill_4;
    public int skill_5;
    public int skill_6;
}
