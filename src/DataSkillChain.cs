/// <summary>
/// 技能链表 skillChain 的一行
/// </summary>
public class DataSkillChain
{
    /// <summary>
    /// Uppercase ID, unlike the lowercase id of the other tables; the hero skill_N and monster
    /// skillN columns hold these values.
    /// </summary>
    public int ID;
    public string name;
    public string icon;
    public float cd;
    public int level;
    public bool normalAttack;
    public float skillAtk;         // 伤害系数
    public float levelAtk;         // 每级增量
    public int needGold;           // 升级金币系数
    public bool ingoreNoCD;
    /// <summary>
    /// Segment ids (DataSkill.id) in order; skillAuto1 to skillAuto6 pair with these by number.
    /// </summary>
    public int skill01;
    public int skill02;
    public int skill03;
    public int skill04;
    public int skill05;
    public int skill06;
    public bool skillAuto1;
    public bool skillAuto2;
    public bool skillAuto3;
    public bool skillAuto4;
    public bool skillAuto5;
    public bool skillAuto6;
}
