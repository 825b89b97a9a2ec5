/*
 * Pawn moves read straight from ChessManager's board: one step along the rank index if the square
 * is empty, and two from the starting rank if both squares are empty. A diagonal step to either
 * neighbouring file is added when an enemy stands there. White moves from rank 1 toward rank 7,
 * and Black from rank 6 toward rank 0.
 */
using System.Collections.Generic;
using UnityEngine;


public class Pawn : Figure
{
    public override void MoveFigure(int directionIndex)
    {
    }
    public override List<Vector2> GenAllMoves()
    {
        Vector2Int currentPos = new Vector2Int(Mathf.RoundToInt((transform.position.x + 7f) / 2f), Mathf.RoundToInt((transform.position.z + 7f) / 2f));

        if (Figure.Color.White == FigureColor)
            return PawnMove(currentPos, 1, Color.White, 1);
        else
            return PawnMove(currentPos, -1, Color.Black, 6);


    }

    private List<Vector2> PawnMove(Vector2Int currentPos, int direction, Color color, int rank)
    {
        List<Vector2> moves = new List<Vector2>();
        int i = currentPos.x;
        int j = currentPos.y;

        if (IsEmpty(i + direction, j))
        {
            moves.Add(new Vector2((i + direction) * 2 - 7, j * 2 - 7));
        }

        if (i == rank && IsEmpty(i + direction, j) && IsEmpty(i + 2 * direction, j))
        {
            // Example: a White pawn on (1, 4) gets (2, 4) at world (-3, 1) and (3, 4) at world
            // (-1, 1).
            moves.Add(new Vector2((i + 2 * direction) * 2 - 7, j * 2 - 7));
        }

        //capture to the left
        if (i > 0 && IsEnemy(i + direction, j + 1, color))
        {
            moves.Add(new Vector2((i + direction) * 2 - 7, (j + 1) * 2 - 7));
        }

        //capture to the right
        if (i < 7 && IsEnemy(i + direction, j - 1, color))
        {
            moves.Add(new Vector2((i + direction) * 2 - 7, (j - 1) * 2 - 7));
        }

        return moves;
    }


    private bool IsEmpty(int x, int y)
    {
        // An off-board square counts as not empty, which keeps the array lookup in range.
        return IsInsideBoard(x, y) && ChessManager.Instance.ChessBoard[x, y].FigureColor == Color.Non;
    }

    private bool IsEnemy(int x, int y, Color myColor)
    {
        if (!IsInsideBoard(x, y)) return false;

        BoardPiece p = ChessManager.Instance.ChessBoard[x, y];
        return p.FigureColor != Color.Non && p.FigureColor != myColor;
    }

    private bool IsInsideBoard(int x, int y)
    {
        return x >= 0 && x < 8 && y >= 0 && y < 8;
    }

}
