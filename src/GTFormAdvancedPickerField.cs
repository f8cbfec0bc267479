/*
 * Form element for an advanced picker. It shows the current choice as a path on a button and, when
 * pressed, hands its setup, current value and SetValue callback to the picker screen singleton.
 * Values move between the form data and this element through ReadDataFrom and WriteDataTo, keyed
 * by the setup's variableName.
 */
using GameToolkit.Localization;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GTFormAdvancedPickerField : GTFormBaseElementGeneric<GTForm.AdvancedPickerElement>
{
    #region Design

    [Header("Localization")]
    public LocalizedText Label_PleaseSelect;

    [Header("References")]
    public LocalizedTextBehaviour labelField;
    public LocalizedTextBehaviour buttonField;
    public Button button;

    #endregion

    #region Implementation

    public override void PutSelectablesInList(List<Selectable> selectables)
    {
        selectables.Add(button);
    }

    /// <summary>
    /// If the data has no entry and resetOtherwise is false, the current value is kept. If
    /// resetOtherwise is true, the value is cleared to nothing selected.
    /// </summary>
    public override void ReadDataFrom(GTForm.Data data, bool resetOtherwise)
    {
        if (data != null && data[elementSetup.variableName] != null)
        {
            SetValue(data[elementSetup.variableName]);
        }
        else if (resetOtherwise)
        {
            SetValue(null);
        }
    }

    string value;

    public override void WriteDataTo(GTForm.Data data)
    {
        data[elementSetup.variableName] = value;
    }

    /// <summary>
    /// Picker choices add nothing to the form's points.
    /// </summary>
    public override void CalculatePoints(ref int points)
    {
    }

    protected override void BuildSetup()
    {
        labelField.gameObject.SetActive(elementSetup.labelText != null);
        labelField.FormattedAsset = elementSetup.labelText;
        // The button reads Label_PleaseSelect until a value is read in or picked.
        buttonField.FormattedAsset = Label_PleaseSelect;

        button.transition = Selectable.Transition.ColorTint;
        button.interactable = !elementSetup.disabled;
    }

    public override void Remove()
    {
        GTPool.removeCopy(this);
    }

    /// <summary>
    /// Builds the label from the chosen option up through its parents, then reverses it. An option
    /// "Cat" under "Pets" under "Animals" therefore shows "Animals &gt; Pets &gt; Cat".
    /// </summary>
    private void SetValue(string value)
    {
        this.value = value;

        if (value != null)
        {
            List<string> textlist = new List<string>();
            var option = elementSetup.optionElementMapper[value];
            textlist.Add(option.labelText.ToString());
            for (var parent = option.parentOption; parent != null; parent = parent.parentOption)
            {
                textlist.Add(parent.labelText.ToString());
            }
            textlist.Reverse();

            buttonField.FormattedAsset = string.Join(" > ", textlist);
        }
        else
        {
            buttonField.FormattedAsset = GTFormManager.I.Label_NothingSelected;
        }
    }

    #endregion
    #region UI

    public void OnPress()
    {
        GTFormAdvancedPickerScreen.ShowPicker(elementSetup, value, SetValue);
    }

    #endregion
}
