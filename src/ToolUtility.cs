/*
 * Static helpers that reach the current game mode through GameSystem's client, parse config
 * strings into item or id lists while skipping bad entries, and format cost prompts. GetBattleMode
 * and GetBattleScene return null outside battle. The role-layer, ground and valid-position helpers
 * dereference the current mode directly, so they need a mode with a loaded scene.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 常用工具: 当前模式与场景, 字符串解析, 计费提示
/// </summary>
public class ToolUtility
{
    #region 模式与场景
    // 当前游戏模式, 游戏未启动时为空
    static GameMode GetCurMode()
    {
        if (GameSystem.Instance == null || GameSystem.Instance.mClient == null)
        {
            return null;
        }
        return GameSystem.Instance.mClient.mCurrentGameMode;
    }

    // 不在战斗中时为空
    public static BattleMode GetBattleMode()
    {
        // The as cast turns a non-battle mode, as well as a null one, into null.
        return GetCurMode() as BattleMode;
    }

    public static BattleScene GetBattleScene()
    {
        BattleMode mode = GetBattleMode();
        return mode == null ? null : mode.GetGameScene() as BattleScene;
    }

    // 角色层(即地图的地面节点)
    public static Transform GetRoleLayerTrs()
    {
        // GetCurMode can return null, so callers must only use this once a mode and its scene
        // exist.
        return GetCurMode().GetGameScene().mRoleLayer;
    }

    public static Transform GetGroundTrs()
    {
        return GetRoleLayerTrs();
    }

    // 限制在当前场景的可走范围内, offset 向内收缩
    public static float GetValidPosZ(float z, float offset = 0)
    {
        return GetCurMode().GetGameScene().GetValidPosZ(z, offset);
    }

    // 进入目标场景(-1 为大厅), 场景由游戏模式加载
    public static void ChangeScene(int sceneId, string sceneName, string loadingName)
    {
        // sceneName and loadingName appear only in this log line; the client is told nothing but
        // sceneId.
        Debug.Log(string.Format("ChangeScene {0} {1} ({2})", sceneId, sceneName, loadingName));
        GameSystem.Instance.mClient.EnterGameScene(sceneId);
    }

    public static bool CheckInTargetFB(int fbId)
    {
        BattleScene scene = GetBattleScene();
        return scene != null && scene.mSceneId == fbId;
    }
    #endregion

    // 不同阵营且都不是中立才能攻击
    public static bool CheckCampCanHit(RoleCamp attacker, RoleCamp target)
    {
        // Two different non-neutral camps can hit each other; the same camp twice, or Neutral on
        // either side, gives false.
        return attacker != target && attacker != Camp.Neutral && target != Camp.Neutral;
    }

    public static bool CheckFbIsPassed(int fbId)
    {
        return PlayerSelf.Instance.GetFbManager().GetTargetState(fbId) == FubenManagerNew.FBState.Passed;
    }

    public static Material DuplicateMaterial(Material mat)
    {
        return new Material(mat);
    }

    public static List<Item> GetAllPropsByType(ItemBigType type, int subType = -1)
    {
        return PlayerSelf.Instance.mBackPack.GetAllPropsByType(type, subType);
    }

    #region 字符串解析
    // "id,num;id,num" -> 道具列表, 不合法或不存在的项跳过
    public static List<Item> GetItemsByString(string str)
    {
        List<Item> items = new List<Item>();
        if (string.IsNullOrEmpty(str))
        {
            return items;
        }
        foreach (string s in str.Split(';'))
        {
            string[] idAndNum = s.Split(',');
            int id, num;
            // An entry needs two integer fields and an id known to DataCache, so "1001,5;x,2;7"
            // yields only (1001,5), and only if 1001 exists; fields after the count are ignored.
            if (idAndNum.Length >= 2 && int.TryParse(idAndNum[0], out id) && int.TryParse(idAndNum[1], out num)
                && DataCache.GetPropsById(id) != null)
            {
                items.Add(new Item(id, num));
            }
        }
        return items;
    }

    // "id,id,id" -> 装备id列表
    public static List<int> GetEquipListByString(string str)
    {
        List<int> ids = new List<int>();
        if (string.IsNullOrEmpty(str))
        {
            return ids;
        }
        // Commas and semicolons both separate ids, so "1,2;3" gives 1, 2, 3; empty or non-numeric
        // pieces are dropped.
        foreach (string s in str.Split(',', ';'))
        {
            int id;
            if (int.TryParse(s, out id))
            {
                ids.Add(id);
            }
        }
        return ids;
    }
    #endregion

    #region 计费提示
    public static string GetJiFeiTip(int diamond)
    {
        return string.Format("需要{0}钻石, 钻石不足时将前往充值", diamond);
    }

    public static string GetJiFeiTipGold(int gold)
    {
        return string.Format("需要{0}金币, 金币不足时将前往充值", gold);
    }

    public static string GetRMBPayTip(PayCode code)
    {
        return string.Format("需支付{0}元", DataCache.getChargeItemById((int)code).costPrice);
    }
    #endregion

    // 起点到终点的曲线路径: 中间加一个随机偏移的点
    public static List<Vector3> getRandomPath(Vector3 from, Vector3 to)
    {
        // The straight-line midpoint is shifted by up to 200 units in x and y, with z unchanged,
        // making a three-point path that bends.
        Vector3 mid = Vector3.Lerp(from, to, 0.5f) + new Vector3(Random.Range(-200f, 200f), Random.Range(-200f, 200f), 0);
        return new List<Vector3> { from, mid, to };
    }
}
