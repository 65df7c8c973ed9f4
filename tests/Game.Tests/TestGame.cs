using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Boots the game once through the host's own boot (its scene table included) into the lobby, with
/// the archive in a folder of this test run; boots again when a test has left the lobby or reset
/// the frame clock.
/// </summary>
public static class TestGame
{
    static TestGame()
    {
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.GetFullPath(Path.Combine(SourceDir(), "../../Assets")));
        string persistent = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        if (Directory.Exists(persistent))
        {
            Directory.Delete(persistent, true);
        }
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_PATH", persistent);
    }

    static string SourceDir([CallerFilePath] string file = null)
    {
        return Path.GetDirectoryName(file);
    }

    public static Client Client
    {
        get { return GameSystem.Instance.mClient; }
    }

    public static void Lobby()
    {
        if (GameHost.InLobby())
        {
            return;
        }
        if (GameSystem.Instance != null)
        {
            if (Client != null)
            {
                // A test that failed inside a battle leaves it running: release it as leaving would.
                Client.GameModeChange(null);
            }
            FrameClock.Quit();
        }
        GameHost.Boot();
        Assert.True(GameHost.RunUntil(GameHost.InLobby, 30 * 120));
    }

    public static void Click(GameObject go)
    {
        ExecuteEvents.Execute(go, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
    }

    public static void Click(Component c)
    {
        Click(c.gameObject);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            FrameClock.Step(GameHost.FrameTime);
        }
    }
}
