/*
 * Checks booting. A normal boot copies res.db into the persistent path, loads tables and the
 * player, saves PlayerSelf.json and reaches the lobby. A data folder lacking res1.db must stop the
 * tables loading and leave the persistent copy of res1.db unchanged.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootLoadsTablesAndPlayerThenEntersTheLobby()
    {
        TestGame.Lobby();

        Assert.IsType<LobbyMode>(TestGame.Client.mCurrentGameMode);
        Assert.NotNull(UILobby.Instance);
        Assert.True(File.Exists(Application.persistentDataPath + "/res.db"));
        Assert.NotNull(DataCache.GetFubenById(10001));
        Assert.True(PlayerSelf.Instance.GetPartnersCount() > 0);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "PlayerSelf.json")));
    }

    [Fact]
    public void AMissingDataFileIsNeitherCopiedNorCountedSoTheTablesDoNotLoad()
    {
        TestGame.Lobby();
        string copy = Application.persistentDataPath + "/res1.db";
        // The persistent res1.db already exists from the earlier boot; its bytes are kept for the
        // final comparison.
        byte[] earlier = File.ReadAllBytes(copy);
        string assets = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
        string data = Path.Combine(Path.GetTempPath(), "game-tests-data-" + Environment.ProcessId);
        Directory.CreateDirectory(data + "/StreamingAssets");
        // The temporary data folder, unique to this process, gets only res.db in its
        // StreamingAssets folder, so res1.db is missing.
        File.Copy(Application.streamingAssetsPath + "/res.db", data + "/StreamingAssets/res.db", true);
        FrameClock.Quit();
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", data);
        try
        {
            GameHost.Boot();
            // The lobby must never be reached within 30 * 60 frames, and the existing persistent
            // res1.db must stay byte for byte the same.
            Assert.False(GameHost.RunUntil(GameHost.InLobby, 30 * 60));
            Assert.Equal(earlier, File.ReadAllBytes(copy));
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", assets);
            Directory.Delete(data, true);
            // Restores the data path, deletes the temporary folder and reboots normally, so later
            // tests start from a working lobby.
            TestGame.Restart();
        }
    }
}
