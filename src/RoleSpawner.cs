/*
 * Roles live in a dictionary keyed by ID and are created only through SpawnRole. RemoveRole and
 * RemoveAllRoles call Release on each role before dropping it from the map. Update removes any
 * role whose mRemoveFromMainLogic flag is set instead of updating it, and LateUpdate forwards to
 * every role in the same snapshot style.
 */
using System.Collections.Generic;

/// <summary>
/// 角色的生成与移除，按唯一 id 保存在 roleMap 中并逐帧更新
/// </summary>
public class RoleSpawner
{
    public Dictionary<int, Role> roleMap = new Dictionary<int, Role>();

    public virtual Role SpawnRole(RoleCreateData data)
    {
        Role role = new Role(data);
        // Dictionary.Add throws on an ID that is already present, so the build notification fires
        // only for a role that was actually registered.
        roleMap.Add(role.ID, role);
        RoleBuildNotify.Instance.NotifyPlayerBuild(role);
        return role;
    }

    public void RemoveRole(int id)
    {
        Role role;
        if (roleMap.TryGetValue(id, out role))
        {
            role.Release();
            roleMap.Remove(id);
        }
    }

    public void RemoveAllRoles()
    {
        foreach (Role role in roleMap.Values)
        {
            role.Release();
        }
        roleMap.Clear();
    }

    /// <summary>
    /// 角色更新时可能生成或移除角色，所以遍历一份拷贝；已退出主逻辑的角色（死亡且模型已销毁）被移除
    /// </summary>
    public virtual void Update()
    {
        List<Role> roles = new List<Role>(roleMap.Values);
        foreach (Role role in roles)
        {
            if (role.mRemoveFromMainLogic)
            {
                RemoveRole(role.ID);
            }
            else
            {
                role.Update();
            }
        }
    }

    public virtual void LateUpdate()
    {
        List<Role> roles = new List<Role>(roleMap.Values);
        foreach (Role role in roles)
        {
            role.LateUpdate();
        }
    }
}
