/*
 * Typed base for form elements. Setup records the form and parent element, casts the element setup
 * to T, and then calls BuildSetup so subclasses build from the typed data.
 */
using UnityEngine;

public abstract class GTFormBaseElementGeneric<T> : GTFormBaseElementBehaviour where T: GTForm.BaseElement
{
    public T elementSetup;
    public GTFormBaseElementBehaviour parentElement;

    [Buttons(new[] { "Setup", "BuildSetup" })]
    public ButtonsContainer debug;

    public override void Setup(GTForm parentForm, GTForm.BaseElement elementSetup, GTFormBaseElementBehaviour parentElement = null)
    {
        this.parentForm = parentForm;
        this.elementSetup = (T)elementSetup;
        this.parentElement = parentElement;
        BuildSetup();
    }
}
