using System.Collections.Generic;

/// <summary>
/// 常量表 define, 按键名查值
/// </summary>
public class DefineTable
{
    public Dictionary<string, DataDefine> keyToData = new Dictionary<string, DataDefine>();
}
