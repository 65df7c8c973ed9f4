/// <summary>
/// 玩家的一个成就: progress towards the table row's conditions, and whether its reward was taken.
/// </summary>
public class AchievementData
{
    public int id;
    public int curProcess;
    public bool isGetReward;
}
