/*
 * Debug switch that, while on, sets the controlled partner's max HP, HP, attack and defense to
 * 99999 every late update. Turning it off restores the partner's battle attributes once from its
 * stored info.
 */
using UnityEngine;


public class Whosyourdaddy : MonoBehaviour {

    public bool mSwitch;

    private bool IsEnabel = false;

	// Use this for initialization
	void Start () 
    {
	
	}

    void LateUpdate()
    {
        // A change is found by comparing against the last seen value, so the restore runs only on
        // the frame the switch goes off.
        if (mSwitch != IsEnabel)
        {
            IsEnabel = mSwitch;
            if (!IsEnabel)
            {
                Partner curPartner = RoleUtility.GetCurControlPartner();
                if (curPartner != null)
                {
                    curPartner.UpdateAttrInBattle(PlayerSelf.Instance.GetPartnerInfo(curPartner.EId));
                }
            }
        }

        if (IsEnabel)
        {
            Partner curPartner = RoleUtility.GetCurControlPartner();
            if (curPartner != null)
            {
                curPartner.mRoleBattleAttr.HpMax = 99999;
                curPartner.mRoleBattleAttr.Hp = 99999;
                curPartner.mRoleBattleAttr.Attack = 99999;
                curPartner.mRoleBattleAttr.Defense = 99999;
            }
        }
    }
}
