using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 存档: PlayerSelf as JSON (its own attributes decide the keys) in Application.persistentDataPath.
/// Made on first use, which loads the archive into PlayerSelf.Instance, or, with no archive, creates
/// a new player and saves it.
/// </summary>
public class LocalData
{
    private const string ArchiveName = "PlayerSelf.json";

    private static LocalData instance;

    public static LocalData getInstance()
    {
        if (instance == null)
        {
            instance = new LocalData();
            instance.loadArchive();
        }
        return instance;
    }

    private string ArchivePath
    {
        get { return Path.Combine(Application.persistentDataPath, ArchiveName); }
    }

    private void loadArchive()
    {
        if (File.Exists(ArchivePath))
        {
            // Fields the archive lacks keep PlayerSelf's initializers.
            JsonConvert.PopulateObject(File.ReadAllText(ArchivePath), PlayerSelf.Instance);
            Debug.Log("读取存档 " + ArchivePath);
        }
        else
        {
            PlayerSelf.Instance.CreateData();
            Debug.Log("新建角色");
            saveArchive();
        }
    }

    public void saveArchive()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(ArchivePath, JsonConvert.SerializeObject(PlayerSelf.Instance, Formatting.Indented));
    }
}
