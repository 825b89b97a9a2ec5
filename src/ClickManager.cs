/*
 * On each left click, casts a ray through every collider under the mouse. It moves the selected
 * piece to a clicked move indicator, or otherwise selects a clicked figure; an indicator takes
 * precedence over any figure hit.
 */
using UnityEngine;

public class ClickManager : MonoBehaviour
{
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit[] hits = Physics.RaycastAll(ray);

            Figure clickedFigure = null;
            Indicator clickedIndicator = null;

            foreach (RaycastHit hit in hits)
            {
                // Prio 1 – indikátor
                if (hit.collider.TryGetComponent(out Indicator ind))
                {
                    clickedIndicator = ind;
                    break; // indikátor mindig nyer
                }

                // Prio 2 – figura
                if (hit.collider.TryGetComponent(out Figure f))
                {
                    clickedFigure = f;
                }
            }

            // Ha indikátorra kattintottál → mozgunk
            if (clickedIndicator != null)
            {
                Vector3 pos=clickedIndicator.transform.position;
                // Indicators sit on odd world coordinates, so truncation gives values such as 5 or
                // -7, which MoveSelectedFigure converts back to board squares.
                Vector2Int indicatorPos = new Vector2Int((int)pos.x, (int)pos.z);
                ChessManager.Instance.MoveSelectedFigure(indicatorPos);
                return;
            }

            // Ha figurára kattintottál → kiválasztjuk
            if (clickedFigure != null)
            {
                ChessManager.Instance.SelectPiece(clickedFigure);
            }
        }
    }

}
