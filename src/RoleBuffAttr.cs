/// <summary>
/// buff加成：百分比加成由BuffManager每次重新累加，无敌与无CD由buff开始和结束时设置
/// </summary>
public class RoleBuffAttr
{
    /// <summary>
    /// The owner is not stored, and the constructor does nothing.
    /// </summary>
    public RoleBuffAttr(Role owner)
    {
    }

    /// <summary>
    /// Fractions added on top of the base values in RoleBattleAttr; for example, 0.1 means ten
    /// percent more.
    /// </summary>
    public float HpMaxPer { get; set; }
    public float AttackPer { get; set; }
    public float DefensePer { get; set; }
    public float CritPer { get; set; }
    public float ToughPer { get; set; }

    public bool Wudi { get; set; }
    public bool NoCD { get; set; }

    //只清零百分比加成，无敌和无CD跟随各自buff
    public void Reset()
    {
        HpMaxPer = 0;
        AttackPer = 0;
        DefensePer = 0;
        CritPer = 0;
        ToughPer = 0;
    }
}
