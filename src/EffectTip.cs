/*
 * Shows a short-lived icon over the battle UI: Display clones the EffectTipItem prefab under this
 * object, sets its sprite and lets ObjKiller remove it after ShowTime.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗中使用道具后的效果提示图标
/// </summary>
public class EffectTip : MonoBehaviour
{
    //提示停留时间
    private const float ShowTime = 1.5f;

    private static EffectTip instance;

    public static EffectTip Instance
    {
        get
        {
            if (instance == null)
            {
                // Found lazily by name on first access, so the scene needs an active object named
                // EffectTip carrying this component.
                instance = GameObject.Find("EffectTip").GetComponent<EffectTip>();
            }
            return instance;
        }
    }

    public void Display(string icon)
    {
        GameObject itemObj = BattleResMgr.Instance.GetUIGameobject("EffectTipItem");
        if (itemObj == null)
        {
            return;
        }
        GameObject spwanObj = GameObject.Instantiate(itemObj);
        RectTransform rt = spwanObj.GetComponent<RectTransform>();
        rt.SetParent(gameObject.GetComponent<RectTransform>());
        rt.anchoredPosition = Vector2.zero;
        rt.localScale = Vector3.one;
        spwanObj.GetComponent<Image>().sprite = BattleResMgr.Instance.GetUISprite(icon);
        spwanObj.AddComponent<ObjKiller>().mAliveTime = ShowTime;
    }
}
