/*
 * Lazily finds the scene object named "SceneEffects" as a singleton. EffectInit activates only the
 * children whose name equals the dungeon's model and hides every other child.
 */
using UnityEngine;

/// <summary>
/// 战斗场景的场景特效：子节点按地图模型命名，只显示当前关卡地图的那一组
/// </summary>
public class SceneEffects : MonoBehaviour
{
    private static SceneEffects instance;

    public static SceneEffects Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("SceneEffects").GetComponent<SceneEffects>();
            }
            return instance;
        }
    }

    public void EffectInit(DataFuben fuben)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            child.gameObject.SetActive(child.name == fuben.model);
        }
    }
}
