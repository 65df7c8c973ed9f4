/// <summary>
/// 资源路径(Resources 下)
/// </summary>
public class AssetUtility
{
    public static string GetMapModelPath(string model)
    {
        return "Perfabs/Maps/" + model;
    }
}
