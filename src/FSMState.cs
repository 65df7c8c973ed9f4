/// <summary>
/// 状态机的状态：FSMSystem 进入时调 Enter，每帧调 Execute，离开时调 Exit；
/// IsOver 置位后状态机转入队列中的下一个状态，没有则转入 GetDefaultNext
/// </summary>
public abstract class FSMState<T>
{
    public int Id { get; protected set; }

    public bool IsOver { get; protected set; }

    //受击滑行是否结束
    protected bool slideOver;

    public abstract void Enter(T target);

    public abstract void Execute(T target, float deltaTime);

    public abstract void Exit(T target);

    //缺省的下一个状态，null 表示停在本状态
    public virtual FSMState<T> GetDefaultNext()
    {
        return null;
    }

    //返回 true 表示消息已被本状态处理
    public virtual bool OnMessage(T target, Telegram telegram)
    {
        return false;
    }
}
