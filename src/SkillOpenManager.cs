/*
 * Keeps a public list of opened skills and, once Init runs, receives role level and VIP change
 * callbacks from the shared MainRoleNotifier instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillOpenManager : MainRoleNotifier.Listener
{
    private static SkillOpenManager instance=null ;

    public List<Skill> openSkillList = new List<Skill>(); public SkillOpenManager() { }

    public static SkillOpenManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SkillOpenManager();
            }
            return SkillOpenManager.instance;
        }
    }

    public void Init()
    {
        // Until Init runs, this instance receives no level or VIP callbacks.
        MainRoleNotifier.Instance.AddListener(this);
    }

    private void CheckAndOpenSkill()
    {
    }

    //角色等级有变化回调
    public void OnLevelChange(int oldLevel, int newLevel)
    {
        // Only a rise in level enters this branch; an equal or lower new level is skipped.
        if (newLevel > oldLevel)
        {
        }
    }

    //角色VIP等级有变化回调
    public void OnVipChange(Role role)
    {
    }
}
