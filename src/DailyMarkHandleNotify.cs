/// <summary>
/// 七日签到变化的监听者(签到界面实现)
/// </summary>
public class DailyMarkHandleNotify
{
    public interface Listener
    {
        void On7DaysUpdate();
    }
}
