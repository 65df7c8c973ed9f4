/// <summary>
/// 霸屏技能触摸: 世界坐标与是否按下
/// </summary>
public class BaPingTouchData : Notification
{
    public float posZ;
    public float posY;
    public bool isDown;
}
