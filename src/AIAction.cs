/*
 * Base class for one queued AI step owned by a Role: Update calls UpdateFirst once on its first
 * call, then adds each frame's time to mBaseEllapsed; subclasses end a step by setting mIsEnd or
 * overriding IsEnd.
 */
using UnityEngine;
// AI行为类
public class AIAction  {
	public float mBaseEllapsed;
    public Role mOwner;
    // AIAction基类
    public AIAction(Role owner)
    {
        mIsEnd = false;
        mFirstUpdate = true;
        mBaseEllapsed = 0;
        mOwner = owner;
    }

    public bool mIsEnd;
    bool mFirstUpdate;

    public virtual bool IsEnd()
    {
        return mIsEnd;
    }

    public virtual void UpdateFirst()
    {
    }

    public virtual void Update(float deltaTime)
    {
        if (mFirstUpdate)
        {
            UpdateFirst();
            mFirstUpdate = false;
        }

        mBaseEllapsed += deltaTime;
    }

}
