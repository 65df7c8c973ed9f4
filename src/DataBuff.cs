/// <summary>
/// buff表 buff 的一行
/// </summary>
public class DataBuff
{
    public int id;
    /// <summary>
    /// A plain int, as the buff table stores it; the BuffType enum is the typed form of this
    /// column.
    /// </summary>
    public int buffType;
    public float cd;               // 持续时间
    public string icon;
    public string tipIcon;
    public string effect;
    public bool wudi;
    public bool noCd;
    public float addAttr;
    public float addAttack;
    public float addDefense;
}
