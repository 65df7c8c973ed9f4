/*
 * Loads UI prefabs, UI sprites, character effects, objects and role models from Resources, each
 * kind under its own folder prefix, through one shared cache keyed by full path. Each PreLoad
 * coroutine loads one item and then yields a frame, so a caller that steps through them spreads
 * the loading over frames, and later Get calls find those items already cached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源管理: 从 Resources 加载界面元素, 图标, 特效, 物件与角色模型, 加载过的缓存起来
/// </summary>
public class BattleResMgr
{
    const string UISpritePath = "UI/Sprites/";
    const string CharacterEffectPath = "Perfabs/Effects/";
    const string ObjPath = "Perfabs/Objs/";
    const string RoleModelPath = "Perfabs/Roles/";

    private static BattleResMgr instance;
    public static BattleResMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BattleResMgr();
            }
            return instance;
        }
    }

    private Dictionary<string, Object> mCache = new Dictionary<string, Object>();

    /// <summary>
    /// The cache is keyed by full path, so the same name under two prefixes makes two entries. A
    /// failed load is not cached, so it is tried again on the next call.
    /// </summary>
    T Load<T>(string path) where T : Object
    {
        Object res;
        if (!mCache.TryGetValue(path, out res))
        {
            res = Resources.Load<T>(path);
            if (res != null)
            {
                mCache[path] = res;
            }
        }
        return res as T;
    }

    #region 预加载(协程, 每项一帧)
    public IEnumerator PreLoadUIGameobject(string name)
    {
        GetUIGameobject(name);
        yield return null;
    }

    public IEnumerator PreLoadUISprite(string name)
    {
        GetUISprite(name);
        yield return null;
    }

    public IEnumerator PreLoadCharacterEffect(string name)
    {
        GetCharacterEffect(name);
        yield return null;
    }

    public IEnumerator PreLoadObj(string name)
    {
        GetObj(name);
        yield return null;
    }
    #endregion

    public GameObject GetUIGameobject(string name)
    {
        // The UI prefab folder comes from Global.UIPrefabPath, not from a constant in this class.
        return Load<GameObject>(Global.UIPrefabPath + name);
    }

    public Sprite GetUISprite(string name)
    {
        return Load<Sprite>(UISpritePath + name);
    }

    public GameObject GetCharacterEffect(string name)
    {
        return Load<GameObject>(CharacterEffectPath + name);
    }

    public GameObject GetObj(string name)
    {
        return Load<GameObject>(ObjPath + name);
    }

    public GameObject GetRoleModel(string name)
    {
        return Load<GameObject>(RoleModelPath + name);
    }
}
