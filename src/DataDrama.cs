/// <summary>
/// 剧情表 drama 的一行; 同一 id 的多行按顺序组成一段剧情
/// </summary>
public class DataDrama
{
    public int id;
    public int role;               // 1 为主角
    public string pic;
    public string content;
}
