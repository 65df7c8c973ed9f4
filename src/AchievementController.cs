using System.Collections.Generic;

/// <summary>
/// 成就: the player's list (PlayerSelf.achievement) holds one AchievementData per row of the
/// achievement table. Counting types add up through obtainAchievement; HeroNum and FubenPass are
/// read from the player's state by refreshAchievement.
/// </summary>
public class AchievementController
{
    private static AchievementController instance;

    public static AchievementController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AchievementController();
            }
            return instance;
        }
    }

    public List<AchievementData> getDefaultAchievement()
    {
        List<AchievementData> list = new List<AchievementData>();
        foreach (KeyValuePair<int, DataAchievement> pair in DataCache.AchievementMap)
        {
            AchievementData data = new AchievementData();
            data.id = pair.Key;
            list.Add(data);
        }
        return list;
    }

    /// <summary>
    /// Adds value to every achievement of the type whose reward is not taken yet.
    /// </summary>
    public void obtainAchievement(AchievementType type, int value)
    {
        List<AchievementData> list = PlayerSelf.Instance.achievement;
        if (list == null || value <= 0)
        {
            return;
        }
        bool changed = false;
        foreach (AchievementData data in list)
        {
            DataAchievement row;
            if (!data.isGetReward && DataCache.AchievementMap.TryGetValue(data.id, out row) && row.type == (int)type)
            {
                data.curProcess += value;
                changed = true;
            }
        }
        if (changed)
        {
            DelegateEventHandle.AchievementUpdate();
        }
    }

    /// <summary>
    /// Adds the table's new rows to the player's list and sets the state-read achievements.
    /// </summary>
    public void refreshAchievement()
    {
        List<AchievementData> list = PlayerSelf.Instance.achievement;
        foreach (KeyValuePair<int, DataAchievement> pair in DataCache.AchievementMap)
        {
            AchievementData data = list.Find(s => s.id == pair.Key);
            if (data == null)
            {
                data = new AchievementData();
                data.id = pair.Key;
                list.Add(data);
            }
            if (pair.Value.type == (int)AchievementType.HeroNum)
            {
                data.curProcess = PlayerSelf.Instance.GetPartnersCount();
            }
            else if (pair.Value.type == (int)AchievementType.FubenPass)
            {
                data.curProcess = PlayerSelf.Instance.fbManager.mFubenItems.FindAll(s => s.state == FubenManagerNew.FBState.Passed).Count;
            }
        }
        DelegateEventHandle.AchievementUpdate();
    }

    /// <summary>
    /// 领取奖励, once, when the goal is reached.
    /// </summary>
    public void getReward(AchievementData data)
    {
        DataAchievement row;
        if (data.isGetReward || !DataCache.AchievementMap.TryGetValue(data.id, out row) || data.curProcess < row.conditions)
        {
            return;
        }
        data.isGetReward = true;
        GameBrain.Instance.GetAchievementReward(row);
    }
}
