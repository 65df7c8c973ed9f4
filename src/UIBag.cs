/*
 * Bag window that lists backpack items of the chosen category in a grid of cells and shows the
 * selected one in an info panel. OnShow sets up the three category tabs and opens tab 0.
 * ShowTargetTab clears the grid and builds at least 16 cells, filling the first ones with that
 * category's items and leaving the rest empty. While shown, the window listens to backpack
 * changes, and OnBackPackUpdate refills the existing cells, adding more when needed. Clicking a
 * cell that holds an item moves the selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class UIBag : UIWindow, BackPackUpdateNotify.Listener
{
    public static UIBag Instance {
        get;
        private set;
    }

    public Button       mCloseBtn;
    public GameObject   mPanel;
    public TabItem[]    mTabs;

    public GameObject   mGridsRoot;
    public GoodsInfoInBag mGoodsInfo;

    // 出售和使用窗口
    public SellDialog   mSellDialogScript;
    public UseDialog    mUseDialogScript;

    public ScrollRect   mScrollRect;
    
    /// <summary>
    /// Index of the open tab; OnBackPackUpdate uses it to pick the category to reload.
    /// </summary>
    private int         mCurTabIndex;
    /// <summary>
    /// Cell whose selection mark is on, or null when none.
    /// </summary>
    private GoodsGrid   mCurSelGrid;

    List<GoodsGrid>     mGoodsGrids = new List<GoodsGrid>();
    /// <summary>
    /// Minimum number of cells built, even for an empty category.
    /// </summary>
    static  int         GridsNumMin = 16;

    //------------------------------------------------------------------------
    public override void InitWindowOnAwake()
    {
        windowId    = WindowID.WindowID_Bag;
        windowType  = WindowType.Normal;
        
        EventTriggerListener.Get(mCloseBtn.gameObject).onClick = OnCloseClick;
    }

    void OnCloseClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("close", 1.0f);
        UIWindowManager.Instance.HideUIWindow(WindowID.WindowID_Bag);
    }

    void OnEnable()
    {
        // Instance is only set while the window is enabled.
        Instance = this;
    }

    void OnDisable()
    {
        Instance = null;
        BackPackUpdateNotify.Instance.RemoveListener(this);
    }

    public GameObject   GetItemObjectById(int eid)
    {
        foreach (var item in mGoodsGrids)
        {
            if(item.CheckInGrid(eid))
            {
                return item.gameObject;
            }
        }

        return null;
    }

    //------------------------------------------------------------------------
    public override void OnShow()
    {
        BackPackUpdateNotify.Instance.AddListener(this);

        // 初始化右侧信息栏
        mGoodsInfo.OnShow();
        
        // 出售和使用窗口
        mSellDialogScript.gameObject.SetActive(false);
        mUseDialogScript.gameObject.SetActive(false);

        int idx = 0;
        foreach (var item in mTabs)
        {
            // Moving each tab to first sibling in turn reverses their order among siblings, so tab
            // 0 ends up last.
            item.GetComponent<RectTransform>().SetAsFirstSibling();

            ItemBigType type = GetTypeByTabIndex(idx);

            string str = GetTypeNameString(type);

            item.Init(str, idx, this.gameObject, true);

            idx++;
        }

		// The bag opens on the first tab on each show.
		ShowTargetTab(0);
    }

    void ClearAllGrids()
    {
        foreach (var item in mGoodsGrids)
        {
            // DestroyImmediate removes the cells at once, so they are gone before new cells are
            // added under the same root.
            Object.DestroyImmediate(item.gameObject);
        }
        mGoodsGrids.Clear();
    }

    //------------------------------------------------------------------------
    public override void OnHide()
    {
        ClearAllGrids();
        

        BackPackUpdateNotify.Instance.RemoveListener(this);

        mGoodsInfo.OnHide();
    }

    //------------------------------------------------------------------------
    public void OnTabClick(int index)
    {
        // Every other tab is unselected here; the clicked tab is marked selected inside
        // ShowTargetTab.
        int tabCount = mTabs.Length;
        for (int i = 0; i < tabCount; i++)
        {
            if(i == index)
            {
                // 可以相应逻辑
                ShowTargetTab(index);
            }
            else
            {
                // 设置为未选中
                mTabs[i].SetSelectedState(false);
            }
        }
    }

    //------------------------------------------------------------------------
    public void OnBackPackUpdate()
    {
        ItemBigType type            = GetTypeByTabIndex(mCurTabIndex);
        List<Item> itemList         = ToolUtility.GetAllPropsByType(type);

        int itemNum                 = itemList.Count;

        int childNum                = mGoodsGrids.Count;

        // The cell count is the largest of 16, the item count and the cells already built, so this
        // never removes cells. For example, 20 cells and 5 items keep 20 cells (5 filled, 15
        // empty), while 25 items with 20 cells add 5.
        int maxNum                  = Mathf.Max(Mathf.Max(GridsNumMin, itemNum), 
                                        childNum);

        GameObject prefab           = null;
        if(maxNum > childNum)
        {
            // The prefab is only fetched when new cells are needed.
            prefab = BattleResMgr.Instance.GetUIGameobject("GoodsGrid");
        }

        for (int i = 0; i < maxNum; i++)
        {
            if (i >= childNum)
            {
                if (prefab != null)
                {
                    GameObject go = Object.Instantiate(prefab);

                    AddChild(go);

                    GoodsGrid script = go.GetComponent<GoodsGrid>();

                    mGoodsGrids.Add(script);

                    if (i < itemNum)
                    {
                        script.SetItem(itemList[i], i, this.gameObject);
                    }
                    else
                    {
                        script.SetItem(null, i, this.gameObject);
                    }
                }
            }
            else
            {
                if (i < itemNum)
                {
                    mGoodsGrids[i].SetItem(itemList[i], i, this.gameObject);
                }
                else
                {
                    mGoodsGrids[i].SetItem(null, i, this.gameObject);
                }
            }
        }

        // With items, the first cell is selected and shown. Otherwise the selection is cleared,
        // but the empty first cell is still shown in the info panel.
        if (itemList.Count > 0)
        {
            mGoodsInfo.ShowInfo(mGoodsGrids[0]);
            mCurSelGrid = mGoodsGrids[0];
            mCurSelGrid.SetSelected(true);
        }
        else
        {
            mCurSelGrid = null;
            mGoodsInfo.ShowInfo(mGoodsGrids[0]);
        }        
    }

    //------------------------------------------------------------------------
    public void OnPropsGainNotify(List<Item> itemList, int gold, int diamond)
    {
    }

    public void OnPropsUsed(int eid)
    {

    }

    //------------------------------------------------------------------------
    public void     ShowTargetTab(int index)
    {
        // Indexes past the last tab are ignored.
        if (index < mTabs.Length)
        {
            ClearAllGrids();

            ContentSizeFitter cs = mGridsRoot.GetComponent<ContentSizeFitter>();
            // Vertical fitting is off while cells are rebuilt; ToTop turns it back on half a
            // second later.
            cs.verticalFit = ContentSizeFitter.FitMode.Unconstrained;

            mCurTabIndex = index;
            mTabs[index].SetSelectedState(true);

            ItemBigType type = GetTypeByTabIndex(index);

            List<Item> itemList = ToolUtility.GetAllPropsByType(type);

            int gridCount = itemList.Count;
            // Clamp with min 16 and max equal to the item count gives 16 below 16 items and the
            // item count otherwise: 5 items build 16 cells, 20 items build 20.
            gridCount = Mathf.Clamp(gridCount, GridsNumMin, gridCount);

            // This prefab is loaded from Resources, while OnBackPackUpdate gets it from
            // BattleResMgr.
            GameObject src = Resources.Load(Global.UIPrefabPath + "GoodsGrid") as GameObject;

            if (src != null)
            {           
                for (int i = 0; i < gridCount; i++)
                {
                    GameObject go = Object.Instantiate(src);

                    AddChild(go);

                    GoodsGrid script = go.GetComponent<GoodsGrid>();

                    mGoodsGrids.Add(script);

                    if (i < itemList.Count)
                    {
                        script.SetItem(itemList[i], i, this.gameObject);
                    }
                    else
                    {
                        script.SetItem(null, i, this.gameObject);
                    }
                }
                    
            }

            if (mGoodsGrids.Count > 0)
            {
                mGoodsInfo.ShowInfo(mGoodsGrids[0]);
                mCurSelGrid = mGoodsGrids[0];
                mCurSelGrid.SetSelected(true);
            }
            else
            {
                mCurSelGrid = null;
                mGoodsInfo.ShowInfo(mGoodsGrids[0]);
            }

            StartCoroutine(ToTop());
        }
    }

    /// <summary>
    /// Half a second after a tab is built, restores preferred-size fitting on the grid root and
    /// puts the root back at anchored position (0,0).
    /// </summary>
    IEnumerator ToTop()
    {
        yield return new WaitForSeconds(0.5f);

        ContentSizeFitter cs = mGridsRoot.GetComponent<ContentSizeFitter>();
        cs.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        

        RectTransform rt = mGridsRoot.GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(0, 0);
    }

    /// <summary>
    /// Parents a cell under the grid root and resets its position, scale and rotation, so the
    /// prefab's own transform does not carry over.
    /// </summary>
    void AddChild(GameObject grid)
    {
        RectTransform tr = grid.GetComponent<RectTransform>();

        tr.SetParent(mGridsRoot.GetComponent<RectTransform>());

        tr.anchoredPosition = new Vector2(0, 0);

        tr.localScale = Vector3.one;
        tr.localEulerAngles = Vector3.zero;
    }
    //------------------------------------------------------------------------
    string      GetTypeNameString(ItemBigType type)
    {
        // An unknown type gives an empty name.
        string str = string.Empty;

        switch (type)
        {
            case ItemBigType.Daoju:
                str = Global.DaoJu;
                break;
            case ItemBigType.Cailiao:
                str = Global.CaiLiao;
                break;
            case ItemBigType.Tuzhi:
                str = Global.TuZhi;
                break;
            default:
                break;
        }

        return str;
    }

    /// <summary>
    /// Tabs 0, 1 and 2 map to Daoju, Cailiao and Tuzhi; any other index falls back to Daoju.
    /// </summary>
    ItemBigType     GetTypeByTabIndex(int index)
    {
        ItemBigType type = ItemBigType.Daoju;

        switch (index)
        {
            case 0:
                type = ItemBigType.Daoju;
                break;
            case 1:
                type = ItemBigType.Cailiao;
                break;
            case 2:
                type = ItemBigType.Tuzhi;
                break;
            default:
                break;
        }

        return type;
    }

    void            ShowGridItemInfo(GoodsGrid grid)
    {
        mGoodsInfo.ShowInfo(grid);
    }

    public void     ShowSellDialog(Item item, int index)
    {
        mSellDialogScript.gameObject.SetActive(true);
        mSellDialogScript.SetGridItem(item, index);
    }

    public void     ShowUseDialog(Item item, int index = 0)
    {
        mUseDialogScript.gameObject.SetActive(true);
        mUseDialogScript.SetGridItem(item, index);
    }

    public void     OnGoodsGridClick(GoodsGrid grid)
    {
        if(grid != null)
        {
            // Clicks on empty cells leave the selection unchanged.
            if(grid.GetItem()  != null)
            {
                if (mCurSelGrid != null)
                {
                    mCurSelGrid.SetSelected(false);
                }

                mCurSelGrid = grid;
                mCurSelGrid.SetSelected(true);
                this.ShowGridItemInfo(grid);
            }
        }
    }
}
