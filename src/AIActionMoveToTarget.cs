/*
 * Move step that follows a Transform: each update it clamps the target's local z plus mOffset by
 * half the owner's model width and reissues CommandMoveTo. It ends with StopMove on reaching that
 * z or, late enough, when within |mOffset| of the target; it ends at once if the target is null.
 */
using UnityEngine;

// AI行为: 移动到某个目标
public class AIActionMoveToTarget : AIAction
{
    // 移动到目标变换
    Transform mTarget;
    // 偏移
    float mOffset;
	private int count =100;
    // 构造
    public AIActionMoveToTarget(Transform target, float offset, Role owner):base(owner)
    {
        mTarget = target;
        mOffset = offset;
    }

    // 更新
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (mIsEnd)
        {
            return;
        }

        if (null == mTarget)
        {
            mIsEnd = true;
            return;
        }
		count--;
        float targetZ = mTarget.localPosition.z + mOffset;
        targetZ = ToolUtility.GetValidPosZ(targetZ,mOwner.mRoleControl.GetModelWidth()/2);
		float z = mOwner.mRoleControl.transform.localPosition.z;
		// count starts at 100 and drops before this check, so it first goes below zero on the
		// 101st update; only from then on does the looser distance test apply.
		if(count<0)
		{
            // 目标和自己的距离小于偏移值，表示已经走到了
			if(Mathf.Abs(z - mTarget.localPosition.z)<Mathf.Abs(mOffset))
			{
				mIsEnd = true;
				mOwner.StopMove();
				return;
			}
		}
		if (Mathf.Approximately(z, targetZ))
        {
            mIsEnd = true;
            mOwner.StopMove();
        }
        else
        {
            mOwner.CommandMoveTo(targetZ);

        }
    }
}
