/*
 * Each test feeds typed lines to Program.Main through redirected console streams and checks what
 * it prints. Because the tests share one scene and clock, each run starts from whichever scene
 * Main loads, and the input always ends when the reader runs dry. Play captures the whole output;
 * LastScreen keeps only the final screen.
 */
using System;
using System.IO;
using Xunit;

// One class, so that the tests, which share the engine's scene and clock, run one at a time.
public class GameTests
{
    /// <summary>
    /// Player1's turn text, then six rows of seven empty cells.
    /// </summary>
    const string EmptyGame = "Turn Player1\n.......\n.......\n.......\n.......\n.......\n.......\n";
    /// <summary>
    /// These are 42 column clicks, one per cell of the 7 by 6 board. Each click goes on its own
    /// line, so every drop gets the half-second pause.
    /// </summary>
    static readonly string DrawnGame = "start 6 5 6 1 7 3 5 6 6 1 5 2 2 1 5 6 7 6 4 2 2 3 3 7 3 7 7 4 7 3 1 4 1 4 4 5 4 2 5 3 2 1".Replace(' ', '\n');

    /// <summary>Plays the lines through the start and returns what it printed.</summary>
    static string Play(string input)
    {
        Console.SetIn(new StringReader(input));
        var output = new StringWriter();
        Console.SetOut(output);
        // Debug.Log output goes to standard error, so it is dropped here.
        Console.SetError(TextWriter.Null);
        Program.Main();
        return output.ToString();
    }

    /// <summary>The screen after the last line, without the sounds played before it.</summary>
    static string LastScreen(string input) => Play(input).Split("\n\n")[^2].Replace("♪ drop\n", "") + "\n";

    [Fact]
    public void TitleShowsStart() => Assert.Equal("START\n\n", Play(""));

    [Fact]
    public void StartShowsPlayer1sTurnAndAnEmptyBoard() => Assert.Equal(EmptyGame, LastScreen("start"));

    [Fact]
    public void DroppedStonesStackPlayASoundAndPassTheTurn()
    {
        var output = Play("start\n4\n4");
        // Splitting on the sound gives one more piece than there are drops.
        Assert.Equal(2, output.Split("♪ drop\n").Length - 1);
        Assert.EndsWith("Turn Player1\n.......\n.......\n.......\n.......\n...2...\n...1...\n\n", output);
    }

    /// <summary>
    /// The three cases are clicks at x = 0 and x = 800 (both outside columns 1 to 7), a seventh
    /// drop into a six-row column, and two clicks one frame apart with no pause between them.
    /// </summary>
    [Theory]
    [InlineData("start\n4\n0 8", "start\n4")]
    [InlineData("start\n1\n1\n1\n1\n1\n1\n1", "start\n1\n1\n1\n1\n1\n1")]
    [InlineData("start\n4 4", "start\n4")]
    public void ClicksOffTheBoardOnAFullColumnOrTooSoonDoNothing(string input, string sameAs)
    {
        Assert.Equal(LastScreen(sameAs), LastScreen(input));
    }

    /// <summary>
    /// The five cases are a vertical win, a horizontal win, a rising diagonal, a falling diagonal,
    /// and a row completed in its middle.
    /// </summary>
    [Theory]
    [InlineData("start\n1\n2\n1\n2\n1\n2\n3\n2", "Winner Player2")]
    [InlineData("start\n1\n1\n2\n2\n3\n3\n4", "Winner Player1")]
    [InlineData("start\n1\n2\n2\n3\n4\n3\n3\n4\n4\n5\n4", "Winner Player1")]
    [InlineData("start\n7\n6\n6\n5\n4\n5\n5\n4\n4\n3\n4", "Winner Player1")]
    [InlineData("start\n1\n1\n2\n2\n4\n4\n3", "Winner Player1")]
    public void FourInARowWins(string input, string winner)
    {
        var screen = LastScreen(input);
        Assert.StartsWith(winner + "\n", screen);
        Assert.DoesNotContain("Turn", screen);
    }

    [Fact]
    public void AFullBoardWithNoFourIsADraw()
    {
        var screen = LastScreen(DrawnGame);
        Assert.StartsWith("Draw\n", screen);
        Assert.DoesNotContain("Turn", screen);
    }

    [Fact]
    public void AClickAfterAWinOrADrawOrRestartGoesBackToTheTitle()
    {
        Assert.Equal("START\n", LastScreen("start\n1\n1\n2\n2\n3\n3\n4\n5"));
        Assert.Equal("START\n", LastScreen(DrawnGame + "\n5"));
        Assert.Equal("START\n", LastScreen("start\n1\n2\nrestart"));
        Assert.Equal(EmptyGame, LastScreen("start\n1\n2\nrestart\nstart"));
    }
}
