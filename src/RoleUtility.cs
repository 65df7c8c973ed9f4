/*
 * Static lookups for battle heroes. The first two go through the current client's role manager and
 * give null when there is no client or no manager; the level query scans the player's own partner
 * list instead.
 */
using System.Collections.Generic;

/// <summary>
/// 战斗中英雄的常用查询
/// </summary>
public static class RoleUtility
{
    //当前玩家控制的英雄，不在战斗中为null
    public static Partner GetCurControlPartner()
    {
        Client client = GameSystem.Instance.mClient;
        if (client == null || client.mRoleManager == null)
        {
            return null;
        }
        return client.mRoleManager.GetCurControlPartner();
    }

    //战斗中指定id的英雄
    public static Partner GetTargetPartner(int eid)
    {
        Client client = GameSystem.Instance.mClient;
        if (client == null || client.mRoleManager == null)
        {
            return null;
        }
        return client.mRoleManager.GetPartnerById(eid);
    }

    public static bool IsCurControlPartner(Role role)
    {
        // The null check stops a null role from counting as a match when no hero is controlled and
        // the lookup also returns null.
        return role != null && role == GetCurControlPartner();
    }

    //玩家拥有的英雄中的最高等级
    public static int GetPartnersMaxLevel()
    {
        // Starting at 0 means a null or empty partner list yields 0.
        int maxLevel = 0;
        List<PartnerInfo> partners = PlayerSelf.Instance.GetPartners();
        if (partners != null)
        {
            foreach (PartnerInfo info in partners)
            {
                if (info.Level > maxLevel)
                {
                    maxLevel = info.Level;
                }
            }
        }
        return maxLevel;
    }
}
