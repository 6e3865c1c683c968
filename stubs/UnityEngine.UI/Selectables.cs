// Stand-in for UnityEngine.UI's controls (Unity UI): Selectable, Button, Toggle, InputField, Dropdown and Slider
// hold their values and raise their events, as a person's clicks and typing do.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct Navigation
    {
        public Selectable selectOnUp;
        public Selectable selectOnDown;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Navigation navigation;

        public virtual void Select()
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        public string text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField] int m_Value;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        public int value
        {
            get { return m_Value; }
            set
            {
                value = Mathf.Clamp(value, 0, Mathf.Max(0, options.Count - 1));
                if (m_Value != value)
                {
                    m_Value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
        }

        public void AddOptions(List<string> newOptions)
        {
            newOptions.ForEach(o => options.Add(new OptionData(o)));
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] float m_Value;
        public float minValue;
        public float maxValue = 1;
        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>
        /// Unity rounds the value when wholeNumbers is set; this stub has no such option and keeps
        /// any float in range.
        /// </summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                if (m_Value != value)
                {
                    m_Value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
