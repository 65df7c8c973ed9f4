/*
 * Wait step that ends once elapsed time reaches mWaitTime; when it starts, a walking owner's FSM
 * is switched to a stand state, so the owner does not keep walking during the wait.
 */
using UnityEngine;
// 等待行为
public class AIActionWait : AIAction
{
    float mWaitTime;

    // 构造
    public AIActionWait(float waitTime, Role owner) :base(owner)
    {
        mWaitTime = waitTime;
    }

    public override void UpdateFirst()
    {
		RoleState curState = (RoleState)System.Enum.ToObject (typeof(RoleState), mOwner.fsm.CurrentState.Id);
		if (curState == RoleState.RoleStateWalk) {
			mOwner.fsm.ChangeSingleState (new RoleStateStand (mOwner.fsm));
		}
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // 判断等待条件
        if (mBaseEllapsed >= mWaitTime)
        {
            mIsEnd = true;
        }
    }
}
