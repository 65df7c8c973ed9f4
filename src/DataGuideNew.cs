/// <summary>
/// 新手引导表 guideNew 的一行(一步)
/// </summary>
public class DataGuideNew
{
    public int id;
    public int uid;                // 引导链id
    public int guideType;          // 1 主线 2 单个 3 其他
    public bool mainStep;
    public int trigger;
    public string triggerData;
    public int endTrigger;
    public string endTriggerData;
    public int actionType;
    public string actionData;
    public string des;
    public int direction;
    public bool abandoned;
}
