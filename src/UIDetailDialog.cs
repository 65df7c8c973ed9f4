/*
 * Popup that shows one item's icon, name and count and lists its sources, with one BagItemSrcItem
 * per id in the item's SourceIds. Both the close button and the blocking panel behind the popup
 * hide the window. SetItemDetail rebuilds the source list on every call, so it can be called again
 * while the popup is open.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIDetailDialog : UIWindow
{
    public static UIDetailDialog    Instance
    {
        get;
        private set;
    }

    public Image    mBlockPanel;
    public Button   mCloseBtn;

    public Image    mIcon;
    public Text     mName;
    public Text     mNumber;    

    public GameObject       mItemRoot;

    Item            mItem;
    List<BagItemSrcItem>    mItemList = new List<BagItemSrcItem>();

    public override void InitWindowOnAwake()
    {
        // Instance is set when the window wakes and is not cleared in this class.
        Instance = this;

        windowId = WindowID.WindowID_Detail;
        windowType = WindowType.Popup;

        EventTriggerListener.Get(mCloseBtn.gameObject).onClick = OnCloseClick;
        EventTriggerListener.Get(mBlockPanel.gameObject).onClick = OnCloseClick;
    }

    public override void OnShow()
    {

    }

    public override void OnHide()
    {
 
    }

    public void SetItemDetail(Item item, int index = 0)
    {
        mItem = item;

        mIcon.sprite = BattleResMgr.Instance.GetUISprite(mItem.Icon);
        mIcon.color = new Color(1, 1, 1, 1);
        // Native size makes the icon take its sprite's own pixel size.
        mIcon.SetNativeSize();
        mName.text = mItem.Name;
        mNumber.text = mItem.Number.ToString();

        // Old source entries are destroyed and the list emptied first, so repeated calls do not
        // stack entries.
        foreach (var n in mItemList)
        {
            Destroy(n.gameObject);
        }
        mItemList.Clear();

        GameObject src = Resources.Load(Global.UIPrefabPath + "BagItemSrcItem") as GameObject;

        if (src != null)
        {
            List<int> ids = item.SourceIds;                
            for (int i = 0; i < ids.Count; i++)
            {
                GameObject go = Object.Instantiate(src);

                BagItemSrcItem script = go.GetComponent<BagItemSrcItem>();
                // Only copies carrying BagItemSrcItem are parented and tracked.
                if (script != null)
                {
                    AddChild(go);

                    mItemList.Add(script);

                    script.SetItem(ids[i]);
                }
            }
        }
    }

    /// <summary>
    /// Parents a source entry under the item root and resets its position, scale and rotation.
    /// </summary>
    void AddChild(GameObject grid)
    {
        RectTransform tr = grid.GetComponent<RectTransform>();

        tr.SetParent(mItemRoot.GetComponent<RectTransform>());

        tr.anchoredPosition = new Vector2(0, 0);

        tr.localScale = Vector3.one;
        tr.localEulerAngles = Vector3.zero;
    }

    void OnCloseClick(GameObject go)
    {
        UIWindowManager.Instance.HideUIWindow(this.WinId);
    }
}
