/*
 * Tests the tutorial that the second help page's OK starts, and the two help pages themselves.
 * StartTutorial walks Help, Next and OK and checks the tutorial state. Highlighted finds the
 * circle drawn around the arrow the tutorial wants tapped, or null when none is drawn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    static Play StartTutorial()
    {
        Play play = new Play();
        play.Tap("Help!");
        play.Tap("Next");
        play.Tap("OK");
        Assert.Equal(play.game.GS_RUN_TUTORIAL, play.game.gGameState);
        return play;
    }

    static GUI.Call Highlighted() { return GUI.calls.FirstOrDefault(c => c.name == "gsSelectCircle"); }

    [Fact]
    public void HelpStartsTheTutorialWhereOnlyTheHighlightedArrowWorksAndEscapeLeavesIt()
    {
        Play play = StartTutorial();
        Assert.True(play.Shows(play.game.gtext[0]));
        // The circle appears only after the first text, so frames run in 500 ms steps until it is
        // drawn.
        while (Highlighted() == null)
            play.Run("wait 500");
        Assert.True(play.Shows(play.game.gtext[1]));
        Assert.Equal(play.game.ZBALL, play.Ball(6, 1));
        // Neither the left arrow of row 1 nor the bottom arrow of column 6 is the highlighted one,
        // so the green stays in column 6. Only the right arrow then moves it to column 5.
        play.TapLeft(1);
        play.TapBottom(6);
        play.Run("wait 1000");
        Assert.Equal(play.game.ZBALL, play.Ball(6, 1));
        play.TapRight(1);
        play.Run("wait 1000");
        Assert.Equal(play.game.ZBALL, play.Ball(5, 1));
        play.Run("esc");
        Assert.True(play.Shows("Start"));
    }

    [Fact]
    public void TheTutorialPlayedThroughEndsOnOkInTheMenu()
    {
        Play play = StartTutorial();
        // At most 300 one-second steps are run until text 21 is reached. The highlighted arrow is
        // tapped only while no cell is in the MOVEOUT state, so a tap never lands mid-move.
        for (int i = 0; i < 300 && play.game.tTextNum != 21; i++)
        {
            play.Run("wait 1000");
            if (Highlighted() != null && play.game.table.All(f => f.fieldstate != play.game.MOVEOUT))
                play.TapOn(Highlighted());
        }
        Assert.True(play.Shows(play.game.gtext[21]));
        play.TapOn(GUI.calls.Single(c => c.name == "gsOKButton"));
        play.Run("wait 0");
        Assert.True(play.Shows("Start"));
    }
}

public class HelpTests
{
    [Fact]
    public void HelpShowsTwoAnimatedPagesWithBackNextAndOk()
    {
        Play play = new Play();
        play.Tap("Help!");
        Assert.True(play.Shows("To play..."));
        // The first help page draws one texture and after three seconds another, with the ball
        // sound.
        Assert.Contains("Texture zold_le_k", play.shown);
        play.Run("wait 3000");
        Assert.Contains("Texture kek_le_k", play.shown);
        Assert.Contains("clipBallKocc", play.heard);
        play.Tap("Next");
        Assert.True(play.Shows("Be careful with elf balls!"));
        // After four seconds the second page shows the diagonal-mode text and starts its clip.
        play.Run("wait 4000");
        Assert.True(play.Shows("DIAGONAL MODE"));
        Assert.Contains("clipDiagonalMode", play.heard);
        play.Tap("Back");
        Assert.True(play.Shows("To play..."));
        play.Tap("Back");
        play.Run("wait 0");
        Assert.True(play.Shows("Start"));
    }
}
