/*
 * Starts the lobby, then checks that every exported table file comes back unchanged through
 * DataSource.getJsonFromZipFile. It also checks that the DataCache getters return known rows and
 * give null for unknown ids.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void PackedTablesComeBackThroughTheLoadingIntoTheGetters()
    {
        TestGame.Lobby();

        string[] tables = Directory.GetFiles(Application.streamingAssetsPath + "/../2dfight/ExportData/");
        // There is one vfMap entry per exported file, and an unknown name returns null.
        Assert.Equal(tables.Length, DataSource.vfMap.Count);
        foreach (string table in tables)
        {
            Assert.Equal(File.ReadAllText(table), DataSource.getJsonFromZipFile(Path.GetFileName(table)));
        }
        Assert.Null(DataSource.getJsonFromZipFile("nothing.json"));

        DataFuben stage = DataCache.GetFubenById(10001);
        Assert.Equal(3, DataCache.GetMonsterGroupById(stage.group1).mMonstersList.Count);
        Assert.Equal(20001, DataCache.GetMonsterGroupById(stage.group1).mMonstersList[0].mMonsterId);
        Assert.Equal(1000, DataCache.GetHeroById(10002).hp);
        Assert.Equal(50, DataCache.GetPropsById(10013).price);
        Assert.Null(DataCache.GetFubenById(1));
        Assert.Null(DataCache.GetHeroById(1));
        Assert.Null(DataCache.GetMonsterGroupById(1));
    }
}
