/// <summary>
/// Checkbox group element whose behaviour comes entirely from GTFormBaseGroup.
/// </summary>
public class GTFormCheckboxes : GTFormBaseGroup<GTForm.CheckboxesElement, GTForm.CheckboxOptionElement>
{
    #region Design

    #endregion

    #region Implementation

    #endregion
}
