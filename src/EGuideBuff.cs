/// <summary>
/// 引导中加的buff; each value is a buff id.
/// </summary>
public enum EGuideBuff
{
    FullHp = 1006,
}
