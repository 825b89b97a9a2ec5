/*
 * A king that may step one square in any of eight directions. It checks only the board bounds and
 * whether the square holds its own colour.
 */
using System.Collections.Generic;
using UnityEngine;

public class King : Figure
{

    public override void MoveFigure(int directionIndex)
    {

    }
    public override List<Vector2> GenAllMoves()
    {
        List<Vector2> moves = new List<Vector2>();
        Vector2Int originalPos = new Vector2Int(Mathf.RoundToInt((transform.position.x + 7f) / 2f), Mathf.RoundToInt((transform.position.z + 7f) / 2f));
        Debug.Log(originalPos.x);
        Debug.Log(originalPos.y);
        int[] directionX = { -1, 0, 1, -1, 1, -1, 0, 1 };
        int[] directionZ = { 1, 1, 1, 0, 0, -1, -1, -1 };
        for (int i = 0; i < directionX.Length; i++)
        {
            Vector2Int newBoardPos = new Vector2Int(originalPos.x + directionX[i], originalPos.y + directionZ[i]);
            if (IsInsideBoard(newBoardPos))
            {
                BoardPiece piece = ChessManager.Instance.ChessBoard[newBoardPos.x, newBoardPos.y];
                // Keeps the square unless it holds a piece of the king's own colour; empty squares
                // have colour Non.
                if (!(piece.FigureColor != Color.Non && piece.FigureColor == FigureColor))
                {
                    // Returned in world units: square (1, 3) becomes (-5, -1).
                    moves.Add(new Vector2(newBoardPos.x * 2 - 7, newBoardPos.y * 2 - 7));
                }
            }
        }
        return moves;
    }
    private bool IsInsideBoard(Vector2Int pos)
    {
        return pos.x >= 0 && pos.x < 8 && pos.y >= 0 && pos.y < 8;
    }
}
