// Stands in for UnityEngine.UI.Selectable, Button and Toggle: hold their state; a pointer click
// (ExecuteEvents.pointerClickHandler) presses them as in Unity when active and interactable.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        protected bool IsPressable() { return enabled && gameObject.activeInHierarchy && interactable; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsPressable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool mIsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        // Setting a new value calls onValueChanged with it.
        public bool isOn
        {
            get { return mIsOn; }
            set
            {
                if (mIsOn == value) return;
                mIsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsPressable()) isOn = !isOn;
        }
    }
}
