/*
 * A bishop moving along the four diagonals. MoveFigure steps one square, which is two world units
 * on each axis, and GenAllMoves turns its world position into a board square with (coordinate + 7)
 * / 2 before handing the direction tables to Sliding.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bishop : SlidingPieces
{
    public static int[] directionX = new int[] { 1, -1, 1, -1 };
    public static int[] directionZ = new int[] { 1, 1, -1, -1 };

    public override void MoveFigure(int directionIndex)
    {
        Vector3 pos = transform.position;
        pos.x += directionX[directionIndex] * 2;
        pos.z += directionZ[directionIndex] * 2;
        transform.position = pos;
    }
    public override List<Vector2> GenAllMoves()
    {
        Vector2Int myPos = new Vector2Int(Mathf.RoundToInt((transform.position.x + 7f) / 2f), Mathf.RoundToInt((transform.position.z + 7f) / 2f));
        return Sliding(directionX, directionZ, myPos, FigureColor);
    }
}
