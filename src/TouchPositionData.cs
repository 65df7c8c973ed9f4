/// <summary>
/// 点击移动: 目标位置(沿 z 轴)
/// </summary>
public class TouchPositionData : Notification
{
    public float posZ;
}
