/*
 * While m_Switch is on, shows the controlled partner's base attack and defense beside its battle
 * values in four text fields every frame. With no partner, the texts keep their last values.
 */
using System;
using UnityEngine;
using Random = System.Random;

public class TestDisplay : MonoBehaviour
{
    public bool m_Switch;
    public UnityEngine.UI.Text m_OldAttack;
    public UnityEngine.UI.Text m_OldDef;
    public UnityEngine.UI.Text m_AttackValue;
    public UnityEngine.UI.Text m_DefValue;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	    if (!m_Switch)
	    {
            return;
	    }
        Partner curPartner = RoleUtility.GetCurControlPartner();
        if (curPartner != null)
        {
            m_OldAttack.text = curPartner.mRoleBase.Attack.ToString();
            m_OldDef.text = curPartner.mRoleBase.Defense.ToString();
            m_AttackValue.text = curPartner.mRoleBattleAttr.Attack.ToString();
            m_DefValue.text = curPartner.mRoleBattleAttr.Defense.ToString();
        }
	}
}
