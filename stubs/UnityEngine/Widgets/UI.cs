// Stand-in for Unity's UI widgets: state only, no rendering or layout.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    // Pointer events reach a UI object only while every canvas above it is enabled.
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Graphic's own members here are its colour (white by default) and a Describe text; Image and
    /// Text below inherit both.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;

        public override string Describe()
        {
            return Describing.Join(base.Describe(), "color=" + color);
        }
    }

    public class Image : Graphic
    {
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public override string Describe()
        {
            string s = Describing.Join(base.Describe(), "sprite=" + Describing.Name(sprite));
            if (m_FillAmount != 1f)
            {
                s += " fillAmount=" + Describing.Num(m_FillAmount);
            }
            return s;
        }
    }

    // Clips its children's graphics in Unity; here only a marker.
    public class Mask : MonoBehaviour
    {
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public override string Describe()
        {
            return Describing.Join(base.Describe(), "text=" + Describing.Quote(m_Text));
        }
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>
        /// Invokes onClick on every click in this stub, unlike Unity, whose Button ignores clicks
        /// other than the left button and clicks while it is inactive or not interactable.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            onClick.Invoke();
        }

        public override string Describe()
        {
            return Describing.Join(base.Describe(), "onClick=" + onClick.ListenerCount + " listener(s)");
        }
    }

    public class Slider : MonoBehaviour
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_MinValue = 0f;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers = false;
        [SerializeField] private float m_Value = 0f;

        // Changing the range or wholeNumbers clamps the value again (and reports it if it moved).
        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                m_MinValue = value;
                Set(m_Value);
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                Set(m_Value);
            }
        }

        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set
            {
                m_WholeNumbers = value;
                Set(m_Value);
            }
        }

        public virtual float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        protected virtual void Set(float input)
        {
            float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_WholeNumbers)
            {
                newValue = Mathf.Round(newValue);
            }
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            onValueChanged.Invoke(newValue);
        }

        public override string Describe()
        {
            return Describing.Join(base.Describe(), "value=" + Describing.Num(m_Value) + " min=" + Describing.Num(m_MinValue)
                + " max=" + Describing.Num(m_MaxValue) + " wholeNumbers=" + m_WholeNumbers);
        }
    }

    public class InputField : MonoBehaviour
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string m_Text = "";

        // onEndEdit comes only from typing.
        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        // Focus only matters for a real keyboard; typed commands set the text directly.
        public void ActivateInputField()
        {
        }

        public override string Describe()
        {
            return Describing.Join(base.Describe(), "text=" + Describing.Quote(m_Text));
        }
    }
}
