/// <summary>
/// 常量表 define 的一行
/// </summary>
public class DataDefine
{
    public string key;
    public int I;
}
