/// <summary>
/// 成就类型, the achievement table's type column. The kill counts per monster follow the monster
/// table's monsterType 0..11. HeroNum and FubenPass are read from the player's state by
/// AchievementController.refreshAchievement; the others count up through obtainAchievement.
/// </summary>
public enum AchievementType
{
    EnemyKillNum = 0,
    EnemyKillNum_shishigui,
    EnemyKillNum_huofa,
    EnemyKillNum_leifa,
    EnemyKillNum_dunbing,
    EnemyKillNum_xiaoshou,
    EnemyKillNum_niutou,
    EnemyKillNum_jiansheng,
    EnemyKillNum_terry,
    EnemyKillNum_king,
    EnemyKillNum_nvwang,
    EnemyKillNum_shenqiang,
    EnemyKillNum_yingmo,
    SumCoinGet,
    SumCoinUse,
    SumDamage,
    SumDamageTake,
    HeroNum,
    FubenPass,
}
