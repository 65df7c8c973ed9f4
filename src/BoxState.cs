/// <summary>
/// 抽奖宝箱状态
/// </summary>
public enum BoxState
{
    Lock,       //抽奖次数未到
    CanOpen,    //可以领取
    Opened,     //本周已领取
}
