/*
 * Runs a popup for buying a mall item in a chosen quantity, paid in gold or diamonds. SetBuyItem
 * loads the mall and prop records, fills the icon, name and coin sprites, and resets the count to
 * one. Every later change to the count goes through SetSellNumber, which clamps the count,
 * recomputes the total and refreshes the shortfall tip. The plus and minus buttons share the
 * two-slot mKeys state with Update, so a tap moves the count by one and a hold repeats the step.
 * OnBuyClick either buys and hides the window, or starts a payment when funds fall short, and that
 * payment's success callback credits the pack and completes the purchase.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIBuyDlg : UIWindow
{
    const int BuyMax = 99;

    public Button mClose;
    public Image mBlock;
    public Image mIcon;
    public Text mName;
    public Text mSellPrice;
    public Image mCoinIcon;
    public Image mCoinIcon2;
    public Button mMinus;
    public Button mAdd;
    public Text mSellNum;
    public Button mMaxBtn;
    public Text mTotalGain;
    public Button mBuyBtn;
    public Text mConfirmTip;

    int mId;
    /// <summary>
    /// Slot 0 tracks the minus button and slot 1 the add button. A value of 0 means released, 1
    /// means pressed but not yet held long enough, and 2 means held and repeating.
    /// </summary>
    int[] mKeys = new int[2];
    int mCurBuyNum;
    int mCurTotalMoney;

    /// <summary>
    /// A button must stay down this many seconds before its slot turns to 2 and starts repeating.
    /// </summary>
    float mLongPressTime = 0.5f;
    /// <summary>
    /// Once a slot is repeating, Update takes one step per interval, which gives about 20 steps a
    /// second.
    /// </summary>
    float mTimeVal = 0.05f;

    DataMall mDataMall;

    float mActiveEllapsed;
    float mEllapsed;

    public static UIBuyDlg Instance
    {
        get;
        private set;
    }

    public override void InitWindowOnAwake()
    {
        Instance = this;

        windowId = WindowID.WindowID_BuyDlg;
        windowType = WindowType.Popup;

        EventTriggerListener.Get(mClose.gameObject).onClick = OnCloseClick;
        EventTriggerListener.Get(mBlock.gameObject).onClick = OnCloseClick;
        EventTriggerListener.Get(mAdd.gameObject).onClick = OnAddClick;
        EventTriggerListener.Get(mMinus.gameObject).onClick = OnMinusClick;
        EventTriggerListener.Get(mAdd.gameObject).onDown = OnAddEnter;
        EventTriggerListener.Get(mMinus.gameObject).onDown = OnMinusEnter;
        EventTriggerListener.Get(mAdd.gameObject).onUp = OnAddExit;
        EventTriggerListener.Get(mMinus.gameObject).onUp = OnMinusExit;
        EventTriggerListener.Get(mMaxBtn.gameObject).onClick = OnMaxNumberClick;
        EventTriggerListener.Get(mBuyBtn.gameObject).onClick = OnBuyClick;
    }

    public override void OnShow()
    {

    }

    /// <summary>
    /// Reads mCurTotalMoney, so it must run after SetSellNumber stores the total. Any coin type
    /// other than Gold is checked against the diamond balance.
    /// </summary>
    void UpdateComfirmTip()
    {
        bool moneyEnough = mDataMall.coinType == (int)CoinType.Gold ? (mCurTotalMoney <= PlayerSelf.Instance.Gold) : (mCurTotalMoney <= PlayerSelf.Instance.Diamond);
        mConfirmTip.gameObject.SetActive(!moneyEnough);
        if (!moneyEnough)
        {
            if (mDataMall.coinType == (int)CoinType.Gold)
                mConfirmTip.text = ToolUtility.GetJiFeiTipGold(mCurTotalMoney);
            else
                mConfirmTip.text = ToolUtility.GetJiFeiTip(mCurTotalMoney);

        }
    }

    public void SetBuyItem(int id)
    {
        mId = id;
        // mDataMall is replaced before the prop lookup. If that lookup returns null, the labels
        // and count keep the previous item's values.
        mDataMall = DataCache.GetMallItemById(id);

        DataProps dp = DataCache.GetPropsById(mDataMall.eid);
        if (dp == null) return;

        mIcon.sprite = BattleResMgr.Instance.GetUISprite(dp.icon);
        mIcon.color = new Color(1f, 1f, 1f, 1f);
        mName.text = dp.name;
        mSellPrice.text = mDataMall.price.ToString();
        if (mDataMall.coinType == (int)CoinType.Gold){
            mCoinIcon.sprite = BattleResMgr.Instance.GetUISprite("gold");
            mCoinIcon2.sprite = BattleResMgr.Instance.GetUISprite("gold");
        }
        else{
            mCoinIcon.sprite = BattleResMgr.Instance.GetUISprite("diamond");
            mCoinIcon2.sprite = BattleResMgr.Instance.GetUISprite("diamond");
        }

        // A new item always starts at a count of one, and SetSellNumber then draws the total and
        // tip.
        mCurBuyNum = 1;

        SetSellNumber();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    void ChangeNum(bool add)
    {
        if (add)
            mCurBuyNum++;
        else
            mCurBuyNum--;

        SetSellNumber();
    }

    void SetSellNumber()
    {
        // Callers may push the count out of range, because the clamp pulls it back into 1..99. For
        // example, minus at 1 gives 0, which becomes 1 again.
        mCurBuyNum = Mathf.Clamp(mCurBuyNum, 1, BuyMax);
        mSellNum.text = mCurBuyNum.ToString();
        mMinus.interactable = mCurBuyNum > 1;
        mAdd.interactable = mCurBuyNum < BuyMax;
        // Worked example: a price of 150 at a count of 3 gives 450. With only 400 gold, the total
        // is drawn in red.
        int tot = mCurBuyNum * mDataMall.price;
        if ((mDataMall.coinType == (int)CoinType.Gold && tot > PlayerSelf.Instance.Gold) ||  (mDataMall.coinType == (int)CoinType.Diamond && tot > PlayerSelf.Instance.Diamond))
        {
            mTotalGain.text = string.Format("<color=#ff0000ff>{0}</color>", tot);
        }
        else
        {
            mTotalGain.text = tot.ToString();
        }
        // Stored here for UpdateComfirmTip, OnBuyClick and DealWithNoMoney.
        mCurTotalMoney = tot;
        UpdateComfirmTip();
    }

    void OnMaxNumberClick(GameObject go)
    {
        mCurBuyNum = BuyMax;
        SetSellNumber();
    }

    /// <summary>
    /// Left empty because single steps are applied on release in OnAddExit and OnMinusExit instead.
    /// </summary>
    void OnAddClick(GameObject go)
    {
    }

    void OnMinusClick(GameObject go)
    {
    }

    void Update()
    {
        // A slot still at 1 is promoted to 2 once the press has lasted mLongPressTime.
        if (mKeys[0] == 1 || mKeys[1] == 1)
        {
            mActiveEllapsed += Time.deltaTime;
            if (mActiveEllapsed >= mLongPressTime)
            {
                mActiveEllapsed = 0f;
                if (mKeys[0] == 1)
                    mKeys[0] = 2;
                if (mKeys[1] == 1)
                    mKeys[1] = 2;
            }
        }

        // This timer always runs and restarts every interval, so a newly promoted slot takes its
        // first repeated step within about 0.05 s.
        mEllapsed += Time.deltaTime;
        if (mEllapsed >= mTimeVal)
        {
            mEllapsed = 0f;
            if (mKeys[0] == 2)
            {
                ChangeNum(false);
            }
            if (mKeys[1] == 2)
            {
                ChangeNum(true);
            }
        }
    }

    void OnAddEnter(GameObject go)
    {
        // Pressing one button clears the other slot and both timers, so only one direction can be
        // active at a time.
        mKeys[1] = 1;
        mKeys[0] = 0;
        mActiveEllapsed = 0f;
        mEllapsed = 0f;
    }

    void OnMinusEnter(GameObject go)
    {
        mKeys[0] = 1;
        mKeys[1] = 0;
        mActiveEllapsed = 0f;
        mEllapsed = 0f;
    }

    void OnAddExit(GameObject go)
    {
        // A release while the slot is still 1 counts as a short tap and steps once. After a long
        // press the steps have already been taken, so the release only stops them.
        if (mKeys[1] == 1)
            ChangeNum(true);
        mKeys[1] = 0;
    }

    void OnMinusExit(GameObject go)
    {
        if (mKeys[0] == 1)
            ChangeNum(false);
        mKeys[0] = 0;
    }

    /// <summary>
    /// The shortfall, total minus balance, chooses the pay code. Both branches overwrite the Gold2w
    /// starting value.
    /// </summary>
    void DealWithNoMoney(CoinType coinType)
    {
        PayCode payCode = PayCode.Gold2w;
        if (coinType == CoinType.Gold)
        {
            int money = mCurTotalMoney - PlayerSelf.Instance.Gold;
            payCode = PayController.Instance.getPayCodeGold(money);
        }
        else
        {
            int money = mCurTotalMoney - PlayerSelf.Instance.Diamond;
            payCode = PayController.Instance.getPayCodeDiamond(money);
        }

        DataCharging data = DataCache.getChargeItemById((int)payCode);

        // On success, the pack's rewardGold is added to diamonds and rewardMoney to gold. The
        // change is saved and announced, then the item is bought at the current count and the
        // window hides. On failure nothing happens and the dialog stays open.
        PayController.Instance.payRMB(payCode, (PayCode pCode, bool succ) =>
        {
            if (succ)
            {
                DataCharging packData = DataCache.getChargeItemById((int)pCode);
                if (packData != null)
                {
                    PlayerSelf.Instance.Diamond += packData.rewardGold;
                    PlayerSelf.Instance.Gold += packData.rewardMoney;
                    PlayerSelf.Instance.Save();
                    DelegateEventHandle.ResUpdateNotify();
                }
                GameBrain.Instance.BuyMallItem(mDataMall.id, mCurBuyNum);
                UIWindowManager.Instance.HideUIWindow(WinId);
            }
        }, false);
    }

    public void ConfirmCallback(UIMessageBox.CallbackData data)
    {
        // Only the OK result opens the recharge screen, and any other result is ignored.
        if (data.mResult == UIMessageBox.OKString)
        {
            FunctionUtility.OpenUIRecharge();
        }
        else
        {
        }
    }

    void OnBuyClick(GameObject go)
    {
        if (mDataMall == null)
            return;
        if (mDataMall.coinType == (int)CoinType.Gold)
        {
            if (mCurTotalMoney <= PlayerSelf.Instance.Gold)
            {

                GameBrain.Instance.BuyMallItem(mDataMall.id, mCurBuyNum);
            }
            else
            {
                DealWithNoMoney(CoinType.Gold);
                // Returns here so the window stays open until the payment callback hides it.
                return;
            }
        }
        else
        {
            if (mCurTotalMoney <= PlayerSelf.Instance.Diamond)
            {
                GameBrain.Instance.BuyMallItem(mDataMall.id, mCurBuyNum);
            }
            else
            {
                DealWithNoMoney(CoinType.Diamond);
                return;
            }
        }


        UIWindowManager.Instance.HideUIWindow(WinId);
    }

    void OnCloseClick(GameObject go)
    {
        // Bound to both the close button and the blocking background, so a tap outside the dialog
        // also dismisses it.
        AudioManager.Instance.PlayEffectAudio("close", 1.0f);
        UIWindowManager.Instance.HideUIWindow(WinId);
    }
}
