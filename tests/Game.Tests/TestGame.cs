using System;
using System.IO;
using UnityEngine;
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
        string root = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(root, "Assets", "2dfight")))
        {
            root = Path.GetDirectoryName(root.TrimEnd('/'));
        }
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(root, "Assets"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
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
            FrameClock.Quit();
        }
        GameHost.Boot();
        Assert.True(GameHost.RunUntil(GameHost.InLobby, 30 * 120));
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            FrameClock.Step(GameHost.FrameTime);
        }
    }
}
