/*
 * Static access point for on-screen tips; it is set by the most recent Awake. Text tips appear one
 * at a time: a new one replaces the existing one before a SystemTipItem prefab is spawned. Reward
 * tips stack instead: existing SysResTipItems move up 56 units and the new one appears at the
 * origin. Prefabs come from BattleResMgr. When an item's fade ends, it calls RemoveItem or
 * RemoveResItem, which drops it from its list and destroys it.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class SystemTip : MonoBehaviour
{
    private const float ItemMoveUpVal = 56;

    private static SystemTip instance;

    private List<SystemTipItem> itemList = new List<SystemTipItem>();
    private List<SysResTipItem> resItemList = new List<SysResTipItem>();
    void Awake()
    {
        instance = this;
        itemList.Clear();
    }

    public static SystemTip Instance { get { return instance; } }

    public void Display(string words, float time = 2f, float vVal =0)
    {
        Debug.Log("Tip " + words);
        if (itemList.Count > 0)
        {
            // Replaces the earlier text tip so that text tips do not overlap.
            RemoveItem(itemList[0]);
        }
        GameObject itemObj = BattleResMgr.Instance.GetUIGameobject("SystemTipItem");
        if (itemObj != null)
        {
            GameObject spwanObj = GameObject.Instantiate(itemObj);
            RectTransform rt = spwanObj.GetComponent<RectTransform>();
            // Parenting under this rect makes vVal a vertical offset from this object's anchor.
            rt.SetParent(gameObject.GetComponent<RectTransform>());
            rt.anchoredPosition = new Vector2(0,vVal);
            rt.localScale = Vector3.one;
            rt.localEulerAngles = Vector3.zero;
            SystemTipItem item = spwanObj.GetComponent<SystemTipItem>();
            if (item != null)
            {
                itemList.Add(item);
                item.Init(words, time, this);
            }
        }
    }

    public void Display(int gold, int diamond)
    {
        foreach (SysResTipItem item in resItemList)
        {
            // Destroyed items compare equal to null in Unity and are skipped.
            if (item == null)
            {
                continue;
            }
            // Pushes older rewards upward so the newest one sits below them at the origin.
            item.MoveUp(ItemMoveUpVal);
        }
        GameObject itemObj = BattleResMgr.Instance.GetUIGameobject("SysResTipItem");
        if (itemObj != null)
        {
            GameObject spwanObj = GameObject.Instantiate(itemObj);
            RectTransform rt = spwanObj.GetComponent<RectTransform>();
            rt.SetParent(gameObject.GetComponent<RectTransform>());
            rt.anchoredPosition = new Vector2(0, 0);
            rt.localScale = Vector3.one;
            rt.localEulerAngles = Vector3.zero;

            SysResTipItem item = spwanObj.GetComponent<SysResTipItem>();
            if (item != null)
            {
                resItemList.Add(item);
                item.Init(gold, diamond, this);
            }
        }
    
    }

    public void RemoveItem(SystemTipItem item)
    {
        if (item != null)
        {
            itemList.Remove(item);
            GameObject.Destroy(item.gameObject);
        }
    }

    public void RemoveResItem(SysResTipItem item)
    {
        if (item != null)
        {
            resItemList.Remove(item);
            GameObject.Destroy(item.gameObject);
        }
    }

    void Update()
    {
    }
}
