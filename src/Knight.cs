/*
 * Direction tables for the eight L-shaped knight jumps, paired by index. MoveFigure shifts the
 * piece by one jump, at two world units per board step.
 */
using UnityEngine;

public partial class Knight : Figure
{
    public static int[] directionX = new int[] { 1, 1, -1, -1, 2, 2, -2, -2 };
    public static int[] directionZ = new int[] { 2, -2, 2, -2, 1, -1, 1, -1 };
    public override void MoveFigure(int directionIndex)
    {
        Vector3 pos = transform.position;
        pos.x += directionX[directionIndex] * 2;
        pos.z += directionZ[directionIndex] * 2;
        transform.position = pos;
    }
}
