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
}
