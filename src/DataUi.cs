/// <summary>
/// 界面表 ui 的一行, id 即 WindowID
/// </summary>
public class DataUi
{
    public int id;
    public string prefab;
    public int type;               // WindowType
    public string startAni;
    public string endAni;
}
