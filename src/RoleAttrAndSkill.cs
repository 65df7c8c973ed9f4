/*
 * Shows a partner's attributes and skill grids. Display picks the owned PartnerInfo by id when
 * there is one, showing its stats, skills and the skill update button. Otherwise it hides the
 * stats, shows the not-owned tip and builds skill chains from the hero's data so the skills can
 * still be seen. While enabled it listens for exp updates and refreshes the stats of the partner
 * on show.
 */
using UnityEngine;

using UnityEngine.UI;

using System.Collections.Generic;

public class RoleAttrAndSkill : MonoBehaviour {

    public Text mAttrHp;
    public Text mAttrAttack;
    public Text mAttrDefense;
    public Text mAttrCrit;

    public SkillGrid[] mSkillGrids;
    public Button mUpdate;

    public GameObject mComsGroup;
    public GameObject mUngetTip;

    PartnerInfo mPartnerInfo;
    

	// Use this for initialization
	void Awake () 
    {
        // Grids start empty and linked to this panel; the update button stays hidden until an
        // owned partner is shown.
        foreach (var item in mSkillGrids)
        {
            item.SetSkill(null);
            item.Init(this);
        }
        mUpdate.gameObject.SetActive(false);

        EventTriggerListener.Get(mUpdate.gameObject).onClick = OnSkillUpdateBtnClick;

        SetSkills(null);
	}

    void OnEnable()
    {
        // Subscribed only while enabled and removed in OnDisable, so a disabled panel is not
        // refreshed.
        DelegateEventHandle.OnExpUpdate += OnExpUpdate;
    }

    void OnDisable()
    {
        DelegateEventHandle.OnExpUpdate -= OnExpUpdate;
    }

    void OnExpUpdate(PartnerInfo pInfo)
    {
        if(pInfo == null || mPartnerInfo == null)
        {
            return;
        }
        // Refreshes only when the update is for the partner on show, and only the attributes, not
        // the skills.
        if (pInfo.EditId == mPartnerInfo.EditId)
        {
            SetAttr(mPartnerInfo);
        }
    }

    public void Display(int eid)
    {
        mPartnerInfo = PlayerSelf.Instance.GetPartnerInfo(eid);
        if (mPartnerInfo != null)
        {
            mComsGroup.SetActive(true);
            mUngetTip.SetActive(false);
            SetAttr(mPartnerInfo);
            SetSkills(mPartnerInfo.SkillChains);
            mUpdate.gameObject.SetActive(true);
        }
        else
        {
            mComsGroup.SetActive(false);
            mUpdate.gameObject.SetActive(false);
            mUngetTip.SetActive(true);
            List<SkillChain> skillChains = new List<SkillChain>();
            DataHero partner = DataCache.GetHeroById(eid);
            if (partner != null)
            {
                // The six skill ids stay in order; ids with no skill chain data are skipped, but
                // each chain keeps its position i, so the chain for skill_4 gets 3 even if an
                // earlier one was missing.
                List<int> skillIds = new List<int>();
                skillIds.Add(partner.skill_1);
                skillIds.Add(partner.skill_2);
                skillIds.Add(partner.skill_3);
                skillIds.Add(partner.skill_4);
                skillIds.Add(partner.skill_5);
                skillIds.Add(partner.skill_6);

                for (int i = 0; i < skillIds.Count; i++)
                {
                    DataSkillChain dsc = DataCache.GetSkillChainById(skillIds[i]);
                    if (dsc != null)
                    {
                        SkillChain sc = new SkillChain(dsc, i);
                        skillChains.Add(sc);
                    }
                }

            }
            SetSkills(skillChains);
        }
    }

    public void SetAttr(PartnerInfo pInfo)
    {
		if (pInfo == null) {
			return;
		}
		mAttrHp.text = pInfo.HpMax.ToString();
        mAttrAttack.text = pInfo.Attack.ToString();
        mAttrDefense.text = pInfo.Defense.ToString();
        // Crit is a fraction, e.g. 0.25 shows as 25%.
        mAttrCrit.text = pInfo.Crit * 100 + "%";
    }

    public void SetSkills(List<SkillChain> skillChains)
    {
        int gridCount = mSkillGrids.Length;
        // Fewer than four grids is treated as a setup error and leaves every grid as it was.
        if (gridCount < 4)
        {
            Debug.LogError("Please check mEquipGrids counts");
            return;
        }
        int nexIndex = 0;
        if (skillChains != null)
        {
            foreach (var skill in skillChains)
            {
                // Normal attacks get no grid, and the other skills fill grids in order. Grids past
                // the last skill are emptied below.
                if (skill.mNormalAttack)
                {
                    continue;
                }

                mSkillGrids[nexIndex].SetSkill(skill);
                nexIndex++;
            }
        }
        // Clears the grids left over, e.g. 3 skills on 6 grids empty the last 3; with null
        // skillChains every grid is cleared.
        for (; nexIndex < gridCount; nexIndex++)
        {
            mSkillGrids[nexIndex].SetSkill(null);
        }
    }

    bool CheckCanUpdate(SkillChain sc)
    {
        return true;
    }

    public void OnSkillGridClick(SkillChain sc)
    {
    }

    public void OnSkillUpdateBtnClick(GameObject go)
    {
        if (mPartnerInfo != null)
        {
            // Only owned partners reach UIRole, since mPartnerInfo is null for unowned ones and
            // the button is hidden then.
            UIRole.Instance.CheckToSkillUpdate(mPartnerInfo.SkillChains);
        }
    }


	// Update is called once per frame
	void Update () {
	
	}
}
