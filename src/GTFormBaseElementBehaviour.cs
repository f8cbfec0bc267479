using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The base of the form's fields.
/// </summary>
public abstract class GTFormBaseElementBehaviour : MonoBehaviour
{
    public GTForm parentForm;

    public abstract void Setup(GTForm parentForm, GTForm.BaseElement elementSetup, GTFormBaseElementBehaviour parentElement = null);

    /// <summary>
    /// Builds the field's view from its element.
    /// </summary>
    protected abstract void BuildSetup();

    public abstract void PutSelectablesInList(List<Selectable> selectables);

    public abstract void ReadDataFrom(GTForm.Data data, bool resetOtherwise);

    public abstract void WriteDataTo(GTForm.Data data);

    public abstract void CalculatePoints(ref int points);

    /// <summary>
    /// Returns the field to the pool.
    /// </summary>
    public abstract void Remove();
}
