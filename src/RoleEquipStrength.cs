/*
 * Shows one equipment piece being strengthened: its grid, its level, the single stat that matches
 * its part type, an experience bar and a row of material slots. SetStrengthEquip fills the display
 * and clears the slots, and SetStrengthenCailiao fills the slots by position from a list of goods
 * grids. The strengthen button collects the items in the non-empty slots and passes them, with the
 * target equipment and the current partner, to GameBrain. OnEquipmentStrengthen clears the slots,
 * then redraws only when the result is for the equipment on show, matched by EditId. Init must set
 * the owner before slot clicks will open the selection dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class RoleEquipStrength : MonoBehaviour
{
    public EquipGrid mEquipGrid;
    public Text mLevelValue;
    public Text mAttrName;
    public Text mAttrValue;
    public ProgressWithGradient mProgress;
    public Text mExpValue;
    public Text mCostValue;
    public CailiaoGrid[] mCLGrids;
    public Button mAddAll;
    public Button mStrengthen;

    private TabPanel mBelongTo;

    private Equipment mTargetEquip;

    void Awake()
    {
        // Each slot gets its array index so it can report which position was clicked. The null
        // check only skips this setup; the two listener lines below still run.
        if (mCLGrids != null)
        {
            int i = 0;
            foreach (CailiaoGrid cg in mCLGrids)
            {
                cg.Init(this, i);
                i++;
            }
        }

        EventTriggerListener.Get(mAddAll.gameObject).onClick = OnAddAllClick;
        EventTriggerListener.Get(mStrengthen.gameObject).onClick = OnStrengthenClick;
    }

    public void Init(TabPanel owner)
    {
        mBelongTo = owner;
    }

    public void SetStrengthEquip(Equipment equip)
    {
        // Stored first because SetStrengthenCailiao and the strengthen handler read it.
        mTargetEquip = equip;

        mEquipGrid.SetEquipment(equip);
        mLevelValue.text = string.Format("{0}/{1}", equip.Level, equip.LevelMax);
        // Only the four listed part types set the stat labels; any other type leaves the previous
        // text in place. Crit is held as a fraction, so 0.125 shows as "12.50%".
        switch (equip.SType)
        {
            case EPartType.Toukui:
                mAttrName.text = Global.HPName;
                mAttrValue.text = equip.Hp.ToString();
                break;

            case EPartType.Wuqi:
                mAttrName.text = Global.AttackName;
                mAttrValue.text = equip.Attack.ToString();
                break;

            case EPartType.Kaijia:
                mAttrName.text = Global.DefenseName;
                mAttrValue.text = equip.Defense.ToString();
                break;

            case EPartType.Jiezhi:
                mAttrName.text = Global.CritName;
                mAttrValue.text = string.Format("{0:0.00}%", equip.Crit * 100);
                break;
        }

        SetExp(0, equip.ExpNeed, equip.ExpCur, equip.Level, equip.LevelMax);
        SetStrengthenCailiao(null);
    }

    private void SetExp(int min, int max, int cur, int curLevel, int maxLevel)
    {
        // At or above the cap the bar is drawn full and the label reads MAX instead of cur/max.
        if (curLevel >= maxLevel)
        {
            mProgress.SetRange(min, max);
            mProgress.SetValue(max);
            mExpValue.text = "MAX";
        }
        else
        {
            mProgress.SetRange(min, max);
            mProgress.SetValue(cur);
            mExpValue.text = string.Format("{0}/{1}", cur, max);
        }
    }

    public void SetStrengthenCailiao(List<GoodsGrid> grids)
    {
        int cur = 0;
        int need = 0;

        if (grids != null)
        {
            // Slots are filled by position. With 5 slots and 3 grids, slots 0–2 get items and
            // slots 3–4 are cleared; grids beyond the slot count are ignored.
            for (int i = 0; i < mCLGrids.Length; i++)
            {
                if (i < grids.Count)
                {
                    Item it = grids[i].GetItem();
                    mCLGrids[i].SetItem(it);
                    cur += it.Exp;
                }
                else
                {
                    mCLGrids[i].SetItem(null);
                }
            }
        }
        else
        {
            for (int i = 0; i < mCLGrids.Length; i++)
            {
                mCLGrids[i].SetItem(null);
            }
        }

        if (mTargetEquip != null)
        {
            cur += mTargetEquip.ExpCur;
            need = mTargetEquip.ExpNeed;
        }
    }

    public void OnAddAllClick(GameObject go)
    {

    }

    public void OnStrengthenClick(GameObject go)
    {
        List<Item> items = new List<Item>();
        for (int i = 0; i < mCLGrids.Length; i++)
        {
            Item it = mCLGrids[i].GetItem();
            if (it != null)
            {
                items.Add(it);
            }
        }

        GameBrain.Instance.StrengthenEquip(mTargetEquip, UIRole.Instance.GetCurPartner(), items);
    }

    public void OnCailiaoGridClick(int index)
    {
        if (mBelongTo == null)
        {
            return;
        }

        UIRole.Instance.ShowCailiaoSelDlg(mCLGrids);
    }

    public void OnEquipmentStrengthen(Equipment oldEquip, Equipment newEquip, PartnerInfo belong)
    {
        SetStrengthenCailiao(null);

        // mTargetEquip must already be set, because its EditId is read without a null check.
        if (mTargetEquip.EditId == oldEquip.EditId)
        {
            SetStrengthEquip(newEquip);
        }
    }

    void Update()
    {

    }
}
