// Stands in for UnityEngine.UI.Button: a control whose click (while active and interactable) runs its onClick listeners.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            // the pressed button becomes the selected object, as on the engine's pointer down
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
            m_OnClick.Invoke();
        }
    }
}
