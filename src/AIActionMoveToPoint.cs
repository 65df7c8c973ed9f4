/*
 * Move step that clamps the requested z with ToolUtility.GetValidPosZ using half the owner's model
 * width, issues one CommandMoveTo on the first update, and ends with StopMove once the owner's
 * local z approximately equals the clamped value.
 */
using UnityEngine;

// AI行为: 移动到某个点
public class AIActionMoveToPoint : AIAction
{
    float mTargetZ;

    // 构造
    public AIActionMoveToPoint(float z, Role owner) :base(owner)
    {
        mTargetZ = z;
    }

    // 动作开始
    public override void UpdateFirst()
    {
        // 方向
        mTargetZ = ToolUtility.GetValidPosZ(mTargetZ, mOwner.mRoleControl.GetModelWidth()/2);
        mOwner.CommandMoveTo(mTargetZ);
    }

    // 更新
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (mIsEnd)
        {
            return;
        }

        float pz = mOwner.mRoleControl.transform.localPosition.z;
        if (Mathf.Approximately(pz, mTargetZ))
        {
            mIsEnd = true;
            mOwner.StopMove();
        }
    }
}
