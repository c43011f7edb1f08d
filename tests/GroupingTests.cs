/*
 * Checks how runs of equal balls turn into the next type: three ZBALL make KBALL, four KBALL make
 * SBALL, and so on up to seven FBALL, which explode and clear. Rows, columns and diagonals are
 * checked, as well as the score the changes earn as game time goes on.
 */
using System.Linq;
using Xunit;

public class GroupingTests
{
    /// <summary>
    /// Reads row 10, the top row, in columns 1 to n.
    /// </summary>
    static int[] TopRow(Play play, int n) { return Enumerable.Range(1, n).Select(x => play.Ball(x, 10)).ToArray(); }

    /// <summary>Puts a run of n balls of a type in the top row, one short of it first.</summary>
    static int[] Run(Play play, int type, int n)
    {
        play.game.StartPlay(true);
        play.PutRow(type, 1, n - 1);
        // A run one ball short must stay as it is. For example, two ZBALL stay ZBALL before the
        // third one makes them KBALL.
        Assert.All(TopRow(play, n - 1), t => Assert.Equal(type, t));
        play.game.StartPlay(true);
        play.PutRow(type, 1, n);
        return TopRow(play, n);
    }

    [Fact]
    public void RunsLongEnoughTurnIntoTheNextColourAndSevenBrownsVanish()
    {
        Play play = new Play();
        play.EmptyPit();
        main game = play.game;
        Assert.All(Run(play, game.ZBALL, 3), t => Assert.Equal(game.KBALL, t));
        Assert.All(Run(play, game.KBALL, 4), t => Assert.Equal(game.SBALL, t));
        Assert.All(Run(play, game.SBALL, 5), t => Assert.Equal(game.PBALL, t));
        Assert.All(Run(play, game.PBALL, 6), t => Assert.Equal(game.FBALL, t));
        Assert.All(Run(play, game.FBALL, 7), t => Assert.Equal(game.EXPLODE, t));
        // The EXPLODE cells are empty one second later.
        play.Run("wait 1000");
        Assert.All(TopRow(play, 7), t => Assert.Equal(game.NOTHING, t));
    }

    [Fact]
    public void ColumnsAndDiagonalsGroupToo()
    {
        Play play = new Play();
        play.EmptyPit();
        main game = play.game;
        int z = game.ZBALL, k = game.KBALL, s = game.SBALL;
        // A diagonal of greens from the floor up to the right, and a column of greens.
        int[][] layers = { new[] { z, s, s, z }, new[] { 0, z, s, z }, new[] { 0, 0, z, z } };
        foreach (int[] layer in layers)
        {
            for (int x = 0; x < layer.Length; x++)
                if (layer[x] != 0)
                    game.PutBall(x + 1, layer[x]);
            // Each layer lands before the next is dropped, so it stacks on the one below.
            play.Run("wait 6000");
        }
        Assert.Equal(new[] { k, k, k }, new[] { play.Ball(1, 0), play.Ball(2, 1), play.Ball(3, 2) });
        Assert.Equal(new[] { k, k, k }, new[] { play.Ball(4, 0), play.Ball(4, 1), play.Ball(4, 2) });
    }

    [Fact]
    public void AChangedRunCanCompleteAnotherAndEachScoresByGameTime()
    {
        Play play = new Play();
        play.EmptyPit();
        main game = play.game;
        // Game time runs first, so each change scores more than 1.
        play.Run("wait 25000");
        game.PutBall(4, game.KBALL);
        // Three ZBALL become KBALL, and with the KBALL laid first in column 4 they make a run of
        // four, which becomes SBALL.
        play.PutRow(game.ZBALL, 1, 3);
        Assert.All(TopRow(play, 4), t => Assert.Equal(game.SBALL, t));
        float each = 1 + game.gGameTime / 10000;
        // Two changes each score each = 1 + gGameTime / 10000. The expected total adds one
        // truncated to a whole number and one not, then truncates: with each at 3.5 it is (int)(3
        // + 3.5) = 6.
        Assert.Equal((int)((int)each + each), game.gScore);
    }
}
