/*
 * A first-in, first-out queue of states that FSMSystem drains one at a time: StartQueue takes the
 * first, and each finished state pulls the next until Next yields null.
 */
using System.Collections.Generic;

/// <summary>
/// 按顺序执行的一串状态，由 FSMSystem.StartQueue 启动
/// </summary>
public class FSMStateQueue<T>
{
    private Queue<FSMState<T>> mStates = new Queue<FSMState<T>>();

    public void AddState(FSMState<T> state)
    {
        mStates.Enqueue(state);
    }

    //取出下一个状态，队列空时返回 null
    public FSMState<T> Next()
    {
        if (mStates.Count > 0)
        {
            return mStates.Dequeue();
        }
        return null;
    }
}
