/// <summary>
/// 怪物表 monster 的一行
/// </summary>
public class DataMonster
{
    public int id;
    public string name;
    public string model;
    public int level;
    public int monsterType;
    /// <summary>
    /// Same base-and-ratio stat layout as the hero table, plus killExp and expRatio for the
    /// experience a kill gives.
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
    public float range;
    public int killExp;
    public float expRatio;
    public string death;
    public string debut;
    public string dieSound;
    public string attackAudio;
    public float attackCD;
    public float thinkInterval;
    /// <summary>
    /// rate1 to rate5 pair by number with skill1 to skill5, giving each chain its chance to be
    /// cast.
    /// </summary>
    public float rate1;            // 技能链释放概率
    public float rate2;
    public float rate3;
    public float rate4;
    public float rate5;
    /// <summary>
    /// Each names a skill chain row (DataSkillChain.ID), the same id space as the hero table's
    /// skill_1 to skill_6.
    /// </summary>
    public int skill1;             // 技能链id
    public int skill2;
    public int skill3;
    public int skill4;
    public int skill5;
}
