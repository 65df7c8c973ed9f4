/*
 * Builds the recharge store. UIRecharge.OnShow sets up the tabs, which are visible only for
 * Global.is360 or Global.isAnZhi, then calls Display(0). Display maps the tab to a RechargeType,
 * destroys the old entries, splits DataCache.GetAllRecharge into gold and diamond lists, and
 * instantiates one ChargeItem prefab per entry. On click, a ChargeItem sends "OnBuyClick" to the
 * window with SendMessage. UIRecharge.OnBuyClick then calls GameBrain.BuyCoin, passing true only
 * on the Special tab. Entries are destroyed on the next Display and on hide.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ChargeItem : MonoBehaviour
{
    public Button mBuy;
    public Image mCoinIcon;
    public Image mGoldFlag;
    public Image mDiamondFlag;
    public Text mCoinNum;
    public Text mMoney;
    public CoinType mCoinType { get; private set; }
    public int mCoinValue { get; private set; }
    public int mRMB { get; private set; }

    /// <summary>
    /// Receives the buy message. It is set by SetItem, so a click before SetItem does nothing.
    /// </summary>
    private GameObject mBelong;
    private void Awake()
    {
        EventTriggerListener.Get(mBuy.gameObject).onClick = OnBuyClick;
    }

    public void SetItem(int coinValue, CoinType type, int money, Sprite icon, GameObject belong)
    {
        mBelong = belong;
        mCoinType = type;
        mCoinValue = coinValue;
        mRMB = money;
        // Only one of the gold and diamond flags is shown; for any other type both are hidden.
        mGoldFlag.gameObject.SetActive(type == CoinType.Gold);
        mDiamondFlag.gameObject.SetActive(type == CoinType.Diamond);
        mCoinNum.text = GetValidString(coinValue);
        mMoney.text = money.ToString();
        mCoinIcon.sprite = icon;
        // Resizes the icon so each entry takes its own sprite's size.
        mCoinIcon.SetNativeSize();
    }

    string GetValidString(int coinValue)
    {
        string rs = coinValue.ToString();
        // From 10000 upward the amount is shown in whole units of ten thousand plus
        // Global.WanFlag, rounding down. For example, 25000 gives "2", 15000 gives "1", and 9999
        // stays "9999".
        if (coinValue >= 10000)
        {
            int w = coinValue / 10000;
            rs = w + Global.WanFlag;
        }
        return rs;
    }

    void OnBuyClick(GameObject go)
    {
        if (mBelong != null)
        {
            // SendMessage looks up OnBuyClick by name on mBelong, so renaming
            // UIRecharge.OnBuyClick breaks the link without a compile error.
            mBelong.SendMessage("OnBuyClick", this);
        }
    }
}

public class UIRecharge : UIWindow
{
    public enum RechargeType
    {
        Normal,     //普通充值
        Special,    //特惠充值
    }

    public Button mClose;
    public GameObject mItemRoot;
    public Sprite[] mGoldIcons;
    public Sprite[] mDiamondIcons;
    public TabItem[] mTabItems;

    private RechargeType mCurRechargeType;
    private List<ChargeItem> mChargeItemList = new List<ChargeItem>();
    #region UIWindow相应
    public static UIRecharge Instance { get; private set; }
    public override void InitWindowOnAwake()
    {
        Instance = this;
        windowId = WindowID.WindowID_Recharge;
        windowType = WindowType.Normal;

        EventTriggerListener.Get(mClose.gameObject).onClick = OnCloseClick;
    }

    public override void OnShow()
    {
        for (int i = 0; i < mTabItems.Length; i++)
        {
            if (mTabItems[i] != null)
            {
                // Tabs are shown only on the 360 or AnZhi channels; on other channels they are
                // still initialised but hidden.
                mTabItems[i].gameObject.SetActive(Global.is360 || Global.isAnZhi);

                string name = Global.ChongzhiTip1;
                bool highLight = false;
                // On either channel, tab 1 gets that channel's own label and every tab is
                // highlighted. Otherwise all tabs keep ChongzhiTip1 and no highlight.
                if (Global.is360)
                {
                    if (i == 1)
                    {
                        name = Global.ChongzhiTip2;
                    }
                    highLight = true;
                }
                else if (Global.isAnZhi)
                {
                    if (i == 1)
                    {
                        name = Global.ChongzhiTip3;
                    }
                    highLight = true;
                }
                mTabItems[i].Init(name, i, this.gameObject, highLight);
            }
        }
        Display(0);
    }
    #endregion

    private void Display(int tabIndex)
    {
        int type = 0;
        // Any index other than 1 maps to Normal (0). For example, 2 and -1 both give Normal, and
        // tab 0 is marked selected.
        if (tabIndex < 0 || tabIndex >= mTabItems.Length)
        {
            type = 0;
        }
        else
        {
            switch (tabIndex)
            {
                case 0:
                case 1:
                    type = tabIndex;
                    break;
                default:
                    type = 0;
                    break;
            }
        }

        mCurRechargeType = (RechargeType)type;
        mTabItems[type].SetSelectedState(true);
        // Old entries are destroyed before the new ones are built, so repeated tab clicks do not
        // stack items.
        ClearAllGrids();
        Dictionary<int, DataRecharge> tDataDic = DataCache.GetAllRecharge();
        if (tDataDic == null)
        {
            return;
        }
        List<DataRecharge> goldlist = new List<DataRecharge>();
        List<DataRecharge> diamondlist = new List<DataRecharge>();
        foreach (var kvp in tDataDic)
        {
            // coinType 0 goes to the gold list; every other value goes to the diamond list.
            if (kvp.Value.coinType == 0)
            {
                goldlist.Add(kvp.Value);
            }
            else
            {
                diamondlist.Add(kvp.Value);
            }
        }

        // Rows run to the length of the longer list. Within each row, gold is created before
        // diamond, so sibling order interleaves: 3 gold and 2 diamond give G0 D0 G1 D1 G2.
        int tMaxCount = Mathf.Max(goldlist.Count, diamondlist.Count);
        GameObject tPrefab = BattleResMgr.Instance.GetUIGameobject("ChargeItem");
        if (tPrefab == null)
        {
            return;
        }
        for (int i = 0; i < tMaxCount; i++)
        {
            if (i < goldlist.Count)
            {
                GameObject item = GameObject.Instantiate(tPrefab);
                AddChild(item, i * 2);
                ChargeItem chargeItem = item.GetComponent<ChargeItem>();
                if (chargeItem != null)
                {
                    mChargeItemList.Add(chargeItem);
                    chargeItem.SetItem(goldlist[i].coinNum, CoinType.Gold, goldlist[i].price, GetCoinSprite(CoinType.Gold, goldlist[i].icon), this.gameObject);
                }
            }

            if (i < diamondlist.Count)
            {
                GameObject item = GameObject.Instantiate(tPrefab);
                AddChild(item, i * 2 + 1);
                ChargeItem chargeItem = item.GetComponent<ChargeItem>();
                if (chargeItem != null)
                {
                    mChargeItemList.Add(chargeItem);

                    chargeItem.SetItem(diamondlist[i].coinNum, CoinType.Diamond, diamondlist[i].price, GetCoinSprite(CoinType.Diamond, diamondlist[i].icon), this.gameObject);
                }
            }
        }
    }

    private void AddChild(GameObject item, int index)
    {
        RectTransform rt = item.GetComponent<RectTransform>();
        // Scale, rotation and position are reset after parenting so the item keeps its prefab size
        // under the root.
        rt.SetParent(mItemRoot.GetComponent<RectTransform>());
        rt.localScale = Vector3.one;
        rt.localEulerAngles = Vector3.zero;
        rt.anchoredPosition = Vector2.zero;
    }

    private Sprite GetCoinSprite(CoinType type, int iconIndex)
    {
        if (type == CoinType.Gold)
        {
            // The data row's icon field is used directly as an array index, so it must be within
            // mGoldIcons or mDiamondIcons.
            return mGoldIcons[iconIndex];
        }
        else
        {
            return mDiamondIcons[iconIndex];
        }
    }

    void ClearAllGrids()
    {
        foreach (ChargeItem item in mChargeItemList)
        {
            // DestroyImmediate removes the objects at once rather than at the end of the frame, so
            // entries built in the same Display call are the only ones left.
            DestroyImmediate(item.gameObject);
        }
        mChargeItemList.Clear();
    }

    #region UI交互
    public override void OnHide()
    {
        ClearAllGrids();
    }

    void OnCloseClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("close", 1.0f);
        // Closing the store also triggers the special gift offer before the window hides.
        NewActivityAbout.ShowSpecialGift();
        UIWindowManager.Instance.HideUIWindow(this.WinId);
    }

    public void OnTabClick(int index)
    {
        int max = mTabItems.Length;
        for (int i = 0; i < max; i++)
        {
            // Only the clicked tab is redrawn; Display marks it selected, and every other tab is
            // deselected here.
            if (i == index)
            {
                Display(index);
            }
            else
            {
                mTabItems[i].SetSelectedState(false);
            }
        }
    }

    public void OnBuyClick(ChargeItem item)
    {
        if (item != null)
        {
            // BuyCoin gets true only for the Special tab, and no call is made for any other type.
            if (mCurRechargeType == RechargeType.Normal)
            {
                GameBrain.Instance.BuyCoin(item.mCoinValue, item.mCoinType, item.mRMB, false);
            }
            else if (mCurRechargeType == RechargeType.Special)
            {
                GameBrain.Instance.BuyCoin(item.mCoinValue, item.mCoinType, item.mRMB, true);
            }
        }
    }
    #endregion
}
