using System.Collections.Generic;

/// <summary>
/// 成就排序: rewards ready to take first, then those in progress, then those taken; by id within
/// each.
/// </summary>
public class AchievementDataComparer : IComparer<AchievementData>
{
    public int Compare(AchievementData x, AchievementData y)
    {
        int rx = Rank(x), ry = Rank(y);
        if (rx != ry)
        {
            return rx.CompareTo(ry);
        }
        return x.id.CompareTo(y.id);
    }

    private int Rank(AchievementData data)
    {
        if (data.isGetReward)
        {
            return 2;
        }
        DataAchievement row;
        if (DataCache.AchievementMap.TryGetValue(data.id, out row) && data.curProcess >= row.conditions)
        {
            return 0;
        }
        return 1;
    }
}
