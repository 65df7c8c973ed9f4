using UnityEngine;

public class QuickForPC : MonoBehaviour {
    public bool IsEnable = true;

    private KeyCode[] keyCodes = new[] {
        KeyCode.J, KeyCode.K, KeyCode.L,
        KeyCode.U, KeyCode.I, KeyCode.O
    };

	// Use this for initialization
	void Start () {
        // Start clears the inspector value, so the shortcuts stay off until IsEnable is set again
        // at run time.
        IsEnable = false;
	}
	
	// Update is called once per frame
	void LateUpdate () {
        if (!IsEnable)
	    {
	        return;
	    }
	    Partner curPartner = RoleUtility.GetCurControlPartner();

        if (Input.GetKeyDown(KeyCode.M) && curPartner != null)
        {
            // The M key does nothing without a controlled partner or a role state.
            RoleStateBase curState = curPartner.fsm.CurrentState as RoleStateBase;
            if (curState != null)
            {
                curState.mAniControl.StopAll();
            }
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            DelegateEventHandle.HitBreakTestNotify();
        }

        if (curPartner != null && curPartner.mSkillInput != null)
	    {
	        MainRoleSkillInput skillInput = curPartner.mSkillInput as MainRoleSkillInput;
	        if (skillInput != null)
	        {
	            for (int i = 0; i < keyCodes.Length; ++i )
                {
                    if (Input.GetKeyDown(keyCodes[i]))
                    {
                        // Each key is reported every frame, true only on the frame it goes down,
                        // always facing right.
                        skillInput.SetAttackKeyDownInPC(i, true, Direction.Right);
                    }
                    else
                    {
                        skillInput.SetAttackKeyDownInPC(i, false, Direction.Right);
                    }
                }
            }
	    }
	}
}
