// Stands in for UnityEngine.EventSystems.EventSystem: the scene's UI event hub (current, the selected object, whether a pointer is over the UI);
// with its input module's part, a tap released over a UI element clicks the nearest click handler at or above it.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_systems = new List<EventSystem>();

        GameObject m_currentSelected;

        // the last enabled event system of the scene
        public static EventSystem current
        {
            get { return s_systems.Count > 0 ? s_systems[s_systems.Count - 1] : null; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_currentSelected; }
        }

        public void SetSelectedGameObject(GameObject selected) { m_currentSelected = selected; }

        // the mouse (or the first touch) is over a UI graphic that takes raycasts
        public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }

        public bool IsPointerOverGameObject(int pointerId)
        {
            Vector2 position = pointerId < 0 || Input.touchCount == 0 ? (Vector2)Input.mousePosition : Input.GetTouch(0).position;
            return RaycastUI(position) != null;
        }

        // the top UI graphic under a screen point: the highest canvas sorting order, then the last drawn
        internal static UI.Graphic RaycastUI(Vector2 screenPosition)
        {
            UI.Graphic best = null;
            int bestOrder = int.MinValue;
            foreach (UI.Graphic g in FindObjectsOfType<UI.Graphic>())
            {
                if (!g.raycastTarget || !g.IsActive() || !g.Contains(screenPosition)) continue;
                Canvas canvas = g.GetComponentInParent<Canvas>();
                int order = canvas != null ? canvas.sortingOrder : 0;
                if (best == null || order >= bestOrder)
                {
                    best = g;
                    bestOrder = order;
                }
            }
            return best;
        }

        void Update()
        {
            if (current != this || !Input.GetMouseButtonUp(0))
            {
                return;
            }
            UI.Graphic hit = RaycastUI(Input.mousePosition);
            for (Transform t = hit != null ? hit.transform : null; t != null; t = t.parent)
            {
                IPointerClickHandler handler = t.GetComponent<IPointerClickHandler>();
                if (handler != null)
                {
                    m_currentSelected = t.gameObject;
                    handler.OnPointerClick(new PointerEventData(this));
                    return;
                }
            }
        }

        protected virtual void OnEnable()
        {
            s_systems.Remove(this);
            s_systems.Add(this);
        }

        protected virtual void OnDisable()
        {
            s_systems.Remove(this);
        }
    }
}
