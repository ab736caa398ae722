// Stand-in for UnityEngine.UI.Selectable, Button, Toggle, Slider and InputField (Unity UI), written from the game's calls.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Image m_Image = null; // set by a prefab's data

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // The target graphic; when unset, the Image on the same object (the editor's default).
        public Image image
        {
            get { return m_Image != null ? m_Image : GetComponent<Image>(); }
        }

        public bool IsInteractable()
        {
            return m_Interactable;
        }

        // Selection only moves keyboard/pad focus, which nothing here reads.
        public void Select()
        {
        }
    }

    // A tap runs onClick while the button is active and interactable.
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable())
                m_OnClick.Invoke();
        }
    }

    // Setting isOn to a new value runs onValueChanged; a tap flips it.
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable())
                isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] private float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        // Focus and the on-screen keyboard are not simulated: text arrives by setting text.
        public void ActivateInputField()
        {
        }
    }
}
