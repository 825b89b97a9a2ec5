/*
 * Shared base for sliding pieces; ReverseColor gives the opponent's colour, or Non for Non.
 */
using UnityEngine;

public abstract partial class SlidingPieces : Figure
{
    protected Color ReverseColor()
    {
        if (FigureColor == Color.White) return Color.Black;
        if (FigureColor == Color.Black) return Color.White;
        return Color.Non;
    }
}
