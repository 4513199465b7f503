// Stands in for UnityEngine.UI.GridLayoutGroup: lays its active UI children out in a grid of cells of its cell
// size, row by row from the top left of its rectangle, as many to a row as its width holds (the engine's defaults).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : UIBehaviour
    {
        Vector2 m_CellSize = new Vector2(100f, 100f);
        Vector2 m_Spacing = Vector2.zero;

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }

        void LateUpdate()
        {
            RectTransform rt = transform as RectTransform;
            if (rt == null) return;
            Rect r = rt.rect;
            Vector2 step = m_CellSize + m_Spacing;
            int columns = Mathf.Max(1, Mathf.FloorToInt((r.width + m_Spacing.x) / step.x));
            int i = 0;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf) continue;
                RectTransform cell = child as RectTransform;
                if (cell != null) cell.sizeDelta = m_CellSize;
                child.localPosition = new Vector3(r.xMin + (i % columns) * step.x + m_CellSize.x / 2f, r.yMax - (i / columns) * step.y - m_CellSize.y / 2f, child.localPosition.z);
                i++;
            }
        }
    }
}
