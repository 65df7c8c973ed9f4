/*
 * Runs the lobby as a game mode. Init loads the lobby scene, and the mode passes scene completion
 * and scene exit on to the scene's UILobby instance.
 */
using UnityEngine;

/// <summary>
/// 大厅模式（id -1）：加载大厅场景，大厅的界面由场景中的 UILobby 负责；
/// 大厅没有 GameScene，场景加载完成时由 Client 直接通知本模式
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

    public override void OnSceneComplete()
    {
        UILobby.Instance.OnSceneComplete();
    }

    //离开大厅
    public override void Release()
    {
        base.Release();
        if (UILobby.Instance != null)
        {
            UILobby.Instance.OnSceneExit();
        }
    }
}
