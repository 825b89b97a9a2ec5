/*
 * Abstract base for every chess piece, holding colour, type, move generation and per-direction
 * movement. Its collider switch decides whether the piece can be clicked.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Figure : MonoBehaviour
{
    private Collider myCollider;
    private bool isSelected = false;
    /// <summary>
    /// Non marks an empty square; inside subclasses this enum hides UnityEngine.Color.
    /// </summary>
    public enum Color
    {
        Non,
        Black,
        White
    }
    public abstract void MoveFigure(int directionIndex);

    [SerializeField]
    public Color FigureColor;
    public abstract List<Vector2> GenAllMoves();

    [SerializeField]
    public Figures FigureType;

    protected virtual void Awake()
    {
        myCollider = GetComponent<Collider>();
    }

    public void SetInteractivity(bool canInteract)
    {
        // Fetches the collider on demand in case this runs before Awake.
        if (myCollider == null)
            myCollider = GetComponent<Collider>();

        myCollider.enabled = canInteract;
    }
}
