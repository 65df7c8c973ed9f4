/// <summary>
/// 技能表 skill 的一行(技能链中的一段)
/// </summary>
public class DataSkill
{
    /// <summary>
    /// Referenced from DataSkillChain.skill01 to skill06, which list a chain's segments in order.
    /// </summary>
    public int id;
    public string icon;
    public int stage;
    public float linkTimeOut;
    public float damage;           // 伤害百分比
    public float k;                // 韧性
    public float beat;             // 硬直
    public int skillType;
    /// <summary>
    /// Same flag as on the chain row, but set per segment, so segments of one chain can differ.
    /// </summary>
    public bool normalAttack;
    public string anim;
    public string effect1;
    public string effect2;
    public string effect3;         // 子弹
    public string hitBoxAni;
    public string backAni;
    public string beHitEffect;
    public string beHitAudio;
    public int hitDir;
    public int hitEffect;
    public string playAudio;
    public float range;
    public int power;
    public bool bMove;
    public float playSpeed;
    public bool wudi;
}
