using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as the example runs it, with fresh PlayerPrefs and a world-score server of the tests'
/// own. Random is seeded when a game starts, so each board is the same on every run.
/// </summary>
public class Play
{
    static readonly string server = StartServer();
    public readonly string prefs;
    public readonly Host host;
    public main game { get { return host.game; } }
    public string shown = "";
    public readonly List<string> heard = new List<string>();   // every sound started

    public Play(string prefsFile = null, int width = 1080, int height = 1920, string scoreServer = null)
    {
        prefs = prefsFile ?? Path.GetTempFileName();
        PlayerPrefs.path = prefs;
        hiscore_manager.url = scoreServer ?? server;
        host = new Host(width, height);
        Run("wait 0");
    }

    static string StartServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string address = "http://localhost:" + port + "/";
        HiscoreServer.Start(address);
        return address;
    }

    public string Run(string command)
    {
        shown = host.Run(command);
        heard.AddRange(AudioSource.started);
        return shown;
    }

    /// <summary>Taps the point where a label with this text is drawn: it lies on its button.</summary>
    public void Tap(string text)
    {
        GUI.Call label = GUI.calls.Last(c => c.kind == "Label" && c.text == text);
        Run("click " + (int)label.rect.x + " " + (int)(label.rect.y + 5));
    }

    /// <summary>Taps the middle of a recorded GUI item.</summary>
    public void TapOn(GUI.Call item)
    {
        Run("click " + (int)(item.rect.x + item.rect.width / 2) + " " + (int)(item.rect.y + item.rect.height / 2));
    }

    /// <summary>Taps the middle of touch area i as BuildTouchAreas laid it out.</summary>
    public void TapArea(int i)
    {
        Rect r = game.touchArea[i];
        Run("click " + (int)((r.x + r.width / 2) * Screen.width / 1080) + " " + (int)((r.y + r.height / 2) * Screen.height / 1920));
    }

    public void TapLeft(int row) { TapArea(game.numRows - 1 - row); }
    public void TapRight(int row) { TapArea(2 * game.numRows - 1 - row); }
    public void TapBottom(int column) { TapArea(2 * game.numRows + column - 1); }

    /// <summary>Runs frames until the condition holds, for what waits on the world-score server.</summary>
    public void Until(Func<bool> condition) { Poll(condition, () => Run("wait 0")); }

    /// <summary>Lets real time pass, with no frame run, until the world scores have been fetched.</summary>
    public void WaitForScores() { Poll(() => hiscore_manager.wwwGetScoreComplete, game.RunCoroutines); }

    static void Poll(Func<bool> condition, Action step)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(clock.ElapsedMilliseconds < 10000, "timed out");
            Thread.Sleep(5);
            step();
        }
    }

    /// <summary>Puts balls of a type into the top cells of columns from..to, then runs a frame.</summary>
    public void PutRow(int type, int from, int to)
    {
        for (int x = from; x <= to; x++)
            game.PutBall(x, type);
        Run("wait 0");
    }

    /// <summary>The type of the ball in 1-based column x, row y from the floor; NOTHING in an empty cell.</summary>
    public int Ball(int x, int y)
    {
        TABLEFIELD cell = game.table[x - 1 + game.numCols * y];
        return cell.fieldstate == game.NOOBJECT ? game.NOTHING : cell.@object.objtype;
    }

    /// <summary>From the main menu into a game whose opening rows have landed.</summary>
    public void StartGame()
    {
        WaitForScores();
        UnityEngine.Random.InitState(7);
        Tap("Start");
        Tap("OK");
        Run("wait 8000");
    }

    /// <summary>
    /// A running game whose pit has been emptied, keeping the score, with its game time at 0 and no
    /// random drops: a test lays its board with PutBall and frames.
    /// </summary>
    public void EmptyPit()
    {
        StartGame();
        game.StartPlay(true);
        game.gPutPossible = false;
    }

    /// <summary>A game ended by Escape with the score that two greens dropped on the opening rows give.</summary>
    public void ScoreAndEnd()
    {
        StartGame();
        game.PutBall(2, game.ZBALL);
        Run("wait 6000");
        game.PutBall(2, game.ZBALL);
        Run("wait 6000");
        Run("esc");
    }

    public bool Shows(string text) { return Count(text) > 0; }

    /// <summary>How often the text is drawn, its shadow left out.</summary>
    public int Count(string text) { return GUI.calls.Count(c => c.text == text && !c.name.EndsWith("Shadow")); }
}
