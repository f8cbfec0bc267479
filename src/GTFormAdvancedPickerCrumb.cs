/*
 * Breadcrumb button for the advanced picker: Setup stores an option value and shows its title, and
 * pressing it opens the picker screen at that value.
 */
using GameToolkit.Localization;
using UnityEngine;

public class GTFormAdvancedPickerCrumb : MonoBehaviour
{
    #region Design

    public LocalizedTextBehaviour title;
    private string itemValue;

    #endregion

    #region Implementation

    public void Setup(string itemValue, GTFormattedLocalizedText title)
    {
        this.title.FormattedAsset = title;
        this.itemValue = itemValue;
    }

    public void OnPress()
    {
        GTFormAdvancedPickerScreen.I.Open(itemValue);
    }


    #endregion
}
