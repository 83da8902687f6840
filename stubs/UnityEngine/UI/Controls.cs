// Stand-in for Unity's UI (UnityEngine.UI): Button, Toggle, Slider, InputField, ScrollRect. Not Unity's code.
using System;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        private void Press()
        {
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) Press();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();
            if (!IsActive() || !IsInteractable()) return;
            DoStateTransition(SelectionState.Pressed, false);
            StartCoroutine(OnFinishSubmit());
        }

        private IEnumerator OnFinishSubmit()
        {
            for (float elapsed = 0f; elapsed < colors.fadeDuration; elapsed += Time.unscaledDeltaTime) yield return null;
            DoStateTransition(currentSelectionState, false);
        }
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn { get => m_IsOn; set => Set(value, true); }

        public ToggleGroup group { get => m_Group; set => m_Group = value; }

        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        /// <summary>
        /// Turning a grouped toggle off always sticks here, unlike Unity, which turns it back on
        /// when the group disallows switching off and no other toggle is on.
        /// </summary>
        internal void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (value && m_Group != null) m_Group.TurnOthersOff(this, sendCallback);
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }

        // A toggle that is on in a group stays on when clicked, unless the group lets all be off.
        private void InternalToggle()
        {
            if (IsActive() && IsInteractable() && !(m_IsOn && m_Group != null && !m_Group.allowSwitchOff)) isOn = !isOn;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) InternalToggle();
        }

        public virtual void OnSubmit(BaseEventData eventData) => InternalToggle();
    }

    // The toggles under it that name it as their group: one on turns the others off.
    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;

        internal void TurnOthersOff(Toggle on, bool sendCallback)
        {
            // Members are found among the group's children here, while Unity's ToggleGroup tracks
            // the toggles registered to it wherever they sit.
            foreach (Toggle toggle in GetComponentsInChildren<Toggle>(true))
                if (toggle != on && toggle.group == this) toggle.Set(false, sendCallback);
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private RectTransform m_FillRect;
        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public RectTransform fillRect { get => m_FillRect; set => m_FillRect = value; }
        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public float minValue { get => m_MinValue; set { if (m_MinValue != value) { m_MinValue = value; Set(m_Value); } } }
        public float maxValue { get => m_MaxValue; set { if (m_MaxValue != value) { m_MaxValue = value; Set(m_Value); } } }
        public bool wholeNumbers { get => m_WholeNumbers; set { if (m_WholeNumbers != value) { m_WholeNumbers = value; Set(m_Value); } } }
        public virtual float value { get => wholeNumbers ? MathF.Round(m_Value) : m_Value; set => Set(value); }

        public virtual void SetValueWithoutNotify(float input) => Set(input, false);

        protected override void OnEnable()
        {
            base.OnEnable();
            Set(m_Value, false);
        }

        /// <summary>
        /// Set never moves fillRect here, unlike Unity, which resizes the fill to match the value.
        /// </summary>
        protected virtual void Set(float input, bool sendCallback = true)
        {
            float newValue = Mathf.Clamp(input, minValue, maxValue);
            if (wholeNumbers) newValue = MathF.Round(newValue);
            if (m_Value == newValue) return;
            m_Value = newValue;
            if (sendCallback) m_OnValueChanged.Invoke(newValue);
        }
    }

    /// <summary>
    /// Empty here, unlike Unity's InputField, which holds text and its editing events.
    /// </summary>
    public class InputField : Selectable
    {
    }

    // Holds its parts and scroll position; content is not moved (no layout here).
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content, viewport;
        public float verticalNormalizedPosition { get; set; } = 1f;
    }
}
