/*
 * Manages the row of partner heads used to switch the controlled partner in battle. Init binds
 * head j to entry j of the player's fight list and hides every head until DisplayChooseHead or
 * OnPartnerHpChange reveals it. On each partner change, every head starts its switch cooldown and
 * only the controlled partner's head keeps focus. Heads call ChoseHero by message to ask GameBrain
 * for a switch.
 */
using UnityEngine;

public class ChoosenBar : MonoBehaviour
{
    public ChoosenHead[] mChoosenHead;

	public void		Init()
	{
		int j = 0;
		foreach (var item in mChoosenHead)
		{
			item.gameObject.SetActive(false);
			// The fight list needs at least as many entries as there are heads.
			item.Init (PlayerSelf.Instance.mPForFightNew[j], this.gameObject);
			j++;
		}
	}

    //------------------------------------------------------------------------
    void OnEnable()
    {
        DelegateEventHandle.OnPartnerChangeInBattle += OnSelectChange;
    }


    void OnDisable()
    {
        DelegateEventHandle.OnPartnerChangeInBattle -= OnSelectChange;
    }

    public void DisplayChooseHead(int eid, bool isCtrl)
    {
        foreach (var head in mChoosenHead)
        {
            if (head.m_Eid == eid)
            {
                head.ShowChoosenHead();
                head.SetFocus(isCtrl);
                break;
            }
        }

        // The guide is told a partner has loaded even when no head holds that id.
        GuideManagerNew.Instance.OnPartnerLoaded(eid);

    }

    // 血量更新
    public void OnPartnerHpChange(int eid)
    {
        foreach (var head in mChoosenHead)
        {
            if (head.m_Eid == eid)
            {
                head.ShowChoosenHead();
                break;
            }
        }
    }

    public void OnSelectChange()
    {
        foreach(var head in mChoosenHead)
        {
            head.StartCd();

            if(head.m_Eid == PlayerSelf.Instance.CtrlEId)
            {
                head.SetFocus(true);
            }
            else
            {
                head.SetFocus(false);
            }
        }
    }

    //------------------------------------------------------------------------    
    public void ChoseHero(int eid)
    {
        GameBrain.Instance.ChangeFightPartner(eid);
    }

	public GameObject 	GetTargetHeroHeadObj(int heroId)
	{
		foreach (var item in mChoosenHead)
		{
			if(item.m_Eid == heroId)
			{
				// Returns the head's button object, or null when no head holds the id.
				return item.m_ClickBtn.gameObject;
			}
		}

		return null;
	}
}
