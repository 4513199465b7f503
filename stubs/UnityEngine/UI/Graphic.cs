// Stands in for UnityEngine.UI.Graphic: the base of the UI elements that are drawn (colour, raycast target, hit test).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;
        bool m_RaycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        // whether a screen point falls inside this element's rectangle (a canvas with a camera maps it through that camera),
        // and inside the rectangle of the mask that clips it
        internal bool Contains(Vector2 screenPosition)
        {
            RectMask2D mask = GetComponentInParent<RectMask2D>();
            return Contains(transform as RectTransform, screenPosition) && (mask == null || Contains(mask.transform as RectTransform, screenPosition));
        }

        bool Contains(RectTransform rt, Vector2 screenPosition)
        {
            if (rt == null) return false;
            Vector3[] corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            Canvas canvas = GetComponentInParent<Canvas>();
            Camera cam = canvas != null ? canvas.worldCamera : null;
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            foreach (Vector3 corner in corners)
            {
                Vector3 p = cam != null ? cam.WorldToScreenPoint(corner) : corner;
                minX = Mathf.Min(minX, p.x); maxX = Mathf.Max(maxX, p.x);
                minY = Mathf.Min(minY, p.y); maxY = Mathf.Max(maxY, p.y);
            }
            return screenPosition.x >= minX && screenPosition.x <= maxX && screenPosition.y >= minY && screenPosition.y <= maxY
                && maxX > minX && maxY > minY;
        }
    }
}
