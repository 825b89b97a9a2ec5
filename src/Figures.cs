/// <summary>
/// The six piece kinds; MakeFigure finds each component class by these names.
/// </summary>
public enum Figures
{
    Pawn,
    Rook,
    Knight,
    Bishop,
    Queen,
    King
}
