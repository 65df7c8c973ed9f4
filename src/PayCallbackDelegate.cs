/// <summary>
/// 支付结果回调
/// </summary>
public delegate void PayCallbackDelegate(PayCode payCode, bool isSuccess);
