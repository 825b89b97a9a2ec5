/*
 * Runs the game: an 8x8 board array indexed [rank, file], the list of figure objects in the scene,
 * whose turn it is, and which side the human plays. Human clicks arrive through SelectPiece, which
 * shows move indicators, and MoveSelectedFigure, which captures, moves, handles promotion and
 * passes the turn. When the AI side is to move, PlayBotMove asks the Bot for a move and applies it
 * the same way. Board indices map to world positions as index * 2 - 7, and back as (world + 7) /
 * 2. Setting currentTurn to Non ends the game, and the move paths then stop early.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// Value stored per board square. default(BoardPiece) has colour Non and marks an empty square,
/// which ExportBoard and the move generators rely on.
/// </summary>
public struct BoardPiece
{
    public Figures FigureType;
    public Figure.Color FigureColor;

    public BoardPiece(Figures type, Figure.Color color)
    {
        FigureType = type;
        FigureColor = color;
    }
}

public class ChessManager : MonoBehaviour
{
    /// <summary>
    /// Single shared manager: Awake sets it, and ResetInstance clears it before a scene reload.
    /// </summary>
    public static ChessManager Instance { get; private set; }
    /// <summary>
    /// The first index is the rank, where 0 is White's back rank and matches world x; the second is
    /// the file, which matches world z.
    /// </summary>
    public BoardPiece[,] ChessBoard = new BoardPiece[8, 8];
    public GameObject moveIndicatorPrefab;
    /// <summary>
    /// Indicator objects spawned by ShowPossibleMoves, kept so ClearMoveIndicators can destroy them
    /// all at once.
    /// </summary>
    private List<GameObject> moveIndicators = new List<GameObject>();
    public Figure selectedPiece;
    public Figure.Color currentTurn = Figure.Color.White;

    /// <summary>
    /// Live figures used for capture lookup and king checks. The list is filled in Awake, shrinks
    /// on captures and promotions, and grows in CompletePromotion.
    /// </summary>
    private List<Figure> allFigures = new List<Figure>();

    public Figure.Color humanSide = Figure.Color.White;
    public Figure.Color aiSide => humanSide == Figure.Color.White ? Figure.Color.Black : Figure.Color.White;
    void Awake()
    {
        // A second manager destroys its own object, so Instance stays the first one.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        Instance.BoardInicialization();
        UpdateFigureInteractivity();
        Debug.Log(ExportBoard());
        // Collected after the board setup. The first figure's height is kept in y so that promoted
        // pieces spawn at the same height; the scene must hold at least one Figure here.
        allFigures = FindObjectsOfType<Figure>().ToList();
        y = allFigures[0].transform.position.y;

    }

    /// <summary>
    /// White fills ranks 0 and 1 and Black fills ranks 6 and 7, with each king on file 3 and each
    /// queen on file 4.
    /// </summary>
    private void BoardInicialization()
    {
        for (int i = 0; i < 8; i++)
        {
            ChessBoard[1, i] = new BoardPiece(Figures.Pawn, Figure.Color.White);
        }
        for (int i = 0; i < 8; i++)
        {
            ChessBoard[6, i] = new BoardPiece(Figures.Pawn, Figure.Color.Black);
        }
        ChessBoard[0, 0] = new BoardPiece(Figures.Rook, Figure.Color.White);
        ChessBoard[0, 1] = new BoardPiece(Figures.Knight, Figure.Color.White);
        ChessBoard[0, 2] = new BoardPiece(Figures.Bishop, Figure.Color.White);
        ChessBoard[0, 3] = new BoardPiece(Figures.King, Figure.Color.White);
        ChessBoard[0, 4] = new BoardPiece(Figures.Queen, Figure.Color.White);
        ChessBoard[0, 5] = new BoardPiece(Figures.Bishop, Figure.Color.White);
        ChessBoard[0, 6] = new BoardPiece(Figures.Knight, Figure.Color.White);
        ChessBoard[0, 7] = new BoardPiece(Figures.Rook, Figure.Color.White);

        ChessBoard[7, 0] = new BoardPiece(Figures.Rook, Figure.Color.Black);
        ChessBoard[7, 1] = new BoardPiece(Figures.Knight, Figure.Color.Black);
        ChessBoard[7, 2] = new BoardPiece(Figures.Bishop, Figure.Color.Black);
        ChessBoard[7, 3] = new BoardPiece(Figures.King, Figure.Color.Black);
        ChessBoard[7, 4] = new BoardPiece(Figures.Queen, Figure.Color.Black);
        ChessBoard[7, 5] = new BoardPiece(Figures.Bishop, Figure.Color.Black);
        ChessBoard[7, 6] = new BoardPiece(Figures.Knight, Figure.Color.Black);
        ChessBoard[7, 7] = new BoardPiece(Figures.Rook, Figure.Color.Black);
    }

    /// <summary>
    /// Each move is already in world units, because GenAllMoves returns index * 2 - 7, so
    /// PositionToWorld only sets the height to -0.2.
    /// </summary>
    public void ShowPossibleMoves(List<Vector2> moves)
    {
        foreach (Vector2 boardPos in moves)
        {
            Vector3 worldPos = PositionToWorld(boardPos);

            GameObject indicator = Instantiate(moveIndicatorPrefab, worldPos, Quaternion.identity);
            moveIndicators.Add(indicator);
        }
    }
    public void ClearMoveIndicators()
    {
        foreach (GameObject indicator in moveIndicators)
        {
            Destroy(indicator);
        }

        moveIndicators.Clear();
    }

    public Vector3 PositionToWorld(Vector2 boardPos)
    {
        return new Vector3(boardPos.x, -0.2f, boardPos.y);
    }

    /// <summary>
    /// Square edges lie at even world coordinates, so floor((p + 8) / 2) picks the square: p.x =
    /// -6.5 gives 0 and p.x = 7.9 gives 7. A hit outside the board, or no hit at all, gives null.
    /// </summary>
    public static Vector2Int? GetBoardPositionUnderMouse()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(ray, out RaycastHit hit))
        {
            Vector3 p = hit.point;

            int boardX = Mathf.FloorToInt((p.x + 8f) / 2f);
            int boardZ = Mathf.FloorToInt((p.z + 8f) / 2f);

            if (boardX >= 0 && boardX < 8 && boardZ >= 0 && boardZ < 8)
                return new Vector2Int(boardX, boardZ);
        }
        return null;
    }

    public void SelectPiece(Figure piece)
    {
        // Ignores clicks while the bot is to move, and on pieces that are not both the side to
        // move and the human's side.
        if (currentTurn == aiSide) return;
        if (piece.FigureColor != currentTurn || piece.FigureColor != humanSide) return;

        ClearMoveIndicators();

        // Clicking the selected piece again deselects it and makes every piece of the side to move
        // clickable again.
        if (selectedPiece == piece)
        {
            selectedPiece = null;
            EnableFiguresForCurrentTurn();
            return;
        }

        selectedPiece = piece;
        ShowPossibleMoves(piece.GenAllMoves());
        // Turns off every figure's collider except the selected piece's, so the next click can
        // only land on an indicator or on this piece.
        DisableAllFigureColliders();
        piece.SetInteractivity(true);
    }

    public void MoveSelectedFigure(Vector2Int targetPos)
    {
        if (selectedPiece == null)
            return;
        // The selected square comes from the piece's world position. targetPos arrives as
        // truncated world coordinates, so (5 + 7) / 2 = 6 and (-7 + 7) / 2 = 0.
        Vector2Int selectedBoardPos = new Vector2Int(Mathf.RoundToInt((selectedPiece.transform.position.x + 7f) / 2f), Mathf.RoundToInt((selectedPiece.transform.position.z + 7f) / 2f));
        Vector2Int targetBoardPos = new Vector2Int((targetPos.x + 7) / 2, (targetPos.y + 7) / 2);
        Vector3 pos = new Vector3(targetBoardPos.x * 2 - 7, selectedPiece.transform.position.y, targetBoardPos.y * 2 - 7);
        Figure fig = null;
        foreach (Figure f in allFigures)
        {
            Vector2Int p = new Vector2Int(Mathf.RoundToInt((f.transform.position.x + 7f) / 2f), Mathf.RoundToInt((f.transform.position.z + 7f) / 2f));

            // Only an opposing figure on the target square is captured. It leaves allFigures
            // before the king check, so a captured king counts as gone.
            if (p == targetBoardPos && f.FigureColor != selectedPiece.FigureColor)
            {
                Destroy(f.gameObject);
                fig = f;
                break;
            }
        }
        if (fig != null)
        {
            allFigures.Remove(fig);
            CheckForKingDeath();
            // If the capture took a king, CheckForKingDeath has ended the game and the move is not
            // applied.
            if (currentTurn == Figure.Color.Non)
                return;
        }

        selectedPiece.transform.position = pos;
        // The moving piece's entry overwrites whatever was on the target square, and the origin is
        // reset to the empty default.
        ChessBoard[targetBoardPos.x, targetBoardPos.y] = ChessBoard[selectedBoardPos.x, selectedBoardPos.y];
        ChessBoard[selectedBoardPos.x, selectedBoardPos.y] = default(BoardPiece);

        // A pawn reaching the last rank stops here. All pieces are locked, the promotion panel
        // opens, and the pawn object that just moved is destroyed; the turn only passes once
        // PromotionUI calls CompletePromotion.
        if (IsPromotion(selectedPiece, targetBoardPos))
        {
            SetAllPiecesInteractable(false);
            PromotionUI.Instance.Show(targetBoardPos);

            Figure promotedPawn = null;
            foreach (Figure f in allFigures)
            {
                Vector2Int p = new Vector2Int(Mathf.RoundToInt((f.transform.position.x + 7f) / 2f), Mathf.RoundToInt((f.transform.position.z + 7f) / 2f));
                if (p == targetBoardPos)
                {
                    Destroy(f.gameObject);
                    promotedPawn = f;
                    break;
                }
            }
            if (promotedPawn != null)
            {
                allFigures.Remove(promotedPawn);
            }

            return;
        }


        selectedPiece = null;
        ClearMoveIndicators();
        // Passes the turn, and starts the bot coroutine if the AI side is now to move.
        currentTurn = currentTurn == Figure.Color.White ? Figure.Color.Black : Figure.Color.White;
        EnableFiguresForCurrentTurn();
        UpdateFigureInteractivity();
        if (currentTurn == aiSide)
            StartCoroutine(PlayBotMove());

    }
    public void UpdateFigureInteractivity()
    {
        foreach (Figure f in allFigures)
        {
            bool isCorrectTurn = f.FigureColor == currentTurn;
            f.SetInteractivity(isCorrectTurn);
        }
    }
    public void DisableAllFigureColliders()
    {
        Figure[] figures = FindObjectsOfType<Figure>();
        foreach (Figure f in figures)
        {
            f.SetInteractivity(false);
        }
    }

    public void EnableFiguresForCurrentTurn()
    {
        Figure[] figures = FindObjectsOfType<Figure>();
        foreach (Figure f in figures)
        {
            f.SetInteractivity(f.FigureColor == currentTurn);
        }
    }
    /// <summary>
    /// Scans allFigures for a king of each colour, skipping destroyed entries, which compare equal
    /// to null. A missing white king is checked first.
    /// </summary>
    void CheckForKingDeath()
    {
        bool whiteKingAlive = false;
        bool blackKingAlive = false;

        foreach (Figure piece in allFigures)
        {
            if (piece == null)
                continue;
            if (piece.FigureType != Figures.King)
                continue;
            if (piece.FigureColor == Figure.Color.White)
                whiteKingAlive = true;
            if (piece.FigureColor == Figure.Color.Black)
                blackKingAlive = true;
        }

        if (!whiteKingAlive)
        {
            EndScreenUI.Instance.Show("Black wins! White king has been captured.");
            EndGame();
        }
        else if (!blackKingAlive)
        {
            EndScreenUI.Instance.Show("White wins! Black king has been captured.");
            EndGame();
        }
    }
    /// <summary>
    /// Clears the indicators, locks every figure and sets currentTurn to Non. SelectPiece and the
    /// move paths then treat the game as over.
    /// </summary>
    void EndGame()
    {
        ClearMoveIndicators();

        Figure[] figures = FindObjectsOfType<Figure>();
        foreach (Figure f in figures)
        {
            f.SetInteractivity(false);
        }

        currentTurn = Figure.Color.Non;
    }


    /// <summary>
    /// Builds a 64-character string, rank 7 first and files 0 to 7 within each rank, with '.' for
    /// an empty square. Character k is square (7 - k / 8, k % 8), which Bot relies on when it
    /// decodes moves.
    /// </summary>
    public string ExportBoard()
    {
        string boardString = "";

        for (int row = 7; row >= 0; row--)
        {
            for (int col = 0; col < 8; col++)
            {
                BoardPiece piece = ChessBoard[row, col];

                if (piece.FigureColor == Figure.Color.Non)
                {
                    boardString += ".";
                    continue;
                }

                boardString += GetPieceCode(piece);
            }
        }

        return boardString;
    }

    private string GetPieceCode(BoardPiece piece)
    {
        // Takes the first letter of the enum name, so Pawn gives P. Knight is changed to n so it
        // does not share K with King; White is upper case and Black lower case.
        string symbol = piece.FigureType.ToString().Substring(0, 1);

        if (piece.FigureType == Figures.Knight)
        {
            symbol = "n";
        }
        if (piece.FigureColor == Figure.Color.White)
            return symbol.ToUpper();
        else
            return symbol.ToLower();
    }
    /// <summary>
    /// Runs after a one-second wait. The Bot call blocks the frame until the engine process answers
    /// and exits.
    /// </summary>
    IEnumerator PlayBotMove()
    {
        yield return new WaitForSeconds(1f);
        var (fromSquare, toSquare) = bot.GetMoveFromHaskellBot();

        Figure moving = null;
        // Walks the list backwards so that removing destroyed entries with RemoveAt skips none.
        for (int i = allFigures.Count - 1; i >= 0; i--)
        {
            Figure f = allFigures[i];
            if (f == null)
            {
                allFigures.RemoveAt(i);
                continue;
            }

            Vector2Int p = new Vector2Int(
                Mathf.RoundToInt((f.transform.position.x + 7f) / 2f),
                Mathf.RoundToInt((f.transform.position.z + 7f) / 2f)
            );

            // Only an AI-side figure on the engine's from-square is moved. If none is found, the
            // coroutine stops without passing the turn.
            if (p == fromSquare && f.FigureColor == aiSide)
            {
                moving = f;
                break;
            }
        }
        if (moving == null)
        {
            Debug.LogWarning("Bot move: moving figure not found.");
            yield break;
        }

        for (int i = allFigures.Count - 1; i >= 0; i--)
        {
            Figure f = allFigures[i];
            if (f == null)
            {
                allFigures.RemoveAt(i);
                continue;
            }

            Vector2Int p = new Vector2Int(
                Mathf.RoundToInt((f.transform.position.x + 7f) / 2f),
                Mathf.RoundToInt((f.transform.position.z + 7f) / 2f)
            );

            // An opposing figure on the to-square is captured, and a captured king ends the game
            // before the move is shown.
            if (p == toSquare && f.FigureColor != aiSide)
            {
                Destroy(f.gameObject);
                allFigures.RemoveAt(i);
                CheckForKingDeath();
                if (currentTurn == Figure.Color.Non)
                    yield break;
                break;
            }
        }

        moving.transform.position =
            new Vector3(toSquare.x * 2 - 7, moving.transform.position.y, toSquare.y * 2 - 7);
        ChessBoard[toSquare.x, toSquare.y] = ChessBoard[fromSquare.x, fromSquare.y];
        ChessBoard[fromSquare.x, fromSquare.y] = default;

        // The bot always promotes to a queen: the pawn object is destroyed, a queen is spawned at
        // height y, and CompletePromotion records it and passes the turn.
        if (bot.promotion)
        {
            for (int i = allFigures.Count - 1; i >= 0; i--)
            {
                if (allFigures[i] == moving)
                {
                    Destroy(allFigures[i].gameObject);
                    allFigures.RemoveAt(i);

                    break;
                }
            }

            Figure fig = PromotionUI.Instance.GetPrefab(aiSide, Figures.Queen);
            if (fig == null)
            {
                Debug.LogError("AI promotion failed: queen prefab missing.");
            }
            else
            {
                Figure newFigure = Instantiate(fig, new Vector3(toSquare.x * 2 - 7, y, toSquare.y * 2 - 7), Quaternion.identity);
                CompletePromotion(toSquare, Figures.Queen, aiSide, newFigure);
                yield break;
            }
        }


        currentTurn = currentTurn == Figure.Color.White ? Figure.Color.Black : Figure.Color.White;
        EnableFiguresForCurrentTurn();
        UpdateFigureInteractivity();
        if (currentTurn == aiSide)
            StartCoroutine(PlayBotMove());
    }


    /// <summary>
    /// Called from the side selector. It restarts the turn at White, and if the human chose Black,
    /// the bot makes the first move.
    /// </summary>
    public void SetHumanSide(Figure.Color side)
    {
        humanSide = side;
        currentTurn = Figure.Color.White;

        UpdateFigureInteractivity();

        if (side != Figure.Color.White)
            StartCoroutine(PlayBotMove());
    }

    /// <summary>
    /// White promotes on rank 7 and Black on rank 0, because the first board index is the rank.
    /// </summary>
    private bool IsPromotion(Figure piece, Vector2Int targetBoardPos)
    {
        if (piece.FigureType != Figures.Pawn)
            return false;
        return (piece.FigureColor == Figure.Color.White && targetBoardPos.x == 7) ||
           (piece.FigureColor == Figure.Color.Black && targetBoardPos.x == 0);
    }
    private void SetAllPiecesInteractable(bool can)
    {
        Figure[] all = FindObjectsOfType<Figure>();
        foreach (Figure f in all)
        {
            // With false, every figure is locked; with true, only the human's pieces become
            // clickable, and only on the human's turn.
            f.SetInteractivity(can && f.FigureColor == currentTurn && f.FigureColor == humanSide);
        }
    }

    /// <summary>
    /// Shared by the promotion panel and the bot path. It writes the new piece into the board,
    /// registers the spawned figure and overrides its colour and type. It then passes the turn,
    /// checks for a captured king, and starts the bot if the bot is now to move.
    /// </summary>
    public void CompletePromotion(Vector2Int boardPos, Figures promoteTo, Figure.Color color, Figure newFigure)
    {
        ChessBoard[boardPos.x, boardPos.y] = new BoardPiece(promoteTo, color);
        allFigures.Add(newFigure);

        newFigure.FigureColor = color;
        newFigure.FigureType = promoteTo;

        selectedPiece = null;
        ClearMoveIndicators();
        currentTurn = currentTurn == Figure.Color.White ? Figure.Color.Black : Figure.Color.White;
        EnableFiguresForCurrentTurn();
        UpdateFigureInteractivity();
        CheckForKingDeath();
        if (currentTurn == aiSide)
            StartCoroutine(PlayBotMove());
    }
    /// <summary>
    /// Cleared before a scene reload so that the new scene's manager becomes the instance.
    /// </summary>
    public static void ResetInstance()
    {
        Instance = null;
    }
    /// <summary>
    /// Figure height taken in Awake, used when spawning promoted pieces.
    /// </summary>
    public float y;
    public Bot bot;
}
