/// <summary>
/// 手机运营商(SDK 查询结果写入 Global.operatorType)
/// </summary>
public enum OperatorType
{
    Default = 0,    // 无卡或未知
    DianXin = 1,    // 电信
    LianTong = 2,   // 联通
}
