// Replacement for the third-party localization package (GameToolkit.Localization), which no registry
// serves: a text asset holding one text, with no languages.
using UnityEngine;

namespace GameToolkit.Localization
{
    public class LocalizedText : ScriptableObject
    {
        public string value;

        /// <summary>
        /// The text with {0}, {1}... filled from the arguments.
        /// </summary>
        public GTFormattedLocalizedText Format(params object[] arguments) => new GTFormattedLocalizedText(this, arguments);

        public override string ToString() => value;
    }
}
