/*
 * Promotion panel. ChessManager opens it with the square a pawn reached, a button picks the new
 * piece type, and Choose spawns the matching prefab and hands it to ChessManager.CompletePromotion
 * before hiding the panel. The bot path also uses GetPrefab to fetch a queen.
 */
using UnityEngine;

public class PromotionUI : MonoBehaviour
{
    private Vector2 PlaceTo;
    public static PromotionUI Instance { get; private set; }

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    public void Show(Vector2 boardPos)
    {
        gameObject.SetActive(true);
        // Board square, with x the rank and y the file, kept until a button is pressed.
        PlaceTo = boardPos;
    }
    public void ChooseQueen() { Choose(Figures.Queen); }
    public void ChooseRook() { Choose(Figures.Rook); }
    public void ChooseBishop() { Choose(Figures.Bishop); }
    public void ChooseKnight() { Choose(Figures.Knight); }
    private void Choose(Figures promoteTo)
    {
        // The turn has not passed yet while the panel is open, so the side to move is the
        // promoting side.
        Figure.Color color = ChessManager.Instance.currentTurn;
        // Converted to world units: square (7, 2) gives x 7 and z -3.
        float posX = PlaceTo.x * 2 - 7;
        float posZ = PlaceTo.y * 2 - 7;
        Figure fig = GetPrefab(color, promoteTo);

        if (fig == null)
        {
            Debug.LogError($"Promotion prefab missing for {color} {promoteTo}");
            gameObject.SetActive(false);
            return;
        }

        Figure newFigure = Instantiate(fig, new Vector3(posX, ChessManager.Instance.y, posZ), Quaternion.identity);
        ChessManager.Instance.CompletePromotion(new Vector2Int(Mathf.RoundToInt(PlaceTo.x), Mathf.RoundToInt(PlaceTo.y)), promoteTo, color, newFigure);
        gameObject.SetActive(false);
    }   
    /// <summary>
    /// Returns null for types with no prefab here, such as Pawn or King. Any colour other than
    /// White uses the black prefabs.
    /// </summary>
    public Figure GetPrefab(Figure.Color color, Figures type)
    {
        if (color == Figure.Color.White)
        {
            switch (type)
            {
                case Figures.Queen: return whiteQueen;
                case Figures.Rook: return whiteRook;
                case Figures.Bishop: return whiteBishop;
                case Figures.Knight: return whiteKnight;
            }
        }
        else
        {
            switch (type)
            {
                case Figures.Queen: return blackQueen;
                case Figures.Rook: return blackRook;
                case Figures.Bishop: return blackBishop;
                case Figures.Knight: return blackKnight;
            }
        }
        return null;
    }
    public Figure ReturnAIQueen()
    {
        if (ChessManager.Instance.aiSide == Figure.Color.White)
            return whiteQueen;
        else
            return blackQueen;
    }
    public static void ResetInstance()
    {
        Instance = null;
    }
    public Figure whiteKnight;
    public Figure whiteBishop;
    public Figure whiteRook;
    public Figure whiteQueen;

    public Figure blackKnight;
    public Figure blackBishop;
    public Figure blackRook;
    public Figure blackQueen;
}
