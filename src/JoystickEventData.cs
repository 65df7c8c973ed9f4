/// <summary>
/// 摇杆: z 轴方向的输入, 正为右, 负为左, 0 为停止
/// </summary>
public class JoystickEventData : Notification
{
    public float axisZ;
}
