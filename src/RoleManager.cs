/*
 * Keeps every spawned role in the inherited roleMap, and partners also in mPartners, so the
 * partner removal methods clear both. Boss and partner spawns announce the new role through
 * RoleBuildNotify; the main role is created once and survives RemoveAllPlayerExceptMainRole.
 * Queries split roles by type alone: any map entry that is not a Partner counts as an enemy. Which
 * partner the player controls is decided by matching EId with PlayerSelf's CtrlEId.
 */
using System.Collections.Generic;
using UnityEngine;

//角色管理
public class RoleManager : RoleSpawner
{
    public MainRole mMainRole
    {
        get;
        private set;
    }

    //队友列表
    public List<Partner> mPartners = new List<Partner>();

    public override Role SpawnRole(RoleCreateData data)
    {
        return base.SpawnRole(data);
    }

    public Boss SpawnBoss(RoleCreateData data)
    {
        // A known id returns the existing role cast to Boss, which yields null if that role is of
        // another type; no second notification is sent.
        if (roleMap.ContainsKey(data.mUniqueId))
        {
            return roleMap[data.mUniqueId] as Boss;
        }

        Boss boss = new Boss(data);
        roleMap.Add(boss.ID, boss);
        RoleBuildNotify.Instance.NotifyPlayerBuild(boss);
        Debug.Log("Boss Create!!!");
        return boss;
    }

    /// <summary>
    /// 产生战斗队友
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public Partner SpawnPartner(RoleCreateData data)
    {
        // Unlike SpawnBoss there is no check for an existing id here, and each call appends to
        // mPartners.
        Partner partner = new Partner(data);
        roleMap.Add(partner.ID, partner);
        mPartners.Add(partner);

        // Only the controlled partner is active, with its HP bar hidden; every other partner shows
        // its bar and is inactive.
        if (partner.EId == PlayerSelf.Instance.CtrlEId)
        {
            partner.SetHpVisible(false);
            partner.SetPartnerActive(true);
        }
        else
        {
            partner.SetHpVisible(true);
            partner.SetPartnerActive(false);
        }

        RoleBuildNotify.Instance.NotifyPlayerBuild(partner);
        return partner;
    }

    public MainRole SpawnMainRole(RoleCreateData data)
    {
        // Later calls return the first main role and ignore their data; the main role is not sent
        // to RoleBuildNotify.
        if (mMainRole == null)
        {
            mMainRole = new MainRole(data);
            roleMap.Add(mMainRole.ID, mMainRole);
        }
        return mMainRole;
    }

    /// <summary>
    /// 获取当前可以控制的队长
    /// </summary>
    /// <returns></returns>
    public Partner GetCurControlPartner()
    {
        // Returns the first partner whose EId matches, or null when none does.
        Partner partner = null;
        foreach (var item in mPartners)
        {
            if (item.EId == PlayerSelf.Instance.CtrlEId)
            {
                partner = item;
                break;
            }
        }

        return partner;
    }

    /// <summary>
    /// 通过id里获取队友
    /// </summary>
    /// <param name="eid"></param>
    /// <returns></returns>
    public Partner GetPartnerById(int eid)
    {
        Partner partner = null;
        foreach (var item in mPartners)
        {
            if (item.EId == eid)
            {
                partner = item;
                break;
            }
        }

        return partner;
    }

    /// <summary>
    /// 获取一个活着的 
    /// 用于切换
    /// </summary>
    /// <returns></returns>
    public Partner GetAPartnerAlive()
    {
        // List order decides which living partner is picked; null when all are dead or the list is
        // empty.
        Partner partner = null;
        foreach (var item in mPartners)
        {
            if (!item.IsDead)
            {
                partner = item;
                break;
            }
        }
        return partner;
    }

    /// <summary>
    /// 在战告上的所有对友
    /// </summary>
    /// <returns></returns>
    public List<Partner> GetAllPartnersInBattle()
    {
        // Returns the manager's own list, so changes made by the caller change mPartners.
        return mPartners;
    }

    public int GetEnemyAliveCount()
    {
        int count = 0;
        foreach (var item in roleMap)
        {
            if (item.Value is Partner)
                continue;
            if (!item.Value.IsDead)
                count++;
        }
        return count;
    }

    public List<Role> GetAllAliveEnemy()
    {
        List<Role> roles = new List<Role>();
        foreach (var item in roleMap)
        {
            if (item.Value is Partner)
                continue;
            if (!item.Value.IsDead)
                roles.Add(item.Value);
        }
        return roles;
    }

    public int GetPartnerAliveCount()
    {
        int count = 0;
        foreach (var item in mPartners)
        {
            if (!item.IsDead)
                count++;
        }
        return count;
    }

    public void RemoveAllPartners()
    {
        // RemoveRole is called per partner while iterating mPartners, and the list is emptied only
        // afterwards, keeping the map and the list in step.
        foreach (var item in mPartners)
        {
            RemoveRole(item.ID);
        }
        mPartners.Clear();
    }

    public List<Role> GetAllPlayerExceptTarget(Role target)
    {
        List<Role> roles = new List<Role>();
        foreach (var item in roleMap)
        {
            if (item.Value == target)
                continue;
            roles.Add(item.Value);
        }
        return roles;
    }

    /// <summary>
    /// 获取除主角的所有角色
    /// </summary>
    /// <returns></returns>
    public List<Role> GetAllPlayerExceptMainRole()
    {
        List<Role> roles = new List<Role>();
        foreach (var item in roleMap)
        {
            if (item.Value == mMainRole)
                continue;
            roles.Add(item.Value);
        }
        return roles;
    }

    public void RemoveAllPlayerExceptMainRole()
    {
        // Needs mMainRole to be set, since it is re-added by ID after the map is cleared; the
        // other roles are released here rather than removed one by one.
        foreach (var item in roleMap)
        {
            if (item.Value == mMainRole)
                continue;
            item.Value.Release();
        }

        roleMap.Clear();
        mPartners.Clear();
        roleMap.Add(mMainRole.ID, mMainRole);
    }

    public override void Update()
    {
        base.Update();
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
    }

    public void Release()
    {
        // The main role is removed with the rest, but mMainRole keeps its reference, so a later
        // SpawnMainRole returns that same object without adding it to the map again.
        RemoveAllRoles();
        mPartners.Clear();
    }
}
