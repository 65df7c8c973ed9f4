using UnityEngine;

/// <summary>
/// 大厅模式（id -1）：加载大厅场景，大厅的界面由场景中的 UILobby 负责
/// </summary>
public class LobbyMode : GameMode
{
    public LobbyMode(int sceneId) : base(sceneId)
    {
    }

    public override void Init()
    {
        base.Init();
        Application.LoadLevel(Global.LobbyScene);
    }
}
