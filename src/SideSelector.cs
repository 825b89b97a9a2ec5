/*
 * Side-choice buttons: each tells ChessManager which colour the human plays, then hides the panel.
 */
using UnityEngine;

public class SideSelector : MonoBehaviour
{
    [SerializeField] private GameObject panel;
    [SerializeField] private ChessManager chessManager;

    public void OnPlayWhite()
    {
        SetSide(Figure.Color.White);
    }

    public void OnPlayBlack()
    {
        SetSide(Figure.Color.Black);
    }

    void SetSide(Figure.Color human)
    {
        chessManager.SetHumanSide(human);
        panel.SetActive(false);
    }
}
