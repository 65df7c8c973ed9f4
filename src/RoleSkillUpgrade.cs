/*
 * Skill upgrade panel that lists a partner's skill chains in SkillUpItem rows, skipping the first
 * chain so that row i shows chain i + 1. SetSkills fills the rows, hides the extra ones, resizes
 * the scroll content and records the current partner. OnUpdate refills the rows when a level event
 * arrives for that same partner. Upgrade clicks from the rows are forwarded to the owning
 * TabPanel. FreshBuyTip shows the gold purchase tip when any row reports ShortMoney. Init must run
 * first so the rows know their parent and the tip starts hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class RoleSkillUpgrade : MonoBehaviour
{
    public SkillUpItem[] mSkillUpItems;
    public GameObject mContent;
    public Text m_MoneyBuyTip;

    private TabPanel mBelongTo;
    private PartnerInfo m_PInfo;
    void Awake()
    {
      
    }

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so only a visible panel reacts to level updates.
        DelegateEventHandle.OnLevelUpdate += OnUpdate;
    }

    void OnDisable()
    {
        DelegateEventHandle.OnLevelUpdate -= OnUpdate;
    }


    void ShowMoneyBuyTip(PayCode pCode)
    {
        DataCharging pItenm = DataCache.getChargeItemById((int)pCode);
        // The tip is made visible even when the charge entry is missing, in which case it keeps
        // its old text.
        m_MoneyBuyTip.gameObject.SetActive(true);
        if (pItenm != null)
        {
            int price = pItenm.price / 100;
            int money = pItenm.rewardMoney;
            m_MoneyBuyTip.text = string.Format("铜钱不足，是否花费 {0} 元购买 {1} 铜钱,确认购买？", price, money);
        }
    }

    public void FreshBuyTip()
    {
        bool needTip = false;
        for (int i = 0; i < mSkillUpItems.Length; ++i )
        {
            if (mSkillUpItems[i].ShortMoney)
            {
                needTip = true;
            }
        }
        if (needTip)
        {
            ShowMoneyBuyTip(PayCode.Gold9w);
        }
        else
        {
            HideMoneyBuyTip();
        }
    }

    void HideMoneyBuyTip()
    {
        m_MoneyBuyTip.gameObject.SetActive(false);
    }

    void OnUpdate( PartnerInfo pInfo) {
		// m_PInfo is set by SetSkills, so this handler needs SetSkills to have run first; partners
		// are matched by EditId.
		if (pInfo.EditId == m_PInfo.EditId) {
			for (int i = 0; i < mSkillUpItems.Length; ++i) {
				// Same offset as SetSkills. For example, 4 chains and 5 rows show chains 1–3 in
				// rows 0–2 and hide rows 3–4.
				if (i + 1 < pInfo.SkillChains.Count) {
                    mSkillUpItems[i].gameObject.SetActive(true);
					mSkillUpItems[i].SetSkillUpItem(pInfo.SkillChains[i + 1]);
				} else {
					mSkillUpItems[i].gameObject.SetActive(false);
				}
			}
		}

    }

    public void Init(TabPanel owner)
    {
        mBelongTo = owner;
        foreach (SkillUpItem it in mSkillUpItems)
        {
            it.Init(this);
        }
        HideMoneyBuyTip();
    }

    public void SetSkills(List<SkillChain> scs)
    {
		// The partner is recorded even when scs is null, before the early return.
		m_PInfo = UIRole.Instance.GetCurPartner ();
        if (scs == null)
        {
            return;
        }


        int count = 0;

        for (int i = 0; i < mSkillUpItems.Length; i++)
        {
            if (i + 1 < scs.Count)
            {
                mSkillUpItems[i].gameObject.SetActive(true);
                mSkillUpItems[i].SetSkillUpItem(scs[i + 1]);
                ++count;
            }
            else
            {
                mSkillUpItems[i].gameObject.SetActive(false);
            }
        }

        // The content is 420 high unless exactly five rows are shown, then 520. Its anchored
        // position is reset to zero.
        float height = 420.0f;
        if (count == 5)
        {
            height = 520.0f;
        }

        RectTransform contentRect = mContent.GetComponent<RectTransform>();
        if (contentRect != null)
        {
            contentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
            contentRect.anchoredPosition = Vector2.zero;
        }
        
        GuideManagerNew.Instance.OnUIActive(name);
    }

    public void OnSkillUpgrade(SkillChain sc)
    {
        for (int i = 0; i < mSkillUpItems.Length; i++)
        {
            SkillChain skill = mSkillUpItems[i].GetSkillChain();
            // Rows are matched by skill Id. Each matching row is redrawn with the new chain and
            // then gets OnSkillUp.
            if (skill != null && skill.Id == sc.Id)
            {
                if (mSkillUpItems[i] != null)
                {
                    mSkillUpItems[i].SetSkillUpItem(sc);
                    mSkillUpItems[i].OnSkillUp();
                }
            }
        }
    }

    public void OnUpgradeClick(SkillChain sc)
    {
        if (mBelongTo != null)
        {
            mBelongTo.OnUpgradeClick(sc);
        }
    }
}
