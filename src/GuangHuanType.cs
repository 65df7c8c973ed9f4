/// <summary>
/// 角色脚下光环的种类
/// </summary>
public enum GuangHuanType
{
    Partner,
    NormalEnemy,
    Boss,
}
