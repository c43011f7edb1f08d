/*
 * Checks the skin picker that Start opens, and that the chosen skin starts the game and is kept in
 * the PlayerPrefs file.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SkinTests
{
    /// <summary>
    /// The radio items are in drawing order, so index 3 is the fourth skin listed, Orientalism.
    /// </summary>
    static GUI.Call[] Radios() { return GUI.calls.Where(c => c.name.StartsWith("gsRadio")).ToArray(); }

    [Fact]
    public void StartOpensTheSkinsAndTheChosenOneStartsTheGameAndIsKept()
    {
        Play play = new Play();
        play.Tap("Start");
        foreach (string skin in new[] { "Spheriopolis", "Rune Lore", "Glass-Tech", "Orientalism", "Jungle", "Retrospective", "C64" })
            Assert.True(play.Shows(skin), skin);
        Assert.Equal(new[] { "gsRadioOn" }.Concat(Enumerable.Repeat("gsRadioOff", 6)), Radios().Select(r => r.name));
        play.TapOn(Radios()[3]);
        Assert.Equal("gsRadioOn", Radios()[3].name);
        play.Tap("OK");
        play.Run("wait 0");
        Assert.Equal(play.game.GS_RUN_GAME, play.game.gGameState);
        Assert.Contains("Score: color 0.82,0.41,0,1", play.shown);   // Orientalism's score colour

        // A new Play on the same prefs file must read back the saved choice.
        play = new Play(play.prefs);
        play.Tap("Start");
        Assert.Equal("gsRadioOn", Radios()[3].name);
        play.Tap("Back");
        Assert.True(play.Shows("World Champions"));
    }
}
