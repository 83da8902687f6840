// Stand-in for TextMesh Pro's dropdown (TMPro.TMP_Dropdown): options, the chosen value and its event; no popup list. Not TMP's code.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class OptionData
        {
            public string text;
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        int m_Value;

        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value)
                    return;
                // The value is not clamped to the option indexes here. TMP clamps it and refreshes
                // the shown caption.
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }

        public void SetValueWithoutNotify(int input) => m_Value = input;

        public virtual void OnPointerClick(PointerEventData eventData) { }
    }
}
