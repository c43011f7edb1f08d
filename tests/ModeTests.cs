/*
 * Checks the special modes set off by runs of FBALL and PUNISHBALL: the bonus window and its
 * countdown, diagonal mode, drops into every free top cell, slip mode, and the five-ball reward.
 * It lays rows and diagonals with PutRow and the Stairs helper, and reads the mode flags, the
 * score and what was shown and heard.
 */
using System.Linq;
using Xunit;

public class ModeTests
{
    /// <summary>
    /// Lays rows from..to of a diagonal of n balls of a type from the floor up to the right, on
    /// columns of blue and yellow rows, one row a drop.
    /// </summary>
    static void Stairs(Play play, int n, int type, int from, int to)
    {
        // For n = 3, row 0 puts the type in column 1 and KBALL in columns 2 and 3. Row 1 puts the
        // type in column 2 and SBALL in column 3. Row 2 puts the type in column 3. That makes a
        // diagonal at (1,0), (2,1) and (3,2), with 6 balls in all.
        for (int row = from; row <= to; row++)
        {
            for (int x = row + 1; x <= n; x++)
                play.game.PutBall(x, x - 1 == row ? type : row % 2 == 0 ? play.game.KBALL : play.game.SBALL);
            play.Run("wait 6000");
        }
    }

    /// <summary>
    /// Counts every cell that holds a ball of any kind.
    /// </summary>
    static int Balls(Play play) { return play.game.table.Count(f => f.fieldstate != play.game.NOOBJECT); }

    [Fact]
    public void SevenBrownsOpenABonusWindowWhereEachFurtherSevenScoresMore()
    {
        Play play = new Play();
        play.EmptyPit();
        main game = play.game;
        play.PutRow(game.FBALL, 1, 7);
        Assert.Equal(1, game.gBonusMode);
        Assert.True(play.Shows("Time left:"));
        Assert.Contains("clipBonusReached", play.heard);
        // Each further seven FBALL in the window scores more than the last: first 1000, then 4000.
        // The range allows a little on top for the ordinary change score.
        foreach (int bonus in new[] { 1000, 4000 })
        {
            int before = game.gScore;
            play.Run("wait 1000");
            play.PutRow(game.FBALL, 1, 7);
            Assert.InRange(game.gScore - before, bonus, bonus + 3);
        }
        Assert.Contains("clipBonusStarts", play.heard);
        play.heard.Clear();
        // Runs past the end of the window. The last part of the countdown beeps five times, and
        // then bonus mode is off.
        play.Run("wait 15100");
        Assert.Equal(5, play.heard.Count(s => s == "clipBeep"));
        Assert.Equal(0, game.gBonusMode);
        Assert.False(play.Shows("Time left:"));
    }

    [Fact]
    public void ThreeElfBallsGiveDiagonalModeWhereOnlyDiagonalsCountUntilSevenBrownsVanish()
    {
        Play play = new Play();
        play.EmptyPit();
        main game = play.game;
        play.PutRow(game.PUNISHBALL, 1, 3);
        Assert.True(game.gDiagonalMode);
        Assert.Contains("clipDiagonalMode", play.heard);
        play.Run("wait 1000");
        Assert.True(play.Shows("DIAGONAL MODE"));
        Stairs(play, 7, game.FBALL, 0, 5);
        // In diagonal mode the six KBALL in row 0 stay as they are, although a run of four would
        // change them outside this mode.
        Assert.All(Enumerable.Range(2, 6), x => Assert.Equal(game.KBALL, play.Ball(x, 0)));
        // Row 6 completes a diagonal of seven FBALL. That ends diagonal mode and opens the bonus
        // window.
        Stairs(play, 7, game.FBALL, 6, 6);
        Assert.False(game.gDiagonalMode);
        Assert.Contains("clipEndDiagonal", play.heard);
        Assert.Equal(1, game.gBonusMode);
    }

    [Fact]
    public void ThreeMoreElfBallsInDiagonalModeDropABallIntoEveryFreeTopCell()
    {
        Play play = new Play();
        play.EmptyPit();
        main game = play.game;
        play.PutRow(game.PUNISHBALL, 1, 3);
        play.Run("wait 1000");
        play.heard.Clear();
        Stairs(play, 3, game.PUNISHBALL, 0, 2);
        Assert.Contains("clipFiveBalls", play.heard);
        // Six balls are laid, and the three PUNISHBALL on the diagonal go, leaving three. Seven
        // more arrive, one in the top cell of each column.
        Assert.Equal(3 + 7, Balls(play));
    }

    [Fact]
    public void FourElfBallsGiveThirtySecondsOfSlipModeAndFourMoreInItDropBalls()
    {
        Play play = new Play();
        play.EmptyPit();
        main game = play.game;
        play.PutRow(game.PUNISHBALL, 1, 4);
        Assert.True(game.gSlipMode);
        Assert.Contains("clipSlipMode", play.heard);
        Assert.True(play.Shows("Slip time:"));
        Assert.True(play.Shows("30"));
        play.Run("wait 1000");
        game.PutBall(1, game.ZBALL);
        play.Run("wait 6000");
        game.PutBall(1, game.KBALL);
        play.Run("wait 6000");
        // In slip mode the KBALL dropped onto column 1 ends in column 2, row 0, beside the ZBALL
        // instead of on top of it.
        Assert.Equal(new[] { game.ZBALL, game.KBALL }, new[] { play.Ball(1, 0), play.Ball(2, 0) });
        play.PutRow(game.PUNISHBALL, 4, 7);
        Assert.True(game.gDropAllMode);
        Assert.Contains("clipFiveBalls", play.heard);
        Assert.Equal(2 + 4 + 3, Balls(play));
        // Adds up to about 30 seconds since slip mode began, counting the waits before, so the
        // mode has run out.
        play.Run("wait 17000");
        Assert.False(game.gSlipMode);
        Assert.Contains("clipEndSlip", play.heard);
        Assert.False(play.Shows("Slip time:"));
    }

    [Fact]
    public void FiveElfBallsScoreTenThousandAndSlowTheDrop()
    {
        Play play = new Play();
        play.EmptyPit();
        main game = play.game;
        // A minute of play raises gGameTime, which shortens the drop interval.
        play.Run("wait 61000");
        play.PutRow(game.PUNISHBALL, 1, 5);
        Assert.InRange(game.gScore, 10000, 10010);
        // Five PUNISHBALL give 10000 points and set gGameTime back below 2000, which lengthens the
        // drop interval again.
        Assert.True(game.gGameTime < 2000);
        Assert.Contains("clipFiveBricks", play.heard);
        Assert.False(game.gDiagonalMode || game.gSlipMode);
    }
}
