using GameToolkit.Localization;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A form field with a label and one toggle per option; the data holds the list of chosen values.
/// </summary>
public abstract class GTFormBaseGroup<TElement, TOption> : GTFormBaseElementGeneric<TElement>
    where TElement : GTForm.GroupElement<TOption>
    where TOption : GTForm.OptionElement
{
    #region Design

    [Header("References")]
    public LocalizedTextBehaviour labelField;
    /// <summary>
    /// Its item prefab is a Toggle with a LocalizedTextBehaviour for the option's label.
    /// </summary>
    public GTPoolManagedList optionsList;

    #endregion

    #region Implementation

    private List<Toggle> toggles = new List<Toggle>();

    private IEnumerable<TOption> CheckedOptions => elementSetup.options.Where((option, i) => toggles[i].isOn);

    protected override void BuildSetup()
    {
        labelField.gameObject.SetActive(elementSetup.labelText != null);
        labelField.FormattedAsset = elementSetup.labelText;

        toggles.Clear();
        optionsList.SyncFully<TOption, Toggle>(elementSetup.options, i => i.value, (option, toggle) =>
        {
            toggle.GetComponentInChildren<LocalizedTextBehaviour>(true).FormattedAsset = option.labelText;
            toggle.interactable = !elementSetup.disabled;
            toggles.Add(toggle);
        });
    }

    public override void PutSelectablesInList(List<Selectable> selectables)
    {
        selectables.AddRange(toggles);
    }

    /// <summary>
    /// As in the picker field: a value is taken only when the data holds one, and the toggles are
    /// cleared otherwise only if resetOtherwise is set.
    /// </summary>
    public override void ReadDataFrom(GTForm.Data data, bool resetOtherwise)
    {
        if (data != null && data[elementSetup.variableName] != null)
        {
            SetValue(data[elementSetup.variableName]);
        }
        else if (resetOtherwise)
        {
            SetValue(new List<string>());
        }
    }

    private void SetValue(List<string> values)
    {
        for (int i = 0; i < toggles.Count; i++)
            toggles[i].isOn = values.Contains(elementSetup.options[i].value);
    }

    public override void WriteDataTo(GTForm.Data data)
    {
        data[elementSetup.variableName] = CheckedOptions.Select(option => option.value).ToList();
    }

    public override void CalculatePoints(ref int points)
    {
        points += CheckedOptions.Sum(option => option.points);
    }

    public override void Remove()
    {
        GTPool.removeCopy(this);
    }

    #endregion
}
