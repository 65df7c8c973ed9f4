using UnityEngine;

public class Tools
{
    /// <summary>
    /// persistentDataPath 下的文件路径; forFileStream 为 false 时给 WWW 用的 file:// 地址
    /// </summary>
    public static string getPersistentFilePath(string fileName, bool forFileStream)
    {
        string path = Application.persistentDataPath + "/" + fileName;
        return forFileStream ? path : "file://" + path;
    }
}
