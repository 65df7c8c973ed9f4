/*
 * On its first update, looks up the owner's AIControl and calls CallAIBehavior with the stored
 * name; mIsEnd is never set, so it leaves the queue when the invoked behavior clears it.
 */
using UnityEngine;

// AI行为: 切换状态
public class AIActionState : AIAction {
    // AI行为状态
    string mStateName;

    public AIActionState(string state, Role role):base(role)
    {
        mStateName = state;
    }

    // 动作开始
    public override void UpdateFirst()
    {
        if (null == mOwner)
        {
            return; 
        }
        AIControl ai = mOwner.mRoleGO.GetComponent<AIControl>();
        ai.CallAIBehavior(mStateName);
    }
    
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
    }

}
