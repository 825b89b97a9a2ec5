/*
 * Plays whole games through Game.Command as a player types them, then checks the figures in the
 * scene, the move indicators, ChessManager's exported board and turn, and the panels on screen.
 * Each test restarts the scene with Play. The bot's replies follow from the bot program shown
 * here, which takes the most valuable capture and otherwise the first move it finds.
 */
using UnityEngine;
using Object = UnityEngine.Object;

// What a player does, played through the example's scene with the commands a player types.
public class GameTests
{
    static string Play(params string[] commands)
    {
        Game.Start();
        string screen = Game.Screen();
        foreach (string command in commands)
            screen = Game.Command(command);
        return screen;
    }

    /// <summary>
    /// Exact match on world coordinates, which holds since figures stand on square centres; more
    /// than one result would mean a taken piece is still in the scene.
    /// </summary>
    static Figure[] FiguresAt(int row, int column)
    {
        return Object.FindObjectsOfType<Figure>().Where(f => f.transform.position.x == row * 2 - 7 && f.transform.position.z == column * 2 - 7).ToArray();
    }

    static string[] Indicators()
    {
        return Object.FindObjectsOfType<Indicator>().Select(i => $"{(i.transform.position.x + 7) / 2},{(i.transform.position.z + 7) / 2}").Order().ToArray();
    }

    /// <summary>
    /// ExportBoard lists row 7 first, so row r starts at (7-r)*8.
    /// </summary>
    static char At(int row, int column) => ChessManager.Instance.ExportBoard()[(7 - row) * 8 + column];

    [Fact]
    public void PlayingBlackHidesThePanelAndTheBotOpens()
    {
        Assert.Contains("Play as", Play());
        string screen = Game.Command("black");
        Assert.DoesNotContain("Play as", screen);
        // The bot, playing white, answers at once; with no capture the first move found wins, pawn
        // 1,0 to 2,0.
        Assert.Equal(Figures.Pawn, Assert.Single(FiguresAt(2, 0)).FigureType);
        Assert.Equal('P', At(2, 0));
        Assert.Equal(Figure.Color.Black, ChessManager.Instance.currentTurn);
    }

    [Fact]
    public void SelectingAPieceShowsItsMovesAndAnEnemyPieceCannotBeSelected()
    {
        Play("white", "click 6 4");
        Assert.Empty(Indicators());
        Game.Command("click 1 4");
        Assert.Equal(new[] { "2,4", "3,4" }, Indicators());
    }

    [Fact]
    public void ClickingTheSelectedPieceAgainDeselectsIt()
    {
        Play("white", "click 0 0");
        Assert.Empty(Indicators());
        Game.Command("click 0 0");
        Assert.Null(ChessManager.Instance.selectedPiece);
        Game.Command("click 0 1");
        Assert.Equal(new[] { "2,0", "2,2" }, Indicators());
        Game.Command("click 0 1");
        Assert.Empty(Indicators());
    }

    [Fact]
    public void MovingTakesTheEnemyPieceOffAndTheBoardFollows()
    {
        // The bot's knight takes the pawn on 4,4, so the queen walks up the opened column 4 and
        // takes the knight there.
        Play("white", "click 1 4", "click 3 4", "click 3 4", "click 4 4", "click 0 4", "click 4 4");
        Figure queen = Assert.Single(FiguresAt(4, 4));
        Assert.Equal(Figures.Queen, queen.FigureType);
        Assert.Equal('Q', At(4, 4));
        Assert.Equal('.', At(0, 4));
        Assert.Empty(FiguresAt(0, 4));
    }

    [Fact]
    public void TheBotAnswersTakesAndGivesTheTurnBack()
    {
        Play("white", "click 1 4", "click 3 4");
        Assert.Equal('n', At(5, 2));
        Game.Command("click 3 4");
        // The knight from 5,2 reaches 4,4, and a pawn there is worth more than any quiet move.
        Game.Command("click 4 4");
        Assert.Equal(Figures.Knight, Assert.Single(FiguresAt(4, 4)).FigureType);
        Assert.Equal('n', At(4, 4));
        Assert.Equal(Figure.Color.White, ChessManager.Instance.currentTurn);
    }

    [Theory]
    [InlineData("queen", Figures.Queen, 'q')]
    [InlineData("rook", Figures.Rook, 'r')]
    [InlineData("bishop", Figures.Bishop, 'b')]
    [InlineData("knight", Figures.Knight, 'n')]
    public void APawnOnTheLastRankIsPromotedToTheChosenPiece(string button, Figures type, char letter)
    {
        // The clicks bring a black pawn from 6,5 down to 1,6 and take on 0,7, which opens the
        // promotion panel.
        string screen = Play("black", "click 7 1", "click 5 2", "click 6 5", "click 4 5", "click 4 5", "click 3 5", "click 3 5", "click 2 5", "click 2 5", "click 1 6", "click 1 6", "click 0 7");
        Assert.Contains("Promote to", screen);
        // Once a piece is chosen the panel hides and, by the time Command returns, the bot has
        // answered and it is black's turn again.
        Assert.DoesNotContain("Promote to", Game.Command(button));
        Assert.Equal(type, Assert.Single(FiguresAt(0, 7)).FigureType);
        Assert.Equal(letter, At(0, 7));
        Assert.Equal(Figure.Color.Black, ChessManager.Instance.currentTurn);
    }

    [Fact]
    public void TheBotsPawnBecomesAQueen()
    {
        // Black only shuffles its rook between 7,0 and 7,1 until a white pawn reaches 7,0.
        Play("black", "click 7 1", "click 5 2", "click 7 0", "click 7 1", "click 7 1", "click 7 0", "click 7 0", "click 7 1", "click 7 1", "click 7 0");
        Figure queen = Assert.Single(FiguresAt(7, 0));
        Assert.Equal((Figures.Queen, Figure.Color.White), (queen.FigureType, queen.FigureColor));
        Assert.Equal('Q', At(7, 0));
    }

    [Fact]
    public void APromotedPieceTakenByTheBotLeavesTheBoard()
    {
        Play("black", "click 7 1", "click 5 2", "click 6 3", "click 4 3", "click 4 3", "click 3 3", "click 3 3", "click 2 3", "click 2 3", "click 1 4", "click 1 4", "click 0 5", "queen");
        // The bot takes the new queen on 0,5; a single white figure there shows the queen's object
        // left the scene.
        Figure taker = Assert.Single(FiguresAt(0, 5));
        Assert.Equal(Figure.Color.White, taker.FigureColor);
    }

    [Fact]
    public void TakingAKingEndsTheGame()
    {
        string screen = Play("white", "click 1 0", "click 3 0", "click 1 1", "click 3 1", "click 0 2", "click 2 0", "click 2 0", "click 6 4", "click 6 4", "click 7 3");
        Assert.Contains("White wins! Black king has been captured.", screen);
        // After the end nothing reacts: a click gives the same screen and selects nothing.
        Assert.Equal(screen, Game.Command("click 1 3"));
        Assert.Empty(Indicators());

        // The bot values the king above every other capture, so it takes white's king once the
        // line to 0,3 opens.
        screen = Play("white", "click 1 1", "click 3 1", "click 1 2", "click 2 2", "click 0 3", "click 1 2");
        Assert.Contains("Black wins! White king has been captured.", screen);
    }

    [Fact]
    public void RestartGivesANewBoardAndTheSidePanel()
    {
        Play("white", "click 1 1", "click 3 1", "click 1 2", "click 2 2", "click 0 3", "click 1 2");
        string screen = Game.Command("restart");
        Assert.Contains("Play as", screen);
        Assert.DoesNotContain("wins", screen);
        Assert.Equal(Play(), screen);
        Game.Command("white");
        Game.Command("click 1 4");
        Assert.Equal(new[] { "2,4", "3,4" }, Indicators());
    }

    [Fact]
    public void TheSquareUnderTheMouseIsNullOffTheBoard()
    {
        Play();
        Input.mousePosition = new UnityEngine.Vector3(1.5f, -6.5f, 0);
        // World x 1.5, z -6.5 fall on row 4, column 0; x 9 is beyond the board's edge at 8.
        Assert.Equal(new Vector2Int(4, 0), ChessManager.GetBoardPositionUnderMouse());
        Input.mousePosition = new UnityEngine.Vector3(9, 0, 0);
        Assert.Null(ChessManager.GetBoardPositionUnderMouse());
    }
}
