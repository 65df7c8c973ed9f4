/// <summary>
/// 成就表 achievement 的一行
/// </summary>
public class DataAchievement
{
    public int id;
    public int type;               // AchievementType
    public int tab;
    public int conditions;
    public string describe;
    public string icon;
    public int goldAward;
    public int diamondAward;
}
