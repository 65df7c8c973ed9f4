/*
 * Holds the buffs on one role, at most one per BuffType, and updates them each tick, removing
 * those that have marked themselves expired. Every change to the list goes through BuffChanged.
 * BuffChanged rebuilds the role's buff percentages, recomputes battle attributes, and asks
 * BattleMode to refresh the HP and buff displays.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BuffManager
{
	List<Buff> mBuffList = new List<Buff>();
    public Role mOwner { get; private set; }

    public BuffManager(Role owner)
    {
        mOwner = owner;
    }

    public void Init()
    {
        
    }

    /// <summary>
    /// Rebuilds the percentages from zero on each call. Example: one buff with addAttr 0.1 and
    /// addAttack 0.2 gives HpMaxPer 0.1, AttackPer 0.3 and DefensePer, CritPer and ToughPer 0.1
    /// each. Buffs not yet attached to a manager are skipped.
    /// </summary>
    void BuffChanged()
    {
        mOwner.mRoleBuffAttr.Reset();
        foreach (Buff buff in mBuffList)
        {
            if (buff.mOwner != null)
            {
                mOwner.mRoleBuffAttr.HpMaxPer += buff.mAddAttrPer;
                mOwner.mRoleBuffAttr.AttackPer += buff.mAddAttrPer + buff.mAddAttackPer;
                mOwner.mRoleBuffAttr.DefensePer += buff.mAddAttrPer + buff.mAddDefensePer;
                mOwner.mRoleBuffAttr.CritPer += buff.mAddAttrPer;
                mOwner.mRoleBuffAttr.ToughPer += buff.mAddAttrPer;
            }
        }
        mOwner.mRoleBattleAttr.UpdateBattleAttr();
        // 刷新ui显示
        BattleMode mode = ToolUtility.GetBattleMode();
        if (mode != null)
        {
            mode.RoleHpChange(mOwner);
            mode.BuffChange(mOwner);
        }
    }

    public Buff GetBuffByIndex(int index)
    {
        // Returns null for an index past the end.
        if (index < mBuffList.Count)
        {
            return mBuffList[index];
        }
        return null;
    }

    public void CleanAllBuff()
    {
        // Every buff is released first so its effects on the role are turned off before the list
        // is emptied.
        foreach (Buff buff in mBuffList)
        {
            buff.Release();
        }
        mBuffList.Clear();
        this.BuffChanged();
    }

    public bool CheckHasSameTypeBuff(DataBuff data)
    {
        if (data == null)
        {
            return false;
        }
        foreach (Buff buff in mBuffList)
        {
            // Matches on type only, whatever the buff id.
            if ((int)buff.mBuffType == data.buffType)
            {
                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// Keeps one buff per BuffType. A new buff of the same type takes the old one's slot, the old
	/// one released first. Init runs after the list change, so BuffChanged sees the new buff.
	/// </summary>
	public void AddBuff(Buff  buff)
    {
	    bool replaced = false;
        for (int i = 0; i < mBuffList.Count; i++)
        {
            if (mBuffList[i].mBuffType == buff.mBuffType)
            {
                mBuffList[i].Release();
                mBuffList[i] = buff;
                replaced = true;
                break;
            }
        }
	    if (!replaced)
        {
            mBuffList.Add(buff);
        }
        buff.Init(this);
        this.BuffChanged();
	}

    public void Update(float timeDelta)
    {
        if (mBuffList != null)
        {
            // Expired buffs are collected first, because removing items while enumerating
            // mBuffList with foreach would throw. An expired buff gets no further Update, and a
            // buff that expires during this tick's Update is removed on the next tick.
            List<Buff> removelist = new List<Buff>();
            foreach (Buff buff in mBuffList)
            {
                if (buff.mRemoveSelfInLogic)
                {
                    removelist.Add(buff);
                }
                else
                {
                    buff.Update(timeDelta);
                }
            }
            if (removelist.Count > 0)
            {
                foreach (Buff buff in removelist)
                {
                    buff.Release();
                    mBuffList.Remove(buff);
                }
                removelist.Clear();
                BuffChanged();
            }
        }
    }
}
