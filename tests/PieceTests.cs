// The scene holds the figures and the ChessManager, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PieceTests
{
    // The game's scene, woken in the stand-in, with its opening board.
    static ChessManager Manager()
    {
        Game.Start();
        return ChessManager.Instance;
    }

    static Figure Place(Figures type, Figure.Color color, int row, int column)
    {
        // The move code reads ChessBoard, while a figure's own square comes from its world
        // position, so both are set.
        ChessManager.Instance.ChessBoard[row, column] = new BoardPiece(type, color);
        return Game.MakeFigure(type, color, row, column);
    }

    // The moves as board squares "row,column", in order.
    static string[] Squares(Figure figure)
    {
        // A world centre c maps back to (c+7)/2, e.g. -1 to 3; sorting makes the order of
        // generation irrelevant.
        return figure.GenAllMoves().Select(m => $"{(m.x + 7) / 2},{(m.y + 7) / 2}").Order().ToArray();
    }

    static Figure OnEmptyBoard(Figures type, Figure.Color color, int row, int column)
    {
        // Only the logical board is cleared; the opening figures stay in the scene, but moves are
        // worked out from ChessBoard.
        Manager().ChessBoard = new BoardPiece[8, 8];
        return Place(type, color, row, column);
    }

    [Fact]
    public void SlidingPiecesStopAtTheirOwnTakeTheFirstEnemyAndKeepToTheBoard()
    {
        Figure rook = OnEmptyBoard(Figures.Rook, Figure.Color.White, 3, 3);
        Place(Figures.Pawn, Figure.Color.White, 3, 5);
        Place(Figures.Pawn, Figure.Color.Black, 5, 3);
        Place(Figures.Pawn, Figure.Color.Black, 6, 3);
        // The own pawn on 3,5 stops the rook at 3,4; it takes 5,3 and never reaches 6,3 behind it.
        Assert.Equal(new[] { "0,3", "1,3", "2,3", "3,0", "3,1", "3,2", "3,4", "4,3", "5,3" }, Squares(rook));

        Figure bishop = OnEmptyBoard(Figures.Bishop, Figure.Color.White, 0, 2);
        Place(Figures.Knight, Figure.Color.Black, 2, 4);
        Place(Figures.Knight, Figure.Color.Black, 3, 5);
        // The first enemy, on 2,4, ends the diagonal, so 3,5 is missing.
        Assert.Equal(new[] { "1,1", "1,3", "2,0", "2,4" }, Squares(bishop));

        Figure queen = OnEmptyBoard(Figures.Queen, Figure.Color.Black, 7, 7);
        Place(Figures.Rook, Figure.Color.White, 5, 5);
        Place(Figures.Rook, Figure.Color.Black, 7, 5);
        // Down column 7 to the edge, diagonally through 6,6 to take 5,5, and along row 7 only to
        // 7,6, next to its own rook.
        Assert.Equal(new[] { "0,7", "1,7", "2,7", "3,7", "4,7", "5,5", "5,7", "6,6", "6,7", "7,6" }, Squares(queen));
    }

    [Fact]
    public void KnightJumpsOntoEmptyAndEnemySquaresOnTheBoard()
    {
        Figure knight = OnEmptyBoard(Figures.Knight, Figure.Color.White, 0, 1);
        Place(Figures.Pawn, Figure.Color.White, 2, 2);
        Place(Figures.Pawn, Figure.Color.Black, 2, 0);
        // 2,2 holds its own pawn and the other jumps leave the board.
        Assert.Equal(new[] { "1,3", "2,0" }, Squares(knight));
    }

    [Fact]
    public void KingStepsOnceButNotOntoItsOwn()
    {
        Figure king = OnEmptyBoard(Figures.King, Figure.Color.White, 0, 3);
        Place(Figures.Queen, Figure.Color.White, 0, 4);
        Place(Figures.Pawn, Figure.Color.Black, 1, 3);
        // 0,4 is its own queen; the black pawn on 1,3 can be taken.
        Assert.Equal(new[] { "0,2", "1,2", "1,3", "1,4" }, Squares(king));
    }

    [Fact]
    public void PawnStepsForwardTwiceOnlyFromItsStartRankAndTakesDiagonally()
    {
        Figure white = OnEmptyBoard(Figures.Pawn, Figure.Color.White, 1, 4);
        Place(Figures.Pawn, Figure.Color.Black, 2, 5);
        Place(Figures.Pawn, Figure.Color.Black, 2, 3);
        // From row 1 two steps are allowed, and both diagonal enemies can be taken.
        Assert.Equal(new[] { "2,3", "2,4", "2,5", "3,4" }, Squares(white));

        Figure edge = OnEmptyBoard(Figures.Pawn, Figure.Color.White, 2, 0);
        Place(Figures.Pawn, Figure.Color.Black, 3, 1);
        // Off its start row the pawn gets one step, and on column 0 it has only one diagonal.
        Assert.Equal(new[] { "3,0", "3,1" }, Squares(edge));

        Figure black = OnEmptyBoard(Figures.Pawn, Figure.Color.Black, 6, 6);
        Place(Figures.Pawn, Figure.Color.White, 4, 6);
        // The white pawn on 4,6 blocks the double step; pawns take only diagonally.
        Assert.Equal(new[] { "5,6" }, Squares(black));

        Figure blocked = OnEmptyBoard(Figures.Pawn, Figure.Color.Black, 4, 2);
        Place(Figures.Pawn, Figure.Color.White, 3, 2);
        Assert.Empty(Squares(blocked));
    }

    [Fact]
    public void ExportBoardWritesTheOpeningFromRowSeven()
    {
        // Black's back rank comes first in lower case, white's last in capitals.
        Assert.Equal("rnbkqbnrpppppppp" + new string('.', 32) + "PPPPPPPPRNBKQBNR", Manager().ExportBoard());
    }

    [Fact]
    public void BotAnswersALegalBlackMoveInBoardCoordinates()
    {
        ChessManager manager = Manager();
        Bot bot = manager.bot;

        // The bot answers for black on the opening board in board coordinates; the move has to be
        // among those the same kind of piece on that square generates.
        var (from, to) = bot.GetMoveFromHaskellBot();

        BoardPiece piece = manager.ChessBoard[from.x, from.y];
        Assert.Equal(Figure.Color.Black, piece.FigureColor);
        Assert.Contains($"{to.x},{to.y}", Squares(Place(piece.FigureType, piece.FigureColor, from.x, from.y)));
        Assert.False(bot.promotion);
    }
}
