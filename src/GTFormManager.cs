/*
 * A singleton holding the label for an empty selection; its initialization does nothing.
 */
using GameToolkit.Localization;
using UnityEngine;

public class GTFormManager : GTSingletonBehaviour<GTFormManager>
{
    [Header("Localization")]
    public LocalizedText Label_NothingSelected;

    protected override void OnSingletonInitialize()
    {
    }
}
