/*
 * Walks each direction pair from myPos one square at a time, adding every square on the board not
 * holding color. A walk ends at the edge, before a square of color, or just after adding a square
 * holding ReverseColor(). Squares come back as world centres, square*2-7.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract partial class SlidingPieces
{
    protected List<Vector2> Sliding(int[] directionX, int[] directionZ, Vector2Int myPos, Color color)
    {
        List<Vector2> moves = new List<Vector2>();
        for (int i = 0; i < directionX.Length; i++)
        {
            int x = myPos.x + directionX[i];
            int z = myPos.y + directionZ[i];
            while (x >= 0 && x < 8 && z >= 0 && z < 8 && ChessManager.Instance.ChessBoard[x, z].FigureColor != color)
            {
                moves.Add(new Vector2(x * 2 - 7, z * 2 - 7));
                if (ChessManager.Instance.ChessBoard[x, z].FigureColor == ReverseColor())
                    break;
                x += directionX[i];
                z += directionZ[i];
            }
        }
        return moves;
    }
}
