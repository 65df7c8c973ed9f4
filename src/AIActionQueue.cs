/*
 * FIFO of AIActions in which only the head runs: Update advances the front action and removes it
 * once it reports IsEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
// AI行为队列（先进先出）
public class AIActionQueue  {
    Queue<AIAction> mActionQueue = new Queue<AIAction>();

    public  AIActionQueue()
    {
    }

    public void AddAction(AIAction action)
    {
        mActionQueue.Enqueue(action);
    }

    public void ClearAction()
    {
        mActionQueue.Clear();
    }

    public bool IsEmpty()
    {
        return mActionQueue.Count <= 0;
    }

    public void Update(float deltaTime)
    {
        if (mActionQueue.Count > 0)
        {
            AIAction action = mActionQueue.Peek();
            if (action != null)
            {
                action.Update(deltaTime);

                // IsEnd is checked right after Update, so an action can finish in the same frame
                // it first runs.
                if (action.IsEnd())
                {
                    mActionQueue.Dequeue();
                }
            }
        }
    }
}
