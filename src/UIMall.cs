/*
 * Builds the shop window from every mall entry in the data cache. Each show destroys the previous
 * rows, instantiates one MallItem prefab per entry under the grid root and fills it, and hiding
 * destroys the rows again. Vertical fitting is switched off while rows are added and turned back
 * on by a delayed coroutine. Each row forwards buy taps with its mall id to the shared buy dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MallItem : MonoBehaviour
{
    public Text mItemName;
    public Image mItemIcon;
    public Image mCoinIcon;
    public Text mCoinValue;
    public Text mNum;
    public Button mBuy;

    /// <summary>
    /// Stays zero until SetItem succeeds, so taps on an unfilled row are ignored by OnBuyClick.
    /// </summary>
    private int mMallId;

    void Awake()
    {
        EventTriggerListener.Get(mBuy.gameObject).onClick = OnBuyClick;
    }

    public void SetItem(DataMall data)
    {
        // A null entry, or one whose eid has no props data, leaves the row untouched.
        if (data == null)
        {
            return;
        }

        DataProps item = DataCache.GetPropsById(data.eid);
        if (item == null)
        {
            return;
        }

        mMallId = data.id;

        mItemName.text = data.name;
        mItemIcon.sprite = BattleResMgr.Instance.GetUISprite(item.icon);
        // Quantities of 1 or less show no number.
        mNum.text = data.count > 1 ? data.count.ToString() : string.Empty;
        // Coin type 0 uses the gold sprite; any other value uses diamond.
        if (data.coinType == 0)
        {
            mCoinIcon.sprite = BattleResMgr.Instance.GetUISprite("gold");
        }
        else
        {
            mCoinIcon.sprite = BattleResMgr.Instance.GetUISprite("diamond");
        }
        mCoinValue.text = data.price.ToString();
    }

    void OnBuyClick(GameObject go)
    {
        if (mMallId <= 0)
        {
            return;
        }

        FunctionUtility.ShowBuyDlg(mMallId);
    }
}

public class UIMall : UIWindow
{
    public GameObject mGridRoot;
    public Button mClose;

    private List<MallItem> mMallList = new List<MallItem>();

    /// <summary>
    /// Points to the window whose InitWindowOnAwake ran last.
    /// </summary>
    public static UIMall Instance
    {
        get;
        private set;
    }

    public override void InitWindowOnAwake()
    {
        Instance = this;

        windowId = WindowID.WindowID_Mall;
        windowType = WindowType.Normal;

        EventTriggerListener.Get(mClose.gameObject).onClick = OnCloseClick;
    }

    public override void OnShow()
    {
        ClearAllItems();

        // Fitting stays unconstrained while rows are added, and it also stays so if the prefab is
        // missing and the method returns early.
        ContentSizeFitter fit = mGridRoot.GetComponent<ContentSizeFitter>();
        fit.verticalFit = ContentSizeFitter.FitMode.Unconstrained;

        Dictionary<int, DataMall> listMalls = DataCache.GetAllMallItems();
        GameObject prefab = BattleResMgr.Instance.GetUIGameobject("MallItem");
        if (prefab == null)
        {
            return;
        }
        foreach (var item in listMalls)
        {
            // Rows are created in the dictionary's enumeration order.
            GameObject grid = GameObject.Instantiate(prefab);
            AddChild(grid);
            MallItem mi = grid.GetComponent<MallItem>();
            mMallList.Add(mi);
            mi.SetItem(item.Value);
        }
        //fix 显示问题， Fit MODE会有错乱
        StartCoroutine(FixlayoutDelay(0.5f));
    }
    IEnumerator FixlayoutDelay(float delay)
    {
        // After the delay, switching back to PreferredSize resizes the grid to fit its rows, and
        // the position reset moves it back to the origin.
        yield return new WaitForSeconds(delay);
        ContentSizeFitter fit = mGridRoot.GetComponent<ContentSizeFitter>();
        fit.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        RectTransform rt = mGridRoot.GetComponent<RectTransform>();
        rt.anchoredPosition = Vector2.zero;
    }
    void AddChild(GameObject grid)
    {
        RectTransform rt = grid.GetComponent<RectTransform>();
        rt.SetParent(mGridRoot.GetComponent<RectTransform>());
        rt.anchoredPosition = new Vector2(0f, 0f);
        rt.localScale = Vector3.one;
        rt.localEulerAngles = Vector3.zero;
    }
    void ClearAllItems()
    {
        foreach (MallItem i in mMallList)
        {
            // Immediate destruction takes old rows out of the grid before new ones are added in
            // the same frame.
            GameObject.DestroyImmediate(i.gameObject);
        }
        mMallList.Clear();
    }

    public override void OnHide()
    {
        ClearAllItems();
    }

    void OnCloseClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("close", 1f);
        UIWindowManager.Instance.HideUIWindow(WinId);
    }
}
