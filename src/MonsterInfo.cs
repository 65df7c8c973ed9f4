/// <summary>
/// 怪物组中的一只怪
/// </summary>
public class MonsterInfo
{
    public int mMonsterId;
    public int mLevel;
    public bool mIsBoss;
    public int mHpLines;           // boss 血条数
    public int mGoldKilled;
    public int mEnergyKilled;
    public string mDrops;          // 掉落, "id,数量;id,数量"
    public float scale;
}
