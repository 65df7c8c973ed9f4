/// <summary>
/// Holds two untyped values passed together to a UI callback.
/// </summary>
public class UICallbackData
{
    public object mData;
    public object mUiData;
}
