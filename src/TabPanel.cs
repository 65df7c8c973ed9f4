/*
 * Role screen panel that lists partners as a column of TabItems and shows the selected partner in
 * one of several function views. tabs and partnerIds are filled together and read with the same
 * index, and mCurTab indexes both. A tab click reaches OnTabClick through SendMessage, and
 * ShowTargetTab then selects that tab and refreshes the view chosen by mCurFuncType. RoleFunc and
 * the similar methods switch that view through LayoutByType. While enabled, the panel listens for
 * equipment, skill and hero purchase notifications and refreshes the parts that belong to the
 * current partner.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TabPanel:MonoBehaviour, EquipUpdateNotify.Listener, SkillUpdateNotify.Listener {

    public Image mPanel;
    public float mTopSpace;
    public float mLineSpace;
    public RoleEquipBase mEquipScript;
    public RoleAttrAndSkill mAttrAndSkillScript;
    public RoleEquipStrengthNew mEquipStrengthNewScript;
    public RoleSkillUpgrade mSkillUpgradeScript;
    public RoleEquipJinJie mEquipJinJieScript;
    public RoleEquipJinJieFull mEquipJinJieFullSpt;

    List<TabItem> tabs = new List<TabItem>();
    List<int> partnerIds = new List<int>();

    /// <summary>
    /// The function view being shown. With None, LayoutByType leaves only the equipment panel
    /// active.
    /// </summary>
    FunctionType mCurFuncType = FunctionType.None;
    /// <summary>
    /// True while an unobtained partner has forced the Role layout, so that the next obtained
    /// partner restores the mCurFuncType layout.
    /// </summary>
    bool mCurIsUngetFunc = false;

    int mCurTab = 0;

    void Awake()
    {

    }
    void OnEnable()
    {
        // These subscriptions are paired with OnDisable, so a hidden panel receives no
        // notifications.
        EquipUpdateNotify.Instance.AddListener(this);
        SkillUpdateNotify.Instance.AddListener(this);
        DelegateEventHandle.OnBuyHeroResult += HeroUpdate;
    }


    void OnDisable()
    {
        EquipUpdateNotify.Instance.RemoveListener(this);
        SkillUpdateNotify.Instance.RemoveListener(this);
        DelegateEventHandle.OnBuyHeroResult  -= HeroUpdate;
    }


    public GameObject GetTargetHeroTab(int heroId)
    {
        // Returns the touch image of the partner's tab, or null when heroId has no tab.
        int index = partnerIds.FindIndex(s => s == heroId);
        if (index >= 0)
        {
            return tabs[index].touchImg.gameObject;
        }
        return null;
    }

    void HeroUpdate(int eid,bool result)
    {
        if (result)
        {
            int index = partnerIds.FindIndex(s => s == eid);
            if (index >= 0 && index < tabs.Count)
            {
                // The purchase succeeded, so the not-owned flag is cleared.
                tabs[index].SetFlag(false);
            }
            if (index == mCurTab)
            {
                // Re-showing the current tab moves it from the unobtained Role view to the owned
                // layout.
                ShowTargetTab(index);
            }
        }
    }

    public void InitData()
    {
        int len = tabs.Count;
        for (int i = len - 1; i >= 0; i--)
        {
            // DestroyImmediate removes the old tabs at once rather than at the end of the frame,
            // as Destroy would.
            GameObject.DestroyImmediate(tabs[i].gameObject);
        }
        tabs.Clear();
        partnerIds.Clear();
        mEquipScript.Init(this);

        mEquipStrengthNewScript.Init(this);
        mSkillUpgradeScript.Init(this);

        // Resets the function view to None; mCurTab keeps its old value.
        mCurFuncType = FunctionType.None;
        mCurIsUngetFunc = false;
    }

    public PartnerInfo GetCurPartner()
    {
        // Throws when no partners are listed. The result can be null, which ShowTargetTab treats
        // as an unobtained partner.
        int pId = partnerIds[mCurTab];
        return PlayerSelf.Instance.GetPartnerInfo(pId);
    }

    public GameObject GetTargetEquipGridObj(EPartType type)
    {
        return mEquipScript.GetTargetEquipGridObj(type);
    }

    public void AddPartner(List<int> pIds)
    {
        if(pIds==null)
            return;
        
        for (int i = 0; i < pIds.Count; i++)
        {
            // Tab positions come from i in this list, so each call lays out its tabs starting from
            // the top.
            AddPartnerTab(i, pIds[i]);
            partnerIds.Add(pIds[i]);
        }

        // Moving mPanel to the end of the sibling order draws it above the newly added tabs.
        mPanel.transform.SetAsLastSibling();
    }

    public void AddPartner(List<PartnerInfo> partners)
    {
        if (partners == null)
            return;

        for (int i = 0; i < partners.Count; i++)
        {
            AddPartnerTab(i, partners[i]);
            partnerIds.Add(partners[i].EditId);
        }

        mPanel.transform.SetAsLastSibling();
    }


    public void AddPartnerTab(int index, int pId)
    {
        // The prefab is loaded from Resources on every call. A missing prefab, or one without a
        // TabItem, adds no tab.
        GameObject prefabObj = Resources.Load(Global.UIPrefabPath + "RoleTabItem") as GameObject;
        if (prefabObj != null)
        {
            GameObject spwanObj = Instantiate(prefabObj);
            TabItem tab = spwanObj.GetComponent<TabItem>();
            if (tab != null)
            {
                AddChild(spwanObj, index);
                DataHero heroInfo = DataCache.GetHeroById(pId);
                // The owner is this GameObject, so the tab's SendMessage reaches OnTabClick.
                tab.Init(heroInfo.HeroName, index, base.gameObject,true);

                // Partners the player has no info for get the tab flag, which HeroUpdate clears
                // after a purchase.
                if (PlayerSelf.Instance.GetPartnerInfo(pId) == null)    tab.SetFlag(true);

                tabs.Add(tab);
            }
        }
        
    }

    public void AddPartnerTab(int index,PartnerInfo partner)
    {
        GameObject prefabObj = Resources.Load(Global.UIPrefabPath + "RoleTabItem") as GameObject;
        if (prefabObj != null)
        {
            GameObject spwanObj = Instantiate(prefabObj);
            TabItem tab = spwanObj.GetComponent<TabItem>();
            if (tab != null)
            {
                AddChild(spwanObj, index);
                // This overload never sets the flag.
                tab.Init(partner.Name, index, base.gameObject, true);
                tabs.Add(tab);
            }
        }
    }

    void AddChild(GameObject tab, int index)
    {
        RectTransform rt = tab.GetComponent<RectTransform>();
        rt.SetParent(base.gameObject.GetComponent<RectTransform>());
        // Tabs stack downward. Example: with mTopSpace 10, mLineSpace 5 and a tab 80 high, index 2
        // sits at y = -(10 + 2*85) = -180.
        rt.anchoredPosition = new Vector2(0,0-mTopSpace-index*(mLineSpace+rt.rect.height));
        rt.localScale = Vector3.one;
        rt.localEulerAngles = Vector3.zero;
    }

    public void OnTabClick(int index)
    {
        // Every other tab is deselected. An out-of-range index leaves all tabs unselected, because
        // ShowTargetTab ignores it.
        int len = tabs.Count;
        for (int i = 0; i < len; i++)
        {
            if (i == index)
            {
                ShowTargetTab( index);
            }
            else
            {
                tabs[i].SetSelectedState( false);
            }
        }
    }


    public int GetTargetPartnerIndex(int eid)
    {
        int partnerIndex = partnerIds.FindIndex(s => s == eid);
        // Falls back to the first partner when eid is not listed.
        if (partnerIndex < 0) partnerIndex = 0;
        return partnerIndex; 
    }


    public void ShowTargetTab(int index)
    {
        // Out-of-range indexes are ignored, so mCurTab always stays within tabs.
        if (index >= 0 && index < tabs.Count)
        {
            mCurTab = index;
            tabs[index].SetSelectedState(true);
            int partnerId = partnerIds[index];
            PartnerInfo partner = PlayerSelf.Instance.GetPartnerInfo(partnerId);
            if (partner != null)
            {
                // Leaving the unobtained view restores the chosen function's layout before its
                // panel is filled.
                if (mCurIsUngetFunc)
                {
                    mCurIsUngetFunc = false;
                    LayoutByType(mCurFuncType);
                }
                // The equipment panel is refreshed for every function type; None and
                // EquipJinjieFull refresh nothing else here.
                mEquipScript.Display(partner.EditId, false);
                switch (mCurFuncType)
                {
                    case FunctionType.Role:
                        mAttrAndSkillScript.Display(partnerId);
                        break;
                    case FunctionType.EquipStrength:
                          SetStrengthEquip(partner.GetDefaultEquipForStrengthen());//默认显示武器
                         break;
                    case FunctionType.Skill:
                        mSkillUpgradeScript.SetSkills(partner.SkillChains);
                        break;
                    case FunctionType.EquipJinjie:
                        SetJinJieEquip(null, partner.GetFirstEquip());//默认显示武器
                        break;
                }
            }
            else//未获得的
            {
                //显示详细属性
                mCurIsUngetFunc = true;
                // Unobtained partners always get the Role layout and are displayed by partner id,
                // whatever mCurFuncType is.
                LayoutByType(FunctionType.Role);
                mEquipScript.Display(partnerId, false);
                mAttrAndSkillScript.Display(partnerId);
            }
        }
    }

    public void RoleFunc()
    {
        // These switch methods change the view but do not fill it; the content comes from
        // ShowTargetTab or the CheckTo methods.
        mCurFuncType = FunctionType.Role;
        LayoutByType(FunctionType.Role);
    }

    public void EquipStrengthenFunc()
    {
        mCurFuncType = FunctionType.EquipStrength;
        LayoutByType(FunctionType.EquipStrength);
    }

    public void SkillUpgradeFunc ()
    {
        mCurFuncType = FunctionType.Skill;
        LayoutByType (FunctionType.Skill);
    }

    public void EquipJinJieFunc()
    {
        mCurFuncType = FunctionType.EquipJinjie;
        LayoutByType(FunctionType.EquipJinjie );
    }

    public void CheckToEquipStrengthen(Equipment equip)
    {
        // Switches first, so the strengthen panel is active before the equipment is set.
        EquipStrengthenFunc();
        SetStrengthEquip(equip);
    }

    public void CheckToSkillUpdate(List<SkillChain> sc)
    {
        mCurFuncType = FunctionType.Skill;
        // Same activation as LayoutByType(FunctionType.Skill), written out inline.
        mEquipScript.gameObject.SetActive(true);
        mAttrAndSkillScript.gameObject.SetActive(false);
        mEquipStrengthNewScript.gameObject.SetActive(false);
        mSkillUpgradeScript.gameObject.SetActive(true) ;
        mEquipJinJieScript.gameObject.SetActive(false);
        mEquipJinJieFullSpt.gameObject.SetActive(false);
        mSkillUpgradeScript.SetSkills(sc);
    }

    public void CheckToEquipJinJie(Equipment equip)
    {
        mCurFuncType = FunctionType.EquipJinjie;
        LayoutByType(mCurFuncType);
        SetJinJieEquip(null, equip);
    }

    void LayoutByType(FunctionType type)
    {
        // The equipment panel stays active in every layout. At most one other panel is active, the
        // one matching type.
        mEquipScript.gameObject.SetActive(true);
        mAttrAndSkillScript.gameObject.SetActive(type == FunctionType.Role);
        mEquipStrengthNewScript.gameObject.SetActive(type == FunctionType.EquipStrength);
        mSkillUpgradeScript.gameObject.SetActive(type == FunctionType.Skill);
        mEquipJinJieScript.gameObject.SetActive(type == FunctionType.EquipJinjie);
        mEquipJinJieFullSpt.gameObject.SetActive(type == FunctionType.EquipJinjieFull);
    }

    public void OnEquipGridClick(Equipment equip, EquipGrid grid)
    {
        // Role and Skill views open an info dialog, while strengthen and JinJie views select the
        // equipment. Other types ignore the click.
        if (mCurFuncType == FunctionType.Role || mCurFuncType == FunctionType.Skill)
        {
            UIRole.Instance.ShowEquipInfoDlg(equip);
        }
        else if (mCurFuncType == FunctionType.EquipStrength)
        {
            SetStrengthEquip(equip);
        }else if (mCurFuncType == FunctionType.EquipJinjie)
        {
            SetJinJieEquip(null, equip);
        }
    }

    void SetJinJieEquip(Equipment oldEquip, Equipment equip,bool isJinJie = false)
    {
        if (equip == null) return;

        // && binds tighter than ||. The full panel is used when the old equipment was purple, or
        // when there is no old equipment and the new one is purple. Example: a non-purple item
        // upgraded to purple still goes to the normal panel, with isJinJie passed through.
        if (oldEquip != null && oldEquip.Quality == ItemQuality.Purple || (oldEquip == null && equip.Quality == ItemQuality.Purple))
        {
            mEquipJinJieScript.gameObject.SetActive(false);
            mEquipJinJieFullSpt.gameObject.SetActive(true);
            mEquipJinJieFullSpt.SetCurEquip(equip);
        }
        else
        {
            mEquipJinJieScript.gameObject.SetActive(true);
            mEquipJinJieFullSpt.gameObject.SetActive(false);
            mEquipJinJieScript.SetJinJieEquip(oldEquip, equip, isJinJie);
        }
        // Highlights the equipment in the grid in both branches.
        mEquipScript.SetSelect(equip);
    }

    void RefreshJinjieEquip(Equipment equip)
    {
        if (equip == null) return;

    }

    void SetStrengthEquip(Equipment equip)
    {
        // Null equipment leaves both panels unchanged.
        if (equip == null) return;
        mEquipStrengthNewScript.SetStrengthEquip(equip);
        mEquipScript.SetSelect(equip);
    }

    public bool GetCurCanJinJie()
    {
        // Only the strengthen panel is asked, and only while it is active.
        if(mEquipStrengthNewScript.gameObject.activeSelf && mEquipStrengthNewScript.GetCurCanJinJie())
            return true;
        return false;
    }
         
    public void OnUpgradeClick (SkillChain sc)
    {
    }

    public void OnEquipmentStrengthen(Equipment oldEquip, Equipment newEquip, PartnerInfo belong)
    {
        // The equipment grid is refreshed only for the partner on the current tab; the strengthen
        // panel is always notified.
        if (belong.EditId == partnerIds[mCurTab])
        {
            mEquipScript.OnEquipmentStrengthen(oldEquip, newEquip, belong);
            mEquipScript.SetSelect(newEquip);
        }
        mEquipStrengthNewScript.OnEquipmentStrengthen(oldEquip, newEquip, belong);
         
        // The result dialog and sound play only when the level went up.
        if (newEquip.Level > oldEquip.Level)
        {
            UIRole.Instance.ShowStrengthenResult(oldEquip, newEquip);

            AudioManager.Instance.PlayEffectAudio("upgradeitem", 1);
        }
        
    }

    public void OnEquipmentJinJie(Equipment oldEquip, Equipment newEquip, PartnerInfo belong)
    {
        if (belong.EditId == partnerIds[mCurTab])
        {
            // The JinJie result reuses the grid's strengthen refresh.
            mEquipScript.OnEquipmentStrengthen(oldEquip, newEquip, belong);
        }
        // In the JinJie view, the panel shows the old and new equipment with isJinJie set. In
        // other views, the generic result dialog shows the change.
        if (mCurFuncType == FunctionType.EquipJinjie)
            SetJinJieEquip(oldEquip, newEquip,true);
        else UIRole.Instance.ShowStrengthenResult(oldEquip, newEquip);
    }


    public void OnSkillUpgrade(int scId, PartnerInfo pInfo)
    {
        // Skill upgrades for partners other than the current one are ignored.
        if (pInfo.EditId == partnerIds[mCurTab])
        {
            SkillChain updatedSC =  pInfo.GetSkillChain(scId);
            mSkillUpgradeScript.OnSkillUpgrade(updatedSC);
        }
    }

    public void OnRelease () 
    {
       
    }


	// Update is called once per frame
	void Update () {
	
	}
}
