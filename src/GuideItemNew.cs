/// <summary>
/// 引导链中的一步，由引导表的一行生成
/// </summary>
public class GuideItemNew
{
    public int m_Gid;
    public int m_ChainId;
    /// <summary>
    /// GuideChainNew.Reset sets this back to Waiting.
    /// </summary>
    public GuideItemState m_State;
    public GuideTrigger m_StartTrigger;
    /// <summary>
    /// The data is kept as a string whatever the trigger kind; m_TriggerData2 goes with
    /// m_EndTrigger.
    /// </summary>
    public string m_TriggerData1;
    public GuideTrigger m_EndTrigger;
    public string m_TriggerData2;
    public int m_ActionType;
    public string m_ActionData;
    public string m_Des;
    public bool m_MainStep;
    public int m_DesDir;
}
