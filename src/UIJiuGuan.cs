/*
 * Builds a grid with one selectable item per hero in the data cache, then shows the selected
 * hero's stats, price and actions in a detail panel. Showing the window destroys and rebuilds the
 * grid, then selects the first item. An unowned hero can be trialled or bought. When diamonds fall
 * short, a message box carries the shortfall to a recharge flow that credits diamonds and then
 * requests the purchase. Purchase results come back through the OnBuyHeroResult event and refresh
 * the matching items.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIJiuGuan : UIWindow
{
    /// <summary>
    /// Carries the hero id and the diamond shortfall from OnBuyClick, through the message box, to
    /// BuyHeroRechargeCallback. useRMB is never set in this class.
    /// </summary>
    public class BuyHeroCbData
    {
        public bool useRMB = false;
        public int deltaDiamond = 0;
        public int eid = 0;
    }

    public static UIJiuGuan Instance{ get; private set; }
    public Button mCloseBtn;
    public GameObject mGridRoot;

    public Text mPartnerName;
    public Text mPartnerDes;
    public Text mHpValue;
    public Text mAttackValue;
    public Text mDefValue;
    public Text mCritValue;
    public Button mShiWanBtn;
    public Button mBuyBtn;
    public Text mPrice;
    public Button mDetail;

    /// <summary>
    /// The one highlighted grid item. It is reset to null on every show and is read by every action
    /// button.
    /// </summary>
    JiuGuanItem mCurSelect = null;

    List<JiuGuanItem> mGridItems = new List<JiuGuanItem>();

    public override void InitWindowOnAwake()
    {
        Instance = this;
        windowId = WindowID.WindowID_JiuGuan;
        windowType = WindowType.Normal;

        EventTriggerListener.Get(mCloseBtn.gameObject).onClick = OnCloseClick;
        EventTriggerListener.Get(mShiWanBtn.gameObject).onClick = OnShiWanClick;
        EventTriggerListener.Get(mBuyBtn.gameObject).onClick = OnBuyClick;
        EventTriggerListener.Get(mDetail.gameObject).onClick = OnDetailClick;
    }

    void OnEnable()
    {
        // Subscribing only while enabled means purchase results that arrive while the window is
        // inactive do not touch the grid.
        DelegateEventHandle.OnBuyHeroResult += OnBuyResult;
    }

    void OnDisable()
    {
        DelegateEventHandle.OnBuyHeroResult -= OnBuyResult;
    }
    
    public override void OnShow()
    {
        mCurSelect = null;
        ClearAll();
        Display();

        // Assumes Display created at least one item, so a missing prefab or an empty hero table
        // leaves index 0 out of range.
        OnSelectAction(mGridItems[0]);
    }

    public override void OnHide()
    {

    }

    void ClearAll()
    {
        foreach(JiuGuanItem each in mGridItems)
        {
            // Items are destroyed before the list is cleared, so the list never holds references
            // to destroyed objects.
            DestroyImmediate(each.gameObject);
        }
        mGridItems.Clear();
    }

    void Display()
    {
        GameObject itemPrefab = Resources.Load(Global.UIPrefabPath + "JiuGuanItem") as GameObject;
        if (itemPrefab == null)
        {
            return;
        }
        // index follows the dictionary's enumeration order and is passed to each item as its
        // position.
        int index = 0;
        Dictionary<int, DataHero> allHeroes = DataCache.GetAllHeros();
        foreach(var kvp in allHeroes)
        {
            GameObject itemObj = GameObject.Instantiate(itemPrefab);
            JiuGuanItem jiuGuanItem = itemObj.GetComponent<JiuGuanItem>();
            if (jiuGuanItem == null)
            {
                jiuGuanItem = itemObj.AddComponent<JiuGuanItem>();
            }
            if (jiuGuanItem != null)
            {
                jiuGuanItem.SetItem(kvp.Key, index, gameObject);
                jiuGuanItem.SetSelect(false);
                RectTransform rt = itemObj.GetComponent<RectTransform>();
                // After parenting, position, scale and rotation are reset so the item takes its
                // place from the grid's layout and not from the prefab's transform.
                rt.SetParent(mGridRoot.GetComponent<RectTransform>());
                rt.anchoredPosition3D = Vector3.zero;
                rt.localScale = Vector3.one;
                rt.localEulerAngles = Vector3.zero;
                mGridItems.Add(jiuGuanItem);
            }
            index++;
        }
    }

    void SetDetail(JiuGuanItem item)
    {
        int eid = item.GetEId();
        bool has = item.GetHas();
        DataHero data = DataCache.GetHeroById(eid);
        if (data != null)
        {
            mPartnerName.text = data.HeroName;
            mPartnerDes.text = data.describe;
            // Stats are computed at Global.HeroMaxLevel, so the panel shows maximum-level values
            // rather than the hero's current ones.
            int hp = GameCalculate.Instance.GetRoleValue(Global.HeroMaxLevel, data.hpRatio, data.hp);
            mHpValue.text = hp.ToString();
            int attack = GameCalculate.Instance.GetRoleValue(Global.HeroMaxLevel, data.attackRatio, data.attack);
            mAttackValue.text = attack.ToString();
            int def = GameCalculate.Instance.GetRoleValue(Global.HeroMaxLevel, data.defRatio, data.defense);
            mDefValue.text = def.ToString();
            // Scaled by 100 for display as a percentage. For example, a value of 1 shows as
            // "100.00%".
            float crit = 100 * GameCalculate.Instance.GetRoleValue(Global.HeroMaxLevel, data.critRatio, data.crit);

            mCritValue.text = crit.ToString("0.00") + "%";
            mPrice.text = data.price.ToString();

            // An owned hero shows only the detail button. An unowned one shows trial, buy and
            // price instead.
            mShiWanBtn.gameObject.SetActive(!has);
            mBuyBtn.gameObject.SetActive(!has);
            mPrice.gameObject.SetActive(!has);
            mDetail.gameObject.SetActive(has);
        }
    }

    public void OnSelectAction(JiuGuanItem item)
    {
        // The previous item is deselected first, so at most one item is highlighted.
        if (mCurSelect != null)
        {
            mCurSelect.SetSelect(false);
        }
        mCurSelect = item;
        if (mCurSelect != null)
        {
            mCurSelect.SetSelect(true);
        }
        SetDetail(mCurSelect);
    }

    void OnBuyResult(int eid, bool succ)
    {
        if (succ)
        {
            // Every grid entry with the bought id is refreshed. A failed result changes nothing.
            foreach(JiuGuanItem each in mGridItems)
            {
                if (each.GetEId() == eid)
                {
                    each.UpdateItem(eid);
                }
            }
            // The detail panel is redrawn only when the bought hero is still selected, which swaps
            // its buy buttons for the detail button.
            if (mCurSelect != null && mCurSelect.GetEId() == eid)
            {
                SetDetail(mCurSelect);
            }
        }
    }

    void OnDetailClick(GameObject go)
    {
        UIRole.RoleEnterData data = new UIRole.RoleEnterData();
        data.eid = mCurSelect.GetEId();
        FunctionUtility.OpenUIRole(FunctionType.Role, data);
    }

    void OnShiWanClick(GameObject go)
    {
        if (mCurSelect == null)
        {
            return;
        }
        // The trial source is recorded before the scene change so that it can be read after
        // loading.
        GameSystem.Instance.mClient.LastShiWanFrom = ShiWanFromType.JiuGuan;

        PlayerSelf.Instance.SetPartnerForShiWan(mCurSelect.GetEId());
        ToolUtility.ChangeScene(30001, Global.FightScene, "Loading");
    }

    void OnBuyClick(GameObject go)
    {
        if (mCurSelect == null)
        {
            return;
        }
        int eid = mCurSelect.GetEId();

        DataHero data = DataCache.GetHeroById(eid);
        if (data != null)
        {
            // With enough diamonds the purchase is requested straight away, and the outcome
            // arrives later through OnBuyResult.
            if (PlayerSelf.Instance.Diamond >= data.price)
            {
                GameBrain.Instance.BuyHero(eid);
            }
            else
            {
                string title = string.Empty;
                string content = string.Empty;

                title = string.Format(Global.HeroBuyTip1, data.price, data.HeroName);

                // For example, a price of 300 with 120 diamonds gives a delta of 180, which
                // selects the pay code and is stored for the callback.
                int delta = data.price - PlayerSelf.Instance.Diamond;
                BuyHeroCbData bhd = new BuyHeroCbData();
                bhd.eid = eid;
                bhd.deltaDiamond = delta;

                // The charge item's contents become the message body. If the lookup fails, the
                // body stays empty.
                PayCode pc = PayController.Instance.getPayCodeDiamond(delta);
                DataCharging chargeData = DataCache.getChargeItemById((int)pc);
                if (chargeData != null)
                {
                    content = chargeData.contents;
                }

                FunctionUtility.ShowMessageBox(title, content, BuyHeroRechargeCallback, bhd);
            }
        }
    }

    void BuyHeroRechargeCallback(UIMessageBox.CallbackData data)
    {
        // Only the OK result proceeds. Any other button does nothing.
        if (data.mResult == UIMessageBox.OKString)
        {
            BuyHeroCbData cbData = data.mData as BuyHeroCbData;
            if (cbData == null)
            {
                return;
            }
            // The pay code is recomputed from the stored shortfall, so it matches the one whose
            // contents the message showed.
            PayCode pc = PayController.Instance.getPayCodeDiamond(cbData.deltaDiamond);
            PayController.Instance.payRMB(pc, (PayCode pCode, bool isSuccess) =>
            {
                if (isSuccess)
                {
                    DataCharging dataCharging = DataCache.getChargeItemById((int)pCode);
                    if (dataCharging != null)
                    {
                        int paidDiamond = 0;
                        // A rewardNum that fails to parse leaves paidDiamond at 0, so no diamonds
                        // are added.
                        int.TryParse(dataCharging.rewardNum, out paidDiamond);
                        GameBrain.Instance.AddDiamonds(paidDiamond);
                    }
                    // The purchase is requested after any diamonds are added, even when no charge
                    // item was found.
                    GameBrain.Instance.BuyHero(cbData.eid);
                }
            });
        }
        else
        {
            return;
        }
    }

    void OnCloseClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("close");
        UIWindowManager.Instance.HideUIWindow(WinId);
    }
}
