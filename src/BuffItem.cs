/*
 * Drives one battle item button: icon, the count held in the backpack, and a cooldown fill. A
 * click either asks GameBrain to use the item or, when none are left, offers a quick purchase.
 * SetItem must run first, since it loads the item data and cooldown length. OnUsed, reached
 * through BuffPanel when the item is used, starts the cooldown, and Update drains it.
 * ConfirmCallback completes a purchase with diamonds, or through a real-money payment followed by
 * the mall purchase, and game time is stopped while the purchase box is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffItem : MonoBehaviour
{
    public Image        mIcon;

    public Image        mCdFrame;
    public Text         mNumber;
    public Image        mTouch;
    public GameObject   mEffect;

    /// <summary>
    /// Props id set by SetItem; it also selects the mall entry for quick purchase.
    /// </summary>
    int                 mId;
    /// <summary>
    /// Backpack count from the last SyncItemNumber; zero grays the icon and sends clicks to the
    /// purchase path.
    /// </summary>
    int                 mNum;

    /// <summary>
    /// Uses since the last SetItem; together with a cooldown of 999 s or more, it blocks any
    /// further use.
    /// </summary>
    int                 mUsedTimes;

    // 道具数据
    Item                mItem;
    /// <summary>
    /// Seconds of cooldown left; 0 means ready.
    /// </summary>
    float               mTimeLeft;
    /// <summary>
    /// Cooldown length from the props data, and the divisor for the fill amount.
    /// </summary>
    float               mTimeTotal;

    Animation                   mBtnClickAni;
    //------------------------------------------------------------------------
    void Awake()
    {
        EventTriggerListener.Get(mTouch.gameObject).onClick = OnTouchClick;

        mBtnClickAni = this.GetComponent<Animation>();

        mEffect.gameObject.SetActive(true);
    }

    //------------------------------------------------------------------------
    public int  GetEId()
    {
        return mId;
    }

    public void SetItem(int eid)
    {
        mId = eid;

        // With no props data for the id, the icon, count and cooldown keep their previous values;
        // only the id and use count change.
        DataProps data = DataCache.GetPropsById(eid);
        if (data != null)
        {
            mItem = new Item(data);
            mIcon.sprite = BattleResMgr.Instance.GetUISprite(data.icon);
            // 更新数量
            SyncItemNumber(eid);
            // A freshly set item starts ready, with an empty fill and no time left.
            mCdFrame.fillAmount = 0;
            mTimeLeft = 0;
            mTimeTotal = data.useCd;
        }

        mUsedTimes  = 0;
    }


    void            SyncItemNumber(int eid)
    {
        mNum = PlayerSelf.Instance.mBackPack.GetTotalNumById(eid);
        mNumber.text = mNum.ToString();
        Color col = Color.white;
        // An empty stack grays the icon; any count above zero restores white.
        if(mNum == 0)
        {
            col = Color.gray;
        }

        mIcon.color = col;
    }

    // 数量外时可调用
    public void     UpdateItem()
    {
        DataProps data = DataCache.GetPropsById(this.mId);

        if(data != null)
        {
            // 更新数量
            SyncItemNumber(mId);
        }
    }

    // 战斗中调用
    public void     OnUsed()
    {
        // The countdown restarts at the full length, so the fill reads 1 right after a use.
        mTimeLeft = mTimeTotal;

        mUsedTimes++;
    }

    void            UpdateCd()
    {
        if(mCdFrame != null)
        {
            // Fraction of the cooldown still to run: with 10 s total and 2.5 s left, the fill is
            // 0.25.
            mCdFrame.fillAmount = mTimeLeft / mTimeTotal;
        }
    }
    //-------------------------------------------------------
    void        OnTouchClick(GameObject go)
    {
        if(mBtnClickAni != null)
        {
            // Rewind restarts the press animation from its beginning even if an earlier press is
            // still playing.
            mBtnClickAni.Rewind();
            mBtnClickAni.Play();
        }
        
        // Once such an item has been used, later clicks only show the once-per-battle tip and stop
        // here.
        if (mTimeLeft >= 999f && mUsedTimes >= 1)
        {
            SystemTip.Instance.Display(Global.BuffOnceInBattle, 2f, 120);
            return;
        }

        // Using the item needs loaded data, at least one in the backpack and no cooldown running.
        // A click during cooldown with stock left does nothing.
        if (mItem != null && mNum > 0 && mTimeLeft <= 0)
        {
            GameBrain.Instance.UseBattleProps(mId);
        }
        else if(mNum == 0)
        {
            string tip1 = string.Empty;
            string tip2 = string.Empty;

            int mId_mall= 0;

            // Props ids 10006, 10007 and 10008 map to mall entries 4, 7 and 10. Any other id keeps
            // 0, and the mall lookup below decides what happens.
            switch (mId)
            {
                case 10006:
                    mId_mall = 4;
                    break;
                case 10007:
                    mId_mall = 7;
                    break;
                case 10008:
                    mId_mall = 10;
                    break;

                default:
                    break;
            }

            DataMall dMall = DataCache.GetMallItemById(mId_mall);
            if (dMall == null)
            {
                Debug.LogError("Not find props in mall with " + mId_mall);
                return;
            }

            // Quick purchase buys a single unit, so the cost is one unit's price.
            int cost = dMall.price * 1;

            QuickBuyCBData data = new QuickBuyCBData();
            data.mallId = mId_mall;
            data.number = 1;
            // 钻石足够
            if (PlayerSelf.Instance.Diamond >= cost)
            {
                tip1 = string.Format(Global.BuffBuyTip1, cost, dMall.name);
            }
            else
            {
                data.useRMB = true;
				
                tip1 = string.Format(Global.BuffBuyTip1, cost, dMall.name);

                int deltaDiamond = (cost - PlayerSelf.Instance.Diamond);

                data.deltaDiamond = deltaDiamond;

                PayCode payCode = PayController.Instance.getPayCodeDiamond(deltaDiamond);
                
				DataCharging datacharge = DataCache.getChargeItemById((int)payCode);
                
				if (datacharge != null)
                {
                    tip2 = datacharge.contents;
                }

            }

            // Time.deltaTime is zero while timeScale is 0, so the game and the cooldowns freeze
            // until ConfirmCallback restores time on either answer.
            Time.timeScale = 0;

            FunctionUtility.ShowMessageBox(tip1,
                                        tip2,
                                        ConfirmCallback,
                                        data,
                                        true);               
        }
    }

    /// <summary>
    /// Carries the purchase choice from the message box to ConfirmCallback: mall entry, unit count,
    /// whether real money is needed, and the diamond shortfall.
    /// </summary>
    public class QuickBuyCBData
    {
        public bool useRMB;
        public int mallId;
        public int number;
        public int deltaDiamond;
    }

    public void ConfirmCallback(UIMessageBox.CallbackData data)
    {
        Time.timeScale = 1;

        // Cancel only restores time; nothing is bought.
        if (data.mResult == UIMessageBox.CancelString)
        {
            return;
        }

        QuickBuyCBData cData = data.mData as QuickBuyCBData;
        if (cData != null)
        {
            if (!cData.useRMB)
            {
                GameBrain.Instance.BuyMallItem(cData.mallId, cData.number);
            }
            else
            {
                // Time stays stopped while the payment runs; the payment callback restarts it
                // whether or not the payment succeeded.
                Time.timeScale = 0;

                // 充值消费
                PayCode payCode = PayController.Instance.getPayCodeDiamond(cData.deltaDiamond);                
                // On success, the charge item's reward diamonds are added first and the mall
                // purchase runs after them.
                PayController.Instance.payRMB(payCode, delegate(PayCode pCode, bool isSuccess)
                {
                    if (isSuccess)
                    {
                        DataCharging datacharge = DataCache.getChargeItemById((int)pCode);
                        if (datacharge != null)
                        {
                            int addGemNum = 0;
                            // A rewardNum that does not parse adds 0 diamonds.
                            int.TryParse(datacharge.rewardNum, out addGemNum);
                            GameBrain.Instance.AddDiamonds(addGemNum);
                        }

                        // 充值成功
                        GameBrain.Instance.BuyMallItem(cData.mallId, cData.number);

                    }

                    if (Time.timeScale == 0)
                    {
                        Time.timeScale = 1;
                    }
                });
            }

            // Set as soon as a confirmed purchase has valid data, before any real-money payment
            // has finished.
            JiFeiDianAbout.BuyBuffInThisBattle = true;
        }
    }

    void        Update()
    {
        // Once-per-battle buffs stop ticking after use, so they stay in their used state, the
        // cooldown fill full.
        if (mTimeLeft >= 999f && mUsedTimes >= 1)
        {
            UpdateCd();
            return;
        }

        // Counts down only while time remains, and clamps at 0 so the fill ends exactly empty.
        if (mTimeLeft > 0)
        {
            mTimeLeft -= Time.deltaTime;
            if(mTimeLeft <= 0)
            {
                mTimeLeft = 0;
            }

            UpdateCd();
        }
    }
}
