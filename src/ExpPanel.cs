/*
 * A strip of exp material grids for feeding exp items to the partner UIRole currently shows.
 * Display builds one grid per Cailiao id of sub type 0 in the data tables, carrying the backpack
 * count of each, or hides the panel when the backpack has none of that type. Pressing or
 * long-pressing a grid with stock passes its id to GameBrain.EatExpDrag. With no stock, or once
 * OnPropsUpdage finds every count at zero while the panel is active, it calls
 * FunctionUtility.OpenUIChaoZhiUp when NewActivityAbout allows it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ExpPanel : MonoBehaviour
{
    public RectTransform m_ItemRoot;
    public RectTransform m_LeftSpace;
    public RectTransform m_RightSpace;
    public Image m_Block;
    public Image m_TouchForGuide;

    List<GoodsGrid> m_GoodsList = new List<GoodsGrid>();

    void Awake()
    {
        EventTriggerListener.Get(m_Block.gameObject).onClick = OnBlockClick;
        EventTriggerListener.Get(m_TouchForGuide.gameObject).onClick = OnBlockClick;
    }


    /// <summary>
    /// Returns the touch object of the first grid holding that id, or null if none matches.
    /// </summary>
    public GameObject GetTargetDragObj(int dragId)
    {
        foreach (var item in m_GoodsList)
        {
            if (item.GetItem() != null && item.GetItem().EditId == dragId)
            {
                return item.mTouch.gameObject;
            }
        }
        return null;
    }


    void OnBlockClick(GameObject go)
    {
        gameObject.SetActive(false);
    }

    public void Display()
    {
        List<int> expIds = DataCache.GetTargetTypeIds((int)ItemBigType.Cailiao, 0);
        List<Item> expItems = PlayerSelf.Instance.mBackPack.GetAllPropsByType(ItemBigType.Cailiao, 0);

        // The check uses backpack items, but grids are made for every id in the data table, so ids
        // the player has none of still get a grid with count 0.
        if (expItems.Count <= 0)
        {
            gameObject.SetActive(false);
            return;
        }

		// Old grids are removed before the rebuild, so repeated calls do not add duplicates.
		foreach(var p in m_GoodsList) {
			GameObject.DestroyImmediate(p.gameObject);
		}
		m_GoodsList.Clear();
        GameObject gridPrefab = BattleResMgr.Instance.GetUIGameobject("GoodsGrid");
        foreach (var id in expIds)
        {
            GameObject newGrid = GameObject.Instantiate(gridPrefab);
            RectTransform rt = newGrid.GetComponent<RectTransform>();
            rt.SetParent(m_ItemRoot);
            rt.anchoredPosition = Vector2.zero;
            rt.localScale = Vector3.one;
            rt.localEulerAngles = Vector3.zero;

            int counts = PlayerSelf.Instance.mBackPack.GetTotalNumById(id);
            Item item = new Item(id, counts);
            GoodsGrid grid = newGrid.GetComponent<GoodsGrid>();
            grid.SetItem(item, 0, gameObject, true, 1.0f, 0.2f);
            m_GoodsList.Add(grid);
        }
        // The spacers are moved to the ends so they sit on either side of the grids.
        m_LeftSpace.SetAsFirstSibling();
        m_RightSpace.SetAsLastSibling();
        GuideManagerNew.Instance.OnUIActive(gameObject.name);
    }

    public void OnGoodsGridClick(GoodsGrid grid)
    {
        //不需要干什么
    }
    public void OnGoodsGridPressed(GoodsGrid grid)
    {
        Debug.Log("Pressed");
        if (grid.GetItem() != null)
        {
            // The scale tween restarts from its beginning on each press; grids without a
            // TweenScale skip it.
            TweenScale ts = grid.GetComponent<TweenScale>();
            if (ts != null)
            {
                ts.ResetToBeginningExtension();
                ts.PlayForward();
            }
            if (grid.GetItem().Number > 0)
			{
                GameBrain.Instance.EatExpDrag(UIRole.Instance.GetCurPartner(), grid.GetItem().EditId);
            }
            else
            {
                if(NewActivityAbout.GetNewActPopAllowed())
                {
                    FunctionUtility.OpenUIChaoZhiUp();
                }
            }            
        }

    }
    /// <summary>
    /// Same as a press, but without the scale tween.
    /// </summary>
    public void OnGoodsGridLongPress(GoodsGrid grid)
    {
        Debug.Log("LongPressed");
        if (grid.GetItem() != null)
        {
            if (grid.GetItem().Number > 0)
            {
                GameBrain.Instance.EatExpDrag(UIRole.Instance.GetCurPartner(), grid.GetItem().EditId);
            }
            else
            {
                if (NewActivityAbout.GetNewActPopAllowed())
                {
                    FunctionUtility.OpenUIChaoZhiUp();
                }
            }
        }

    }

    /// <summary>
    /// Refreshes every grid's count from the backpack; each grid made by Display holds an item, so
    /// GetItem is read without a null check.
    /// </summary>
    public void OnPropsUpdage()
    {
        int totalCounts = 0;
        foreach (var p in m_GoodsList)
        {
            int counts = PlayerSelf.Instance.mBackPack.GetTotalNumById(p.GetItem().EditId);
            p.UpdateCounts(p.GetItem().EditId, counts);
            totalCounts += counts;
        }

        // The popup opens only while the panel is active and all counts add up to zero.
        if(totalCounts <= 0 && gameObject.activeSelf == true)
        {
            //从吃经验界面中全部消耗完了经验道具时弹出超值大礼，邮件拿的也是这个弹出的
            if (NewActivityAbout.GetNewActPopAllowed())
            {
                FunctionUtility.OpenUIChaoZhiUp();
            }
        }
    }
}
