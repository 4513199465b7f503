// Stands in for UnityEngine.EventSystems.EventSystem: the scene's UI event hub (current, the selected object, whether a pointer is over the UI);
// with its input module's part, a tap released over a UI element clicks the nearest click handler at or above it,
// and a press that moves past the drag threshold drags the nearest drag handler under the press instead.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_systems = new List<EventSystem>();

        // the engine's default pixelDragThreshold
        const float DragThreshold = 10f;

        GameObject m_currentSelected;
        GameObject m_dragged;
        PointerEventData m_drag;
        Vector2 m_pressPosition;
        bool m_dragging;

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

        // the top UI graphic under a screen point
        internal static UI.Graphic RaycastUI(Vector2 screenPosition)
        {
            List<UI.Graphic> hits = Hits(screenPosition);
            return hits.Count > 0 ? hits[0] : null;
        }

        // the UI graphics under the pointer's point, the one a tap hits first
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            foreach (UI.Graphic g in Hits(eventData.position)) raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
        }

        // the UI graphics under a screen point: the screen overlay's over the canvases a camera renders,
        // then the highest canvas sorting order first, then the last drawn
        static List<UI.Graphic> Hits(Vector2 screenPosition)
        {
            var hits = new List<UI.Graphic>();
            foreach (UI.Graphic g in FindObjectsOfType<UI.Graphic>())
            {
                if (g.raycastTarget && g.IsActive() && g.Contains(screenPosition)) hits.Insert(0, g);
            }
            return hits.Select(g => new { g, canvas = g.GetComponentInParent<Canvas>() })
                .OrderByDescending(h => h.canvas == null || h.canvas.worldCamera == null)
                .ThenByDescending(h => h.canvas != null ? h.canvas.sortingOrder : 0)
                .Select(h => h.g).ToList();
        }



        void Update()
        {
            if (current != this)
            {
                return;
            }
            Vector2 position = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                // the drag handler under the press, and the camera of its canvas
                UI.Graphic pressed = RaycastUI(position);
                Canvas canvas = pressed != null ? pressed.GetComponentInParent<Canvas>() : null;
                m_drag = new PointerEventData(this) { position = position, pressEventCamera = canvas != null ? canvas.worldCamera : null };
                m_pressPosition = position;
                m_dragged = pressed != null ? ExecuteEvents.GetEventHandler<IDragHandler>(pressed.gameObject) : null;
                m_dragging = false;
            }
            // a press that moves past the threshold begins a drag, which each move after goes on with
            else if (Input.GetMouseButton(0) && m_dragged != null && InputFeed.s_delta != Vector2.zero)
            {
                m_drag.position = position;
                if (!m_dragging && (position - m_pressPosition).sqrMagnitude >= DragThreshold * DragThreshold)
                {
                    m_dragging = true;
                    Execute<IBeginDragHandler>(m_dragged, h => h.OnBeginDrag(m_drag));
                }
                if (m_dragging) Execute<IDragHandler>(m_dragged, h => h.OnDrag(m_drag));
            }
            if (!Input.GetMouseButtonUp(0))
            {
                return;
            }
            if (m_dragging)
            {
                // the release ends the drag and clicks nothing
                m_dragging = false;
                Execute<IEndDragHandler>(m_dragged, h => h.OnEndDrag(m_drag));
                return;
            }
            UI.Graphic hit = RaycastUI(position);
            GameObject clicked = hit != null ? ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit.gameObject) : null;
            if (clicked != null)
            {
                m_currentSelected = clicked;
                clicked.GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData(this));
            }
        }

        // to each active handler of the event on the object
        static void Execute<T>(GameObject target, System.Action<T> send)
        {
            foreach (T handler in target.GetComponents<T>())
            {
                if (((Behaviour)(object)handler).isActiveAndEnabled) send(handler);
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
