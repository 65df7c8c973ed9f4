/*
 * Gathers one battle's results for a BattleMode: gold, diamond and exp gains, items merged by
 * EditId, combo counts, time, stars, deaths, first-pass state and each hero's level and exp at
 * entry. Setting Combe above zero restarts a timeout of mContinueTime seconds. When Update runs
 * that timeout down, it records the best combo and resets Combe to 0. Every Combe change is passed
 * on to the owning mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroBattleEnterData
{
    public int m_Eid;
    public int m_Lv;
    public int m_Exp;
}

public class BattleStatistic 
{
    int mCombeTotal = 0;
    int mCombeMaxCur = 0;
    /// <summary>
    /// The combo window in seconds. Init leaves it, and mEnergyGain, unchanged.
    /// </summary>
    public float mContinueTime = 4;
    float mTimeOut = 0;
    int mGoldGain = 0;
    int mDiamondGain = 0;
    int mExpGain = 0;
    List<Item> mItemsGain = new List<Item>();
    float mBattleTime = 0;
    int mDeadCount = 0;
    int mStars = 0;
    List<HeroBattleEnterData> mHeros = new List<HeroBattleEnterData>();
    bool mIsFirstPassed = false;
    int mEnergyGain = 0;

    public BattleMode mOwner { get; private set; }

    public BattleStatistic(BattleMode mode)
    {
        mOwner = mode;
        Init();
    }

    public void Init()
    {
        mCombeTotal = 0;
        mCombeMaxCur = 0;
        mTimeOut = 0;
        mGoldGain = 0;
        mDiamondGain = 0;
        mExpGain = 0;
        mItemsGain.Clear();
        mBattleTime = 0;
        mDeadCount = 0;
        mStars = 0;
        mHeros.Clear();
        mIsFirstPassed = false;
    }

    public void StoreHeroState()
    {
        mHeros.Clear();

        // The snapshot uses the partner list with the ShiWan flag false.
        List<PartnerInfo> partners = PlayerSelf.Instance.GetPartnersForFight(false);
        foreach (PartnerInfo info in partners)
        {
            HeroBattleEnterData d = new HeroBattleEnterData();
            d.m_Eid = info.EditId;
            d.m_Lv = info.Level;
            d.m_Exp = info.Exp;
            mHeros.Add(d);
        }
    }

    public List<HeroBattleEnterData> GetHeros()
    {
        return mHeros;
    }

    /// <summary>
    /// Example: Combe set to 5 gives a timeout of 4. After 4 s of updates, CombeMaxCur becomes
    /// max(old, 5) and Combe becomes 0. That notifies the owner but does not restart the timer.
    /// </summary>
    public void Update(float deltaTime)
    {
        if (mTimeOut > 0)
        {
            mTimeOut -= deltaTime;
            if (mTimeOut <= 0)
            {
                mTimeOut = 0;
                this.CombeMaxCur = Mathf.Max(this.CombeMaxCur, this.Combe);
                this.Combe = 0;
            }
        }
    }

    public void GoldGain(int num)
    {
        mGoldGain += num;
    }

    public int GetGoldGain()
    {
        return mGoldGain;
    }

    public void DiamondGain(int num)
    {
        mDiamondGain += num;
    }

    public int GetDiamondGain()
    {
        return mDiamondGain;
    }

    public void ExpGain(int num)
    {
        mExpGain += num;
    }

    public int GetExpGain()
    {
        return mExpGain;
    }

    /// <summary>
    /// Example: stored {7:2} plus incoming {7:3, 9:1} gives {7:5, 9:1}. A duplicate id inside the
    /// incoming list merges into the entry added earlier in the same call.
    /// </summary>
    public void ItemsGain(List<Item> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            bool find = false;
            foreach (Item item in mItemsGain)
            {
                if (item.EditId == items[i].EditId)
                {
                    item.Add(items[i].Number);
                    find = true;
                    break;
                }
            }
            if (!find)
            {
                mItemsGain.Add(items[i]);
            }
        }
    }

    public List<Item> GetItemsGain()
    {
        return mItemsGain;
    }

    public int Combe
    {
        get
        {
            return mCombeTotal;
        }
        set
        {
            mCombeTotal = value;
            // Values of 0 or less leave the timeout running as it is.
            if (mCombeTotal > 0)
            {
                mTimeOut = mContinueTime;
            }
            if (mOwner != null)
            {
                mOwner.CombeChange(mCombeTotal);
            }
        }
    }

    public int CombeMaxCur
    {
        get
        {
            return mCombeMaxCur;
        }
        set
        {
            mCombeMaxCur = value;
        }
    }

    public float BattleTime
    {
        get
        {
            return mBattleTime;
        }
        set
        {
            mBattleTime = value;
        }
    }

    public int Stars
    {
        get
        {
            return mStars;
        }
        set
        {
            mStars = value;
        }
    }

    public int DeadCount
    {
        get
        {
            return mDeadCount;
        }
        set
        {
            mDeadCount = value;
        }
    }

    public bool IsFirstPassed
    {
        get
        {
            return mIsFirstPassed;
        }
        set
        {
            mIsFirstPassed = value;
        }
    }
}
