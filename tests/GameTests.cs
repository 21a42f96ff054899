using System;
using System.IO;
using Xunit;

// One class, so that the tests, which share the engine's scene and clock, run one at a time.
public class GameTests
{
    const string EmptyGame = "Turn Player1\n.......\n.......\n.......\n.......\n.......\n.......\n";

    /// <summary>Plays the lines through the start and returns what it printed.</summary>
    static string Play(string input)
    {
        Console.SetIn(new StringReader(input));
        var output = new StringWriter();
        Console.SetOut(output);
        Console.SetError(TextWriter.Null);
        Program.Main();
        return output.ToString();
    }

    /// <summary>The screen after the last line, without the sounds played before it.</summary>
    static string LastScreen(string input) => Play(input).Split("\n\n")[^2].Replace("♪ drop\n", "") + "\n";

    [Fact]
    public void StartShowsPlayer1sTurnAndAnEmptyBoard() => Assert.Equal(EmptyGame, LastScreen("start"));
}
