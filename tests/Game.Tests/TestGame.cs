using System;
using System.IO;
using System.Linq;
using System.Reflection;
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

    /// <summary>
    /// The lobby with nothing shown over it: what pops up at the lobby's start (the welcome tip,
    /// the notice, the guide question, answered no, the sign-in, VIP ...) or a test left open is
    /// closed, one window after another.
    /// </summary>
    public static void Lobby()
    {
        if (!GameHost.InLobby())
        {
            Restart(false);
        }
        UIWindowManager wm = UIWindowManager.Instance;
        for (int i = 0; i < 20; i++)
        {
            Frames(2);
            WindowID shown = ((WindowID[])Enum.GetValues(typeof(WindowID))).FirstOrDefault(wm.CheckUIIsOpen);
            if (shown == WindowID.WindowID_GuideSwitch)
            {
                Click(((UIGuideSwitch)wm.GetUIWindow(shown)).mNoBtn);
            }
            else if (wm.CheckUIIsOpen(shown))
            {
                wm.HideUIWindow(shown);
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// A new user's start: the archive is gone before the game starts again.
    /// </summary>
    public static void NewPlayer()
    {
        Restart(true);
    }

    /// <summary>
    /// Quits (the archive is saved) and starts again as a new process would, into the lobby, with
    /// nothing closed: the player is read back from the archive, or is new when newPlayer deletes it.
    /// </summary>
    public static void Restart(bool newPlayer = false)
    {
        if (GameSystem.Instance != null)
        {
            if (Client != null)
            {
                // A test that failed inside a battle leaves it running: release it as leaving would.
                Client.GameModeChange(null);
            }
            FrameClock.Quit();
        }
        if (newPlayer)
        {
            File.Delete(Path.Combine(Application.persistentDataPath, "PlayerSelf.json"));
        }
        foreach (Type t in new[] { typeof(PlayerSelf), typeof(LocalData), typeof(LobbyDelayHandle) })
        {
            t.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        typeof(NewActivityAbout).GetField("sSpecialGiftShown", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        GameHost.Boot();
        Assert.True(GameHost.RunUntil(GameHost.InLobby, 30 * 120));
    }

    /// <summary>
    /// Leaves a battle for the lobby as the game's own exits do.
    /// </summary>
    public static void Leave()
    {
        Client.EnterGameScene(-1);
        Assert.True(GameHost.RunUntil(GameHost.InLobby, 60));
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

    /// <summary>
    /// Runs what a player does, with no exception logged meanwhile.
    /// </summary>
    public static void NoExceptionLogged(System.Action play)
    {
        System.IO.TextWriter stderr = System.Console.Error;
        System.IO.StringWriter errors = new System.IO.StringWriter();
        System.Console.SetError(errors);
        try
        {
            play();
        }
        finally
        {
            System.Console.SetError(stderr);
        }
        Assert.DoesNotContain("Exception:", errors.ToString());
    }
}
