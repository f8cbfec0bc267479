using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A form, with the types that describe its elements and hold its data.
/// </summary>
public class GTForm : MonoBehaviour
{
    /// <summary>
    /// The form's values by variable name; a name never written reads null.
    /// </summary>
    public class Data
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public dynamic this[string variableName]
        {
            get
            {
                object value;
                return values.TryGetValue(variableName, out value) ? value : null;
            }
            set { values[variableName] = value; }
        }
    }

    [System.Serializable]
    public class BaseElement
    {
        public string variableName;
        public GTFormattedLocalizedText labelText;
        public bool disabled;
    }

    [System.Serializable]
    public class AdvancedPickerOptionElement
    {
        public string optionValue;
        public GTFormattedLocalizedText labelText;
        public GTFormattedLocalizedText descriptionText;
        public List<AdvancedPickerOptionElement> suboptions = new List<AdvancedPickerOptionElement>();
        [System.NonSerialized] public AdvancedPickerOptionElement parentOption;
    }

    [System.Serializable]
    public class AdvancedPickerElement : BaseElement
    {
        /// <summary>
        /// The top-level options.
        /// </summary>
        public List<AdvancedPickerOptionElement> subelements = new List<AdvancedPickerOptionElement>();
        private Dictionary<string, AdvancedPickerOptionElement> mapper;

        /// <summary>
        /// Every option of the tree by its value, with parentOption set; built from the tree on first use.
        /// </summary>
        public Dictionary<string, AdvancedPickerOptionElement> optionElementMapper
        {
            get
            {
                if (mapper == null)
                {
                    mapper = new Dictionary<string, AdvancedPickerOptionElement>();
                    MapOptions(subelements, null);
                }
                return mapper;
            }
        }

        private void MapOptions(List<AdvancedPickerOptionElement> options, AdvancedPickerOptionElement parent)
        {
            foreach (var option in options)
            {
                option.parentOption = parent;
                mapper[option.optionValue] = option;
                MapOptions(option.suboptions, option);
            }
        }
    }

    [System.Serializable]
    public class OptionElement
    {
        public string value;
        public GTFormattedLocalizedText labelText;
        /// <summary>
        /// Added to the form's points when the option is chosen.
        /// </summary>
        public int points;
    }

    [System.Serializable]
    public class GroupElement<TOption> : BaseElement
    {
        public List<TOption> options = new List<TOption>();
    }

    [System.Serializable]
    public class CheckboxesElement : GroupElement<CheckboxOptionElement>
    {
    }

    [System.Serializable]
    public class CheckboxOptionElement : OptionElement
    {
    }
}
