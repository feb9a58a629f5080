// Stand-in for TextMesh Pro's texts, font asset and dropdown: state only, no rendering or layout.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    // The base of data assets (here only the TextMesh Pro font asset).
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }
}

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
    }

    public abstract class TMP_Text : Graphic
    {
        [SerializeField] private string m_text = "";

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        public TMP_FontAsset font { get; set; }

        public override string Describe()
        {
            string s = Describing.Join(base.Describe(), "text=" + Describing.Quote(m_text));
            if (font != null)
            {
                s += " font=" + Describing.Name(font);
            }
            return s;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_Dropdown : MonoBehaviour
    {
        [Serializable]
        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public OptionData(string text, Sprite image)
            {
                this.text = text;
                this.image = image;
            }

            public string text { get; set; }
            public Sprite image { get; set; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField] private int m_Value;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();

        // The caption shows the chosen option; in Unity these point at child objects of the dropdown.
        public TMP_Text captionText { get; set; }
        public Image captionImage { get; set; }

        // The text of the list's item template (the list itself is never shown here).
        public TMP_Text itemText { get; set; }

        public List<OptionData> options
        {
            get { return m_Options; }
        }

        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        // Clamped to the options; reported only when it changes.
        public int value
        {
            get { return m_Value; }
            set
            {
                int newValue = Math.Max(0, Math.Min(value, m_Options.Count - 1));
                if (newValue == m_Value)
                {
                    return;
                }
                m_Value = newValue;
                RefreshShownValue();
                onValueChanged.Invoke(m_Value);
            }
        }

        public void AddOptions(List<OptionData> options)
        {
            m_Options.AddRange(options);
            RefreshShownValue();
        }

        public void AddOptions(List<string> options)
        {
            AddOptions(options.ConvertAll(text => new OptionData(text)));
        }

        // Empties the list and sets the value back to 0 without reporting it.
        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            OptionData data = m_Options.Count > 0 ? m_Options[m_Value] : null;
            captionText.text = data != null ? data.text : "";
            captionImage.sprite = data != null ? data.image : null;
            captionImage.enabled = captionImage.sprite != null;
        }

        public override string Describe()
        {
            List<string> texts = new List<string>();
            foreach (OptionData option in m_Options)
            {
                texts.Add(option.text);
            }
            return Describing.Join(base.Describe(), "value=" + m_Value + " caption=" + Describing.Quote(captionText.text)
                + " options=[" + string.Join(", ", texts) + "]");
        }
    }
}
