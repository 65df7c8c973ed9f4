/// <summary>
/// 引导步骤的触发方式，值与引导表的 trigger / endTrigger 列对应
/// </summary>
public enum GuideTrigger
{
    UIActive = 1,       //窗口显示，数据为窗口名
    PartnerLoaded = 2,  //英雄载入，数据为英雄id
    AutoByLast = 3,     //上一步结束后自动开始
}
