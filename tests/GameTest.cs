using System;
using System.IO;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using UnityStub;
using Xunit;

/// <summary>
/// Starts the game as the example does, on its own data folder, and waits for the menu.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected static readonly GameServer Server = new GameServer();
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "spinner-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest() => Restart();

    /// <summary>Starts the game again from the Title on the same saved data.</summary>
    protected void Restart()
    {
        Scenes.Start(DataPath, Server);
        Player.Wait(3);
    }

    public virtual void Dispose()
    {
        var errors = Engine.Errors.ToList();
        Server.Up = true;
        Engine.Reset(DataPath);
        Directory.Delete(DataPath, true);
        Assert.Empty(errors);
    }

    protected static Main Main => Main.Instance;
    protected static GamePlay Play => GamePlay.Instance;
    protected static GamePlayManager Manager => GamePlay.Instance.gamePlayManager;
    protected static LocalDataManager Local => LocalDataManager.Instance;
    protected static GameTimelineManager.GamePlayState State => GameTimelineManager.Instance.rxPropertyGamePlayState.Value;

    protected static void Click(string target, string arg = null) => Assert.Equal("ok", Player.Click(target, arg));

    protected static void WaitUntil(Func<bool> done, float seconds = 30)
    {
        for (float t = 0; !done(); t += Player.Frame)
        {
            Assert.True(t < seconds, "timed out");
            Engine.Step(Player.Frame);
        }
    }

    /// <summary>Presses start and waits until the first line is down and the player can aim.</summary>
    protected static void StartRound()
    {
        Click("Button_Start_Online.Click_Button");
        WaitUntil(() => State == GameTimelineManager.GamePlayState.ReadyShoot);
    }

    /// <summary>Drags so the shot goes along dir from the balls, and waits until the turn is over.</summary>
    protected static void Shoot(Vector2 dir)
    {
        Assert.Equal("ok", Player.Drag(0, 0, -dir.x, -dir.y));
        WaitUntil(() => State == GameTimelineManager.GamePlayState.ReadyShoot || Main.result_Panel.gameObject.activeSelf, 60);
    }
}
