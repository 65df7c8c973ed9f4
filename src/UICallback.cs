/// <summary>
/// UIManager 界面回调
/// </summary>
public delegate void UICallback(UICallbackData data);
