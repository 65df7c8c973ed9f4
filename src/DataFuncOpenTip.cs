/// <summary>
/// 功能开启提示表 funcOpenTip 的一行
/// </summary>
public class DataFuncOpenTip
{
    public int id;
    public string des;
}
