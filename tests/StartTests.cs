using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheGameStartsOnTheMainMenuAndQuitEndsIt()
    {
        Play play = new Play();
        foreach (string text in new[] { "Start", "Help!", "Quit", "Local Heroes", "World Champions", "Loading..." })
            Assert.True(play.Shows(text), text);
        play.Run("wait 3000");
        Assert.Contains("menu music", play.heard);
        Assert.Contains("Texture flake", play.shown);
        play.Tap("Quit");
        Assert.True(Application.hasQuit);
    }
}
