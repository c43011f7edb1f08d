/*
 * Checks the first main menu and Quit against a world-score server that accepts the connection but
 * never answers, so "Loading..." stays shown.
 */
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheGameStartsOnTheMainMenuAndQuitEndsIt()
    {
        TcpListener silent = new TcpListener(IPAddress.Loopback, 0);   // takes the world-score fetch and never answers it
        silent.Start();
        Play play = new Play(scoreServer: "http://localhost:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/");
        foreach (string text in new[] { "Start", "Help!", "Quit", "Local Heroes", "World Champions", "Loading..." })
            Assert.True(play.Shows(text), text);
        // Three seconds of frames start the menu music and draw the flake texture while the fetch
        // is still unanswered.
        play.Run("wait 3000");
        Assert.Contains("menu music", play.heard);
        Assert.Contains("Texture flake", play.shown);
        play.Tap("Quit");
        Assert.True(Application.hasQuit);
        silent.Stop();
    }
}
