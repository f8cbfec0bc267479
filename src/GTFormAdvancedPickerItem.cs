/*
 * List row for the advanced picker screen, set up either as a pickable option or as a read-only
 * display of one item. Its open and pick buttons forward the stored option value to the screen
 * singleton.
 */
using GameToolkit.Localization;
using UnityEngine;

public class GTFormAdvancedPickerItem : MonoBehaviour
{
    #region Design

    public LocalizedTextBehaviour title;
    public LocalizedTextBehaviour description;
    public LocalizedTextBehaviour subtext;
    public GameObject selectedIndicator;
    public GameObject openButton;
    public GameObject pickButton;
    private string itemValue;

    #endregion

    #region Implementation

    /// <summary>
    /// Openable rows show the open button instead of the pick button, so an option with suboptions
    /// is navigated into from the list instead of being picked. A null subtext hides the subtext
    /// line.
    /// </summary>
    public void SetupPickable(string itemValue, GTFormattedLocalizedText title, GTFormattedLocalizedText description, GTFormattedLocalizedText subtext, bool isPicked, bool openable)
    {
        this.itemValue = itemValue;
        this.title.FormattedAsset = title;
        this.description.FormattedAsset = description;
        this.subtext.FormattedAsset = subtext;
        this.subtext.gameObject.SetActive(subtext != null);

        selectedIndicator.SetActive(isPicked);
        openButton.SetActive(openable);
        pickButton.SetActive(!openable);
    }

    /// <summary>
    /// Display mode hides every button, the selected indicator and the subtext, leaving only the
    /// title and description.
    /// </summary>
    public void SetupDisplayer(string itemValue, GTFormattedLocalizedText title, GTFormattedLocalizedText description)
    {
        this.itemValue = itemValue;
        this.title.FormattedAsset = title;
        this.description.FormattedAsset = description;

        selectedIndicator.SetActive(false);
        openButton.SetActive(false);
        this.pickButton.SetActive(false);

        subtext.gameObject.SetActive(false);
    }

    public void OnOpenPress()
    {
        GTFormAdvancedPickerScreen.I.Open(itemValue);
    }

    public void OnPickPress()
    {
        GTFormAdvancedPickerScreen.I.Pick(itemValue);
    }

    #endregion
}
