// Replacement for the third-party localization package (GameToolkit.Localization): a component
// that shows a text.
using UnityEngine;

namespace GameToolkit.Localization
{
    public class LocalizedTextBehaviour : MonoBehaviour
    {
        /// <summary>
        /// The text this shows.
        /// </summary>
        public GTFormattedLocalizedText FormattedAsset;
    }
}
