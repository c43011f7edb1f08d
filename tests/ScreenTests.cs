/*
 * Checks screen navigation by Escape, layout rebuilding and sound events through Play, which runs
 * frames from text commands and records GUI calls and started sounds. Each test builds its own
 * Play, so PlayerPrefs start empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void EscapeGoesBackOneScreenAndQuitsFromTheMenu()
    {
        Play play = new Play();
        play.Tap("Help!");
        play.Tap("Next");
        play.Run("esc");
        Assert.True(play.Shows("To play..."));
        play.Run("esc");
        Assert.True(play.Shows("Start"));
        play.Tap("Start");
        // Escape on the skin screen goes back to the menu, and one more frame is run before the
        // menu's labels are checked.
        play.Run("esc");
        play.Run("wait 0");
        Assert.True(play.Shows("Start"));
        play.Tap("Help!");
        play.Tap("Next");
        play.Tap("OK");
        play.Run("esc");
        Assert.True(play.Shows("Start"));
        play.StartGame();
        play.Run("esc");
        Assert.Contains("Label gsGameOver", play.shown);
        // The second Escape leaves the game-over screen for the menu without quitting. Only the
        // Escape pressed in the menu sets hasQuit.
        play.Run("esc");
        play.Run("wait 0");
        Assert.False(Application.hasQuit);
        play.Run("esc");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void TheLayoutButtonAndANewScreenSizeRebuildTheLayoutAndTheTouchAreas()
    {
        Play play = new Play();
        play.EmptyPit();
        main game = play.game;
        // A green dropped in column 1 and given six seconds to land is the ball the pushes below
        // move.
        game.PutBall(1, game.ZBALL);
        play.Run("wait 6000");
        Assert.Equal(1363, game.touchArea[10].y);
        play.TapOn(GUI.calls.Single(c => c.name == "gsMaximize"));
        // Maximizing moves touch area 10 from y 1363 to 1390, and the playfield then covers the
        // whole 1080 by 1920 screen.
        Assert.Equal(1390, game.touchArea[10].y);
        Assert.Contains("Label gsPlayfield2 0,0,1080,1920", play.shown);
        play.TapLeft(0);
        play.Run("wait 600");
        Assert.Equal(game.ZBALL, play.Ball(2, 0));

        // TapArea scales by Screen.width/1080 and Screen.height/1920, so after the resize its taps
        // still land in the rebuilt areas. This second push from the left moves the green on to
        // column 3.
        play.Run("size 1080 1440");
        play.TapOn(GUI.calls.Single(c => c.name == "gsMinimize"));
        Assert.Equal(28, game.touchArea[10].x);
        Assert.Contains("Label gsPlayfield2 108,0,864,1440", play.shown);
        play.TapLeft(0);
        play.Run("wait 600");
        Assert.Equal(game.ZBALL, play.Ball(3, 0));
    }

    [Fact]
    public void EachEventStartsItsSound()
    {
        Play play = new Play();
        play.Run("wait 100");
        Assert.Equal(new[] { "menu music" }, play.heard);
        play.StartGame();
        // Skip(1) drops the menu music. The next three sounds come from the opening rows landing.
        Assert.Equal(new[] { "clipFiveBalls", "clipFiveBalls", "clipBallKocc" }, play.heard.Skip(1).Take(3));
        play.Run("esc");
        Assert.Equal("clipGameover", play.heard.Last());
    }
}
