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
        while (Highlighted() == null)
            play.Run("wait 500");
        Assert.True(play.Shows(play.game.gtext[1]));
        Assert.Equal(play.game.ZBALL, play.Ball(6, 1));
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
