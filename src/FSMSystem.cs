/// <summary>
/// 有限状态机：持有目标与当前状态，可切换单个状态或执行一个状态队列
/// </summary>
public class FSMSystem<T>
{
    private FSMStateQueue<T> mQueue;

    public FSMSystem(T target)
    {
        mTarget = target;
    }

    public T mTarget
    {
        get;
        private set;
    }

    public FSMState<T> CurrentState
    {
        get;
        private set;
    }

    //切换到一个状态，正在执行的队列作废
    public void ChangeSingleState(FSMState<T> state)
    {
        // With the queue cleared, Update falls back to this state's GetDefaultNext once it ends.
        mQueue = null;
        ChangeState(state);
    }

    //从队列的第一个状态开始依次执行
    public void StartQueue(FSMStateQueue<T> queue)
    {
        mQueue = queue;
        // An empty queue gives null, which ChangeState ignores, so the current state keeps
        // running.
        ChangeState(queue.Next());
    }

    private void ChangeState(FSMState<T> state)
    {
        // A null next leaves a finished state in place, and Update rechecks its IsOver every
        // frame.
        if (state == null)
        {
            return;
        }
        if (CurrentState != null)
        {
            CurrentState.Exit(mTarget);
        }
        CurrentState = state;
        CurrentState.Enter(mTarget);
    }

    public void Update(float deltaTime)
    {
        if (CurrentState == null)
        {
            return;
        }

        CurrentState.Execute(mTarget, deltaTime);

        // Execute 中可能已切换到新状态，这里判断的是切换后的当前状态
        if (CurrentState.IsOver)
        {
            FSMState<T> next = null;
            if (mQueue != null)
            {
                next = mQueue.Next();
            }
            // When the queue runs out it is dropped, and the finishing state's default takes over;
            // for example, a Walk-then-Stand queue ends in whatever Stand's GetDefaultNext
            // returns.
            if (next == null)
            {
                mQueue = null;
                next = CurrentState.GetDefaultNext();
            }
            ChangeState(next);
        }
    }

    public bool HandleMessage(Telegram telegram)
    {
        if (CurrentState == null)
        {
            return false;
        }
        return CurrentState.OnMessage(mTarget, telegram);
    }
}
