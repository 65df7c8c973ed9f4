/// <summary>
/// 双击冲刺: 冲刺方向(沿 z 轴)
/// </summary>
public class DoubleClickData : Notification
{
    public float axisZ;
}
