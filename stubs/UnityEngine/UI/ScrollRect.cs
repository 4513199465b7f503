// Stands in for UnityEngine.UI.ScrollRect: a scrolled view of its content; a drag moves the content with the
// pointer (no inertia, no elasticity), and the normalized position is read from and set on the content's place.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        RectTransform m_Content;
        Scrollbar m_VerticalScrollbar;
        bool m_Vertical = true;
        Vector2 m_PointerStartLocalCursor, m_ContentStartPosition;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public Scrollbar verticalScrollbar
        {
            get { return m_VerticalScrollbar; }
            set { m_VerticalScrollbar = value; }
        }

        // 0 with the content's left edge at the view's, 1 with its right edge at the view's
        public float horizontalNormalizedPosition
        {
            get { float hidden, offset; Hidden(out hidden, out offset); return hidden > 0f ? offset / hidden : (offset > 0f ? 1f : 0f); }
            set { float hidden, offset; Hidden(out hidden, out offset); m_Content.anchoredPosition += new Vector2(offset - value * hidden, 0f); }
        }

        // how much wider than the view the content is, and how far its left edge is left of the view's
        void Hidden(out float hidden, out float offset)
        {
            Vector3[] corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            float min = transform.InverseTransformPoint(corners[0]).x;
            Rect view = ((RectTransform)transform).rect;
            hidden = transform.InverseTransformPoint(corners[2]).x - min - view.width;
            offset = view.xMin - min;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            m_PointerStartLocalCursor = LocalCursor(eventData);
            m_ContentStartPosition = m_Content.anchoredPosition;
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 position = m_ContentStartPosition + LocalCursor(eventData) - m_PointerStartLocalCursor;
            if (!m_Vertical) position.y = m_Content.anchoredPosition.y;
            m_Content.anchoredPosition = position;
        }

        public void OnEndDrag(PointerEventData eventData) { }

        // the pointer in the view's space, through the camera of the canvas it pressed on
        Vector2 LocalCursor(PointerEventData eventData)
        {
            Camera cam = eventData.pressEventCamera;
            return transform.InverseTransformPoint(cam != null ? cam.ScreenToWorldPoint(eventData.position) : (Vector3)eventData.position);
        }
    }
}
