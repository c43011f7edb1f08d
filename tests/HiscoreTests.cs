/*
 * Plays a game to its end with a score and checks the high-score flow: the entry screen, the name
 * field, the local list kept in the PlayerPrefs file, the world list from the server, and a score
 * too low for either list.
 */
using System.IO;
using Xunit;

public class HiscoreTests
{
    [Fact]
    public void AScoreEnteredUnderANameShowsInBothListsAndStaysAfterARestart()
    {
        string prefs = Path.GetTempFileName();
        // The list starts with three filled rows. The fourth is empty, with score 0, so any score
        // above 0 enters it.
        File.WriteAllLines(prefs, new[] { "HiscoreName0\tBea", "HiscoreScore0\t10", "HiscoreName1\tCy", "HiscoreScore1\t5", "HiscoreName2\tDi", "HiscoreScore2\t3" });
        Play play = new Play(prefs);
        play.ScoreAndEnd();
        int score = play.game.gScore;
        // A score between 5 and 3 must go in at third place and push Di down to fourth.
        Assert.True(score > 3 && score < 5, "score " + score);
        Assert.Contains("Label gsGameOver", play.shown);
        play.Run("click 540 1200");
        Assert.Contains("clipNewhiscore", play.heard);
        Assert.Contains("TextField gsEditHiscore", play.shown);
        Assert.True(play.Shows("your name"));
        play.Run("type Ann");
        play.Tap("OK");
        // Ann must show twice, once in the local list and once in the world list.
        play.Until(() => play.Count("Ann") == 2);
        Assert.Equal(new[] { "Bea", "Cy", "Ann", "Di" }, hiscore_manager.resultNames);
        Assert.Equal(new[] { 10, 5, score, 3 }, hiscore_manager.resultScores);
        Assert.Equal(score, hiscore_manager.wwwResultScoresA[System.Array.IndexOf(hiscore_manager.wwwResultNamesA, "Ann")]);

        // A new game reads the same prefs file, so the entry survives the restart.
        play = new Play(prefs);
        play.Until(() => play.Count("Ann") == 2);
    }

    [Fact]
    public void TheNamePlaceholderIsSavedAsAnEmptyName()
    {
        Play play = new Play();
        play.ScoreAndEnd();
        play.Run("click 540 1200");
        // OK is tapped without typing anything, so the placeholder text is not kept as the name.
        play.Tap("OK");
        Assert.Equal("", hiscore_manager.resultNames[0]);
        Assert.Equal(play.game.gScore, hiscore_manager.resultScores[0]);
    }

    [Fact]
    public void AScoreThatEntersNeitherListGoesStraightBackToTheMenu()
    {
        Play play = new Play();
        play.StartGame();
        // Escape ends the game at 0. CheckLocalHiscore compares strictly, so 0 cannot beat an
        // empty row, whose score is 0.
        play.Run("esc");
        Assert.Equal(0, play.game.gScore);
        play.Run("click 540 1200");
        play.Run("wait 0");
        Assert.True(play.Shows("Start"));
        Assert.DoesNotContain("TextField", play.shown);
    }
}
