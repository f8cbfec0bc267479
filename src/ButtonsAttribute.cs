using UnityEngine;

/// <summary>
/// Inspector buttons on a ButtonsContainer field, given as label and method name pairs; pressing a
/// button calls the named method on the object.
/// </summary>
public class ButtonsAttribute : PropertyAttribute
{
    public readonly bool compact;
    public readonly string[] labelsAndMethods;

    public ButtonsAttribute(string[] labelsAndMethods) : this(false, labelsAndMethods)
    {
    }

    public ButtonsAttribute(bool compact, string[] labelsAndMethods)
    {
        this.compact = compact;
        this.labelsAndMethods = labelsAndMethods;
    }
}
