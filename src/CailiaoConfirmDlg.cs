/*
 * Works out how many of the player's material items to spend on strengthening one piece of
 * equipment, shows them as goods grids with the gold cost, and sends them off on confirm. Display
 * must run first: it merges the material stacks by id, picks counts within both the exp target and
 * the gold the player has, and fills mItemList, mExpTotal and mGoldTotal. OnConfirmClick then
 * passes that list and gold to GameBrain and hides the dialog, while close and cancel only hide
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CailiaoConfirmDlg : MonoBehaviour
{
    public Button mClose;

    public Button mConfirm;
    public Button mCancel;

    public GameObject mGoodsRoot;

    public Text mGoldNeed;

    /// <summary>
    /// Exp the chosen materials give, capped at what the equipment still needs to reach its top
    /// level; mGoldTotal is the gold charged for that exp.
    /// </summary>
    int mExpTotal;
    int mGoldTotal;

    Equipment mEquipTarget;

    /// <summary>
    /// Items handed to the strengthen call on confirm, one per material id, with Number set to the
    /// count chosen.
    /// </summary>
    List<Item> mItemList = new List<Item>();

    void Awake()
    {
        EventTriggerListener.Get(mClose.gameObject).onClick = OnCloseClick;
        EventTriggerListener.Get(mConfirm.gameObject).onClick = OnConfirmClick;
        EventTriggerListener.Get(mCancel.gameObject).onClick = OnCancelClick;
    }

    void ClearAllGrids()
    {
        // Destroy is deferred to the end of the frame, so childCount stays the same while this
        // loop walks the children by index.
        for (int i = 0; i < mGoodsRoot.transform.childCount; i++)
        {
            GameObject child = mGoodsRoot.transform.GetChild(i).gameObject;
            Destroy(child);
        }

        mItemList.Clear();
    }

    /// <summary>
    /// One merged material stack: exp per unit, units owned, units chosen (use) and exp of the
    /// whole stack (totalAdd).
    /// </summary>
    public class ItemCL
    {
        public int eid;
        public int exp;
        public int number;
        public int use;
        public int totalAdd;
    }

    public void Display(Equipment equip, int totalExp)
    {
        ClearAllGrids();

        mEquipTarget = equip;

        List<Item> cailiaoList = ToolUtility.GetAllPropsByType(ItemBigType.Cailiao, 1);

        //要按经验从少到多来, 这样好做后期处理，所以这里确定个往“列表”里面搜的原则。
        List<ItemCL> cailiaoByExp = new List<ItemCL>();
        // Merges stacks with the same EditId and keeps the list ordered by exp from largest to
        // smallest, because a new id is inserted before the first entry whose exp is smaller. E.g.
        // stacks with exp 30, 100 and another 30 of the same id end as [100, 30 with both counts].
        foreach (var p in cailiaoList) {
            if (cailiaoByExp.Count == 0) {
                ItemCL entry = new ItemCL();
                entry.eid = p.EditId;
                entry.exp = p.Exp;
                entry.number = p.Number;
                entry.totalAdd = entry.exp * entry.number;
                cailiaoByExp.Add(entry);
            }
            else {
                int index = 0;
                bool isSame = false;
                foreach (var existing in cailiaoByExp) {
                    if (existing.eid == p.EditId) {
                        //找到个硬道理的
                        existing.number += p.Number;
                        existing.totalAdd = existing.exp * existing.number;
                        isSame = true;
                        break;
                    }
                    else {
                        if (existing.exp < p.Exp) {
                            isSame = false;
                            break;
                        }
                    }
                    index++;
                }
                if (!isSame) {
                    //说明没找到，找个合格的位置一掏
                    ItemCL entry = new ItemCL();
                    entry.eid = p.EditId;
                    entry.exp = p.Exp;
                    entry.number = p.Number;
                    entry.totalAdd = entry.exp * entry.number;
                    cailiaoByExp.Insert(index, entry);
                }
            }
        }
        cailiaoList.Clear();

        //优先按经验从小到大来使用，但是一定要先节制一下，按照金币允许的上限，先设定一下经验的上限
        int expLimitGold = GameCalculate.Instance.GetExpByGold(PlayerSelf.Instance.Gold);
        // The target is the smaller of the requested exp and the exp the player's gold can pay
        // for.
        int expLimit = Mathf.Min( expLimitGold , totalExp);
        {
            int expLeft = expLimit;
            int expTotal = 0;
            // Greedy pass from the largest exp down: each stack gives as many units as fit in what
            // is left without passing the target. E.g. target 250 with stacks 100×3 and 30×1 takes
            // two 100s (50 left), then the single 30, leaving a gap of 20 at a total of 230.
            foreach (var item in cailiaoByExp) {
                int counts = expLeft / item.exp;
                item.use = item.number >= counts ? counts : item.number;
                expLeft -= item.use * item.exp;
                expTotal += item.use * item.exp;
            }
            //填坑，也就是间隙
            if (expLeft > 0) {
                bool hasUse = false;
                // Scans from the smallest exp upward and adds one more of the first item with
                // spare stock, so the total may pass the target. In the example this adds another
                // 30 for 280. When the gold cannot pay for what that item brings (up to the
                // equipment's top level), the 20 gap stays unfilled instead.
                for (int i = cailiaoByExp.Count - 1; i >= 0; i--) {
                    // Any stack with spare units was limited by expLeft during the greedy pass, so
                    // its exp is larger than the gap and one more unit closes it; that is why the
                    // error below should not trigger. In the 100×3 and 30×1 case the 30 stack has
                    // none spare, so a third 100 is taken for 330.
                    if (cailiaoByExp[i].number > cailiaoByExp[i].use) {
                        //大填小
                        if (Mathf.Min(expTotal + cailiaoByExp[i].exp, GetExpNeedTotalToLevel(equip, equip.LevelMax)) > expLimitGold) {
                            //地方不够了，并且没有更低的了
                            break;
                        }
                        expLeft -= cailiaoByExp[i].exp;
                        expTotal += cailiaoByExp[i].exp;
                        cailiaoByExp[i].use++;
                        hasUse = true;
                        break;
                    }
                }
                if (hasUse && expLeft > 0) {
                    Debug.LogError("这种情况不应该出现，要是出现了，就是这个思路有漏洞，需要重新考虑！！！！！！！！！！！！");
                }
            }
            if (expLeft < 0) {
                expLeft = 0;
            }
            int expTotalToMax = GetExpNeedTotalToLevel(equip, equip.LevelMax);
            // Exp past the top level is dropped here, so gold is charged only for exp the
            // equipment can take.
            mExpTotal = Mathf.Min(expTotalToMax, expTotal);
        }

        mGoldTotal = GameCalculate.Instance.GetGoldNeedByExp(mExpTotal);
        mGoldNeed.text = "X " + mGoldTotal;

        // Stacks with no units chosen are skipped, and ids missing from the props data are left
        // out of the list.
        foreach (var item in cailiaoByExp) {
            if (item.use <= 0) {
                continue;
            }
            DataProps dp = DataCache.GetPropsById(item.eid);
            if (dp != null) {
                Item used = new Item(dp);
                used.Number = item.use;
                mItemList.Add(used);
            }
        }
        // If the prefab fails to load, the list is still kept for confirm but no grids are shown.
        GameObject gridPrefab = Resources.Load(Global.UIPrefabPath + "GoodsGrid") as GameObject;
        if (gridPrefab != null) {
            foreach (var item in mItemList) {
                GameObject newGrid = GameObject.Instantiate(gridPrefab);
                AddChild(newGrid);
                GoodsGrid grid = newGrid.GetComponent<GoodsGrid>();
                grid.SetItem(item, 0, gameObject, false, 1.0f, 0.2f);
            }
        }
        GuideManagerNew.Instance.OnUIActive(gameObject.name);
    }

    /// <summary>
    /// Returns the exp still needed to go from the current level to toLevel: the per-level costs
    /// for levels equip.Level through toLevel-1 are summed and ExpCur is taken off, giving 0 when
    /// the equipment data is missing or ExpCur already covers it. E.g. level 3 to 5 with costs 40
    /// and 60 and ExpCur 25 gives 75.
    /// </summary>
    int GetExpNeedTotalToLevel(Equipment equip, int toLevel)
    {
        DataEquip de = DataCache.GetEquipById(equip.EditId);
        if (de == null) {
            return 0;
        }
        int total = 0;
        int start = equip.Level;
        int end = toLevel;
        //比如从3级到5级，针对的都是当前等级到3级到4级的经验差
        for (int i = start; i < end; i++) {
            total += GameCalculate.Instance.GetEquipStrengthExp(de.level, i, de.expRatio, de.expneed);
        }
        if (equip.ExpCur >= total) {
            return 0;
        }
        return total - equip.ExpCur;
    }

    void AddChild(GameObject grid)
    {
        RectTransform rt = grid.GetComponent<RectTransform>();
        rt.SetParent(mGoodsRoot.GetComponent<RectTransform>());
        rt.anchoredPosition = new Vector2(0f, 0f);
        rt.localScale = Vector3.one;
        rt.localEulerAngles = Vector3.zero;
    }

    public void OnGoodsGridClick(GoodsGrid grid)
    {
        //不需要干什么
    }


    void OnCloseClick(GameObject go)
    {
        gameObject.SetActive(false);
    }

    void OnConfirmClick(GameObject go)
    {
        // Uses the list and gold from the last Display; the partner passed is whichever one UIRole
        // currently shows.
        GameBrain.Instance.StrengthenEquipNew(mEquipTarget, UIRole.Instance.GetCurPartner(), mItemList, mGoldTotal);
        gameObject.SetActive(false);
    }

    void OnCancelClick(GameObject go)
    {
        gameObject.SetActive(false);
    }

}
