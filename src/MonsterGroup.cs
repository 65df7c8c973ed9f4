using System.Collections.Generic;

/// <summary>
/// 怪物组表 monsterGroup 的一行: 一波怪
/// </summary>
public class MonsterGroup
{
    public int id;
    public List<MonsterInfo> mMonstersList = new List<MonsterInfo>();
}
