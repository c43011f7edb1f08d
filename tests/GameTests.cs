/*
 * Drives a whole game through the Play helper and checks it from the outside: which ball type sits
 * in each cell (columns 1 to 7, row 0 at the floor, row 10 at the top), the drop counter, the game
 * state, and what was drawn and heard. Waits of whole seconds let balls land and timers run
 * between steps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void AGameOpensWithTwoRowsThenDropsBallsUntilTheTopRowIsFull()
    {
        Play play = new Play();
        play.StartGame();
        main game = play.game;
        // Starting a game is expected to sound clipFiveBalls exactly twice, and to lay the two
        // opening rows checked below.
        Assert.Equal(2, play.heard.Count(s => s == "clipFiveBalls"));
        int z = game.ZBALL, k = game.KBALL;
        // The opening rows are a fixed pattern, mirrored about column 4, and row 1 swaps ZBALL and
        // KBALL against row 0: for example, column 1 holds ZBALL under KBALL.
        Assert.Equal(new[] { z, k, z, game.SBALL, z, k, z }, Enumerable.Range(1, 7).Select(x => play.Ball(x, 0)));
        Assert.Equal(new[] { k, z, k, game.PBALL, k, z, k }, Enumerable.Range(1, 7).Select(x => play.Ball(x, 1)));
        Assert.True(game.generated > 0);
        // Runs at most 300 seconds of play and stops as soon as the state is game over, so the end
        // screen, the sound and CheckGameEnd are checked on the frame that ended it.
        for (int i = 0; i < 300 && game.gGameState != game.GS_GAME_OVER; i++)
            play.Run("wait 1000");
        Assert.Contains("Label gsGameOver", play.shown);
        Assert.Contains("clipGameover", play.heard);
        Assert.True(game.CheckGameEnd());
    }

    [Fact]
    public void TheDropComesSoonerAsGameTimeGoesOn()
    {
        Play play = new Play();
        play.EmptyPit();
        play.game.gPutPossible = true;
        int before = play.game.generated;
        // A wait of 2500 ms runs 125 frames of 20 ms, and it must bring exactly one drop at the
        // starting game time.
        play.Run("wait 2500");
        Assert.Equal(before + 1, play.game.generated);
        play.game.gGameTime = 1600000;   // 2000 ms sooner: a drop every 400 ms
        play.Run("wait 2000");
        // The count runs from before the first wait, so it is that one drop plus about five at 400
        // ms in 2000 ms; the range allows for where the drop timer stood.
        Assert.InRange(play.game.generated - before, 5, 7);
    }

    [Fact]
    public void ArrowsPushRowsWithWrapAroundAndLiftTheBottomBallOfAColumn()
    {
        Play play = new Play();
        play.EmptyPit();
        main game = play.game;
        int z = game.ZBALL, k = game.KBALL, s = game.SBALL, none = game.NOTHING;
        game.PutBall(1, z);
        game.PutBall(2, k);
        game.PutBall(4, s);
        // Gives the three dropped balls time to reach row 0, so row 0 holds ZBALL, KBALL, empty,
        // SBALL, empty, empty, empty.
        play.Run("wait 6000");
        play.TapLeft(0);
        play.Run("wait 600");
        // The left arrow pushed the row one cell to the right.
        Assert.Equal(new[] { none, z, k, none, s, none, none }, Enumerable.Range(1, 7).Select(x => play.Ball(x, 0)));
        Assert.Contains("clipBallSlip", play.heard);
        play.TapRight(0);
        play.TapRight(0);   // refused: the row is still moving
        play.TapBottom(3);  // refused: the bottom ball is moving
        play.Run("wait 600");
        // One right push moved it back. The second right tap and the bottom tap changed nothing.
        Assert.Equal(new[] { z, k, none, s, none, none, none }, Enumerable.Range(1, 7).Select(x => play.Ball(x, 0)));
        play.TapRight(0);
        play.Run("click 540 800");  // no arrow there
        play.Run("wait 600");
        play.TapBottom(2);          // an empty column
        // This push went left with wrap-around: the ZBALL in column 1 came round to column 7. The
        // tap on the empty column 2 changed nothing.
        Assert.Equal(new[] { k, none, s, none, none, none, z }, Enumerable.Range(1, 7).Select(x => play.Ball(x, 0)));
        game.PutBall(1, z);
        play.Run("wait 6000");
        Assert.Contains("clipBallKocc", play.heard);
        play.TapBottom(1);
        // On the tap, the bottom KBALL of column 1 goes straight to the top row, and the ZBALL
        // stays in row 1 until it falls.
        Assert.Equal(new[] { none, z, k }, new[] { play.Ball(1, 0), play.Ball(1, 1), play.Ball(1, 10) });
        play.Run("wait 6000");
        Assert.Equal(new[] { z, k }, new[] { play.Ball(1, 0), play.Ball(1, 1) });
    }
}
