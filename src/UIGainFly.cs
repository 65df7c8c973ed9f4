/*
 * Turns each gain event into a staggered flight of icons. OnGainFly builds a sprite list and a
 * destination list, and the Fly coroutine spawns one GainFlyItem prefab per pair, one every
 * mInterval seconds. Init re-registers the listener and OnDestroy unregisters it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 大厅获得物品时的飞行图标：道具飞向背包，金币、钻石飞向资源栏
/// </summary>
public class UIGainFly : UIWindow, GainFlyNotify.Listener
{
    public Transform mBagPoint;
    public UnityEngine.UI.Image mGoldIcon;
    public UnityEngine.UI.Image mDiamondIcon;

    public float mInterval = 0.1f;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_GainFly;
        windowType = WindowType.Fixed;
    }

    public void Init()
    {
        GainFlyNotify.Instance.RemoveListener(this);
        GainFlyNotify.Instance.AddListener(this);
    }

    void OnDestroy()
    {
        GainFlyNotify.Instance.RemoveListener(this);
    }

    public void OnGainFly(List<Item> items, int gold, int diamond)
    {
        List<Sprite> sprites = new List<Sprite>();
        // The two lists stay index-aligned, so sprite i flies to targets[i]; two items plus gold
        // give three icons, two bound for the bag and one for the gold icon.
        List<Transform> targets = new List<Transform>();
        if (items != null)
        {
            foreach (Item item in items)
            {
                sprites.Add(BattleResMgr.Instance.GetUISprite(item.Icon));
                targets.Add(mBagPoint);
            }
        }
        // Gold and diamond each add one icon, whatever the amount, and only when it is positive.
        if (gold > 0)
        {
            sprites.Add(mGoldIcon.sprite);
            targets.Add(mGoldIcon.transform);
        }
        if (diamond > 0)
        {
            sprites.Add(mDiamondIcon.sprite);
            targets.Add(mDiamondIcon.transform);
        }
        StartCoroutine(Fly(sprites, targets));
    }

    IEnumerator Fly(List<Sprite> sprites, List<Transform> targets)
    {
        GameObject src = Resources.Load(Global.UIPrefabPath + "GainFlyItem") as GameObject;
        for (int i = 0; i < sprites.Count; i++)
        {
            GameObject go = Instantiate(src);
            go.transform.SetParent(transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            GainFlyItem fly = go.GetComponent<GainFlyItem>();
            // Only the target's world x and y are passed; z is dropped.
            Vector3 target = targets[i].position;
            fly.FlyItem(sprites[i], new Vector2(target.x, target.y));
            fly.StartFly();
            // The wait follows each spawn, so with the default 0.1 s three icons start at 0, 0.1
            // and 0.2 s.
            yield return new WaitForSeconds(mInterval);
        }
    }
}
