/*
 * Lists a knight's jumps: its square comes from its world position as (p+7)/2, each
 * directionX/directionZ offset is added, and targets on the board not holding its own colour come
 * back as world centres, square*2-7.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Knight
{
    public override List<Vector2> GenAllMoves()
    {
        List<Vector2> moves = new List<Vector2>();
        Vector2Int myPos = new Vector2Int(Mathf.RoundToInt((transform.position.x + 7f) / 2f), Mathf.RoundToInt((transform.position.z + 7f) / 2f));
        for (int i = 0; i < directionX.Length; i++)
        {
            int x = myPos.x + directionX[i];
            int z = myPos.y + directionZ[i];
            if (x >= 0 && x < 8 && z >= 0 && z < 8 && ChessManager.Instance.ChessBoard[x, z].FigureColor != FigureColor)
                moves.Add(new Vector2(x * 2 - 7, z * 2 - 7));
        }
        return moves;
    }
}
