/*
 * Singleton screen that browses a tree of picker options and returns one chosen value. ShowPicker
 * stores the callback and setup, then Pick and Open refresh the UI. Pick updates the picked value,
 * its breadcrumb path and its display. Open rebuilds the browse crumbs and the option list for the
 * opened item, or shows the top-level options when nothing is opened. Crumbs and rows call back
 * into Open and Pick, and a second pick of the same value within doubleClickTime accepts. Accept
 * passes the picked value to the callback before transitioning out, while Cancel only transitions
 * out.
 */
using GameToolkit;
using GameToolkit.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GTFormAdvancedPickerScreen : GTSingletonBehaviour<GTFormAdvancedPickerScreen>
{
    #region Design

    [Header("Localization")]
    public LocalizedText Label_OptionsRoot;
    public LocalizedText Label_AvailableSuboptions;

    [Header("References")]
    public GTPoolManagedList optionsList;
    public GTPoolManagedList pickedCrumbsList;
    public GTPoolManagedList browseCrumbsList;

    [Space(10)]
    public GameObject openedItemContainer;
    public GTFormAdvancedPickerItem openedItemDisplayer;

    public GTFormAdvancedPickerItem pickedItemDisplayer;

    [Space(10)]
    public GameObject acceptButton;
    public GameObject closeButton;
    public GameObject backButton;

    [Space(10)]
    public GameObject nothingSelectedIndicator;

    #endregion

    #region Properties
    /// <summary>
    /// Set by SetupPicker on each showing. Accept invokes it and Cancel does not, so cancelling
    /// leaves the caller's value unchanged.
    /// </summary>
    Action<string> onSelect;
    GTForm.AdvancedPickerElement setup;
    string originalItemValue;

    string pickedItemValue; // Keep this value unless back button is pressed
    string openedItemValue; // This value can be changed by navigation

    #endregion
    #region Implementation

    protected override void OnSingletonInitialize()
    {
        GTAnimate.EndTransitionOut(this);
    }

    private void Update()
    {
        // Escape is checked first and returns, so it wins over submit in the same frame. Neither
        // key is handled while a popup is active.
        if (!GTPopup.IsPopupActive() && GTInput.WantsToEscape())
        {
            Cancel();
            return;
        }

        if (!GTPopup.IsPopupActive() && GTInput.WantsToSubmit())
        {
            Accept();
        }
    }

    public static bool IsShowingPicker()
    {
        return I.gameObject.activeSelf;
    }


    public static void ShowPicker(GTForm.AdvancedPickerElement setup, string current, Action<string> onSelect)
    {
        I.SetupPicker(setup, current, onSelect);
    }

    private void SetupPicker(GTForm.AdvancedPickerElement setup, string current, Action<string> onSelect)
    {
        GTAnimate.PlayTransitionIn(this);

        this.onSelect = onSelect;
        this.setup = setup;
        this.originalItemValue = current;
        this.openedItemValue = current;

        // Resetting the click time makes the Pick call below count as a fresh click, so a value
        // left over from an earlier showing does not trigger an immediate accept.
        lastPickTime = 0;

        // Check if has suboptions
        if (!string.IsNullOrEmpty(current))
        {
            // A leaf value is shown inside its parent's list, among its siblings. An item with
            // suboptions is opened itself, and a top-level leaf has no parent, so the root list
            // opens.
            var currentElement = setup.optionElementMapper[current];
            if (currentElement.suboptions.Count == 0)
                this.openedItemValue = currentElement.parentOption?.optionValue;
        }

        // Pick
        Pick(current);
    }

    private string GetParent(string ofItemWithValue)
    {
        var element = setup.optionElementMapper[ofItemWithValue];
        var parent = element.parentOption;
        return parent?.optionValue;
    }

    private GTFormattedLocalizedText GetDescription(string value)
    {
        return setup.optionElementMapper[value].descriptionText;
    }

    private GTFormattedLocalizedText GetTitle(string value)
    {
        if (string.IsNullOrEmpty(value))
            return Label_OptionsRoot;
        return setup.optionElementMapper[value].labelText;
    }


    /// <summary>
    /// Walks up the parents and adds each one; the top level yields null, which is stored as "" and
    /// titled as the root. For C under B under A this gives ["", "A", "B"], or ["A", "B"] without
    /// the root; an empty fromValue gives an empty list.
    /// </summary>
    private List<string> GetParentCrumbs(string fromValue, bool includeRoot = true)
    {
        List<string> crumbs = new List<string>();
        string itemvalue = fromValue;
        while (!string.IsNullOrEmpty(itemvalue))
        {
            itemvalue = GetParent(itemvalue);
            if (includeRoot || !string.IsNullOrEmpty(itemvalue))
                crumbs.Add(itemvalue ?? "");
        }
        crumbs.Reverse();
        return crumbs;
    }



    public void Pick(string pickedItemValue)
    {
        // Uses unscaled real time, so double-click detection is not affected by Time.timeScale.
        var timeSincePreviousClick = Time.realtimeSinceStartup - lastPickTime;
        lastPickTime = Time.realtimeSinceStartup;

        if (pickedItemValue == this.pickedItemValue && timeSincePreviousClick < doubleClickTime)
        {
            Accept();
            return;
        }

        this.pickedItemValue = pickedItemValue;
        if (string.IsNullOrEmpty(pickedItemValue))
        {
            this.nothingSelectedIndicator.SetActive(true);
            this.acceptButton.SetActive(false);
            this.pickedItemDisplayer.gameObject.SetActive(false);
        }
        else
        {
            this.nothingSelectedIndicator.SetActive(false);
            this.acceptButton.SetActive(true);
            this.pickedItemDisplayer.gameObject.SetActive(true);

            var pickedItemObject = setup.optionElementMapper[pickedItemValue];
            var crumbs = GetParentCrumbs(pickedItemValue, false);
            pickedCrumbsList.SyncFully<string, GTFormAdvancedPickerCrumb>(crumbs, i => i, (value, crumb) =>
            {
                crumb.Setup(value, GetTitle(value));
            });

            pickedItemDisplayer.SetupDisplayer(pickedItemValue, pickedItemObject.labelText, pickedItemObject.descriptionText);
        }
        // Re-opening the current view refreshes the rows so their picked indicators match the new
        // value.
        Open(this.openedItemValue);
    }

    public void Open(string openedItemValue)
    {
        this.openedItemValue = openedItemValue;
        var crumbs = GetParentCrumbs(openedItemValue, true);
        List<GTForm.AdvancedPickerOptionElement> currentList;

        // With the root included, any non-empty value yields at least one crumb, so an empty list
        // means the top level is being shown.
        if (crumbs.Count > 0)
        {
            var openedItemObject = setup.optionElementMapper[openedItemValue];
            this.backButton.SetActive(true);

            // Crumbs
            browseCrumbsList.SyncFully<string, GTFormAdvancedPickerCrumb>(crumbs, i => i, (value, crumb) =>
            {
                crumb.Setup(value, GetTitle(value));
            });

            // Current opened
            this.openedItemContainer.SetActive(true);
            // The opened item is offered with openable false, so it shows a pick button and can be
            // chosen even though it has suboptions.
            openedItemDisplayer.SetupPickable(openedItemValue, openedItemObject.labelText, openedItemObject.descriptionText, null, pickedItemValue == openedItemValue, false);

            currentList = setup.optionElementMapper[openedItemValue].suboptions;
        }
        else
        {
            this.backButton.SetActive(false);
            browseCrumbsList.Clear();
            this.openedItemContainer.SetActive(false);
            currentList = setup.subelements;
        }

        optionsList.SyncFully<GTForm.AdvancedPickerOptionElement, GTFormAdvancedPickerItem>(currentList, i => i.optionValue, (option, item) =>
        {
            GTFormattedLocalizedText subtext = null;
            // Counts every descendant, not only direct children. For example, two children where
            // one has three of its own gives 5, and any count above zero makes the row openable.
            int totalSuboptionsCount = CalculateTotalSuboptionsCount(option);
            if (totalSuboptionsCount > 0)
            {
                subtext = Label_AvailableSuboptions.Format(totalSuboptionsCount.ToString());
            }

            item.SetupPickable(option.optionValue, option.labelText, option.descriptionText, subtext, pickedItemValue == option.optionValue, totalSuboptionsCount > 0);
        });

    }

    public void Back()
    {
        // At the top level there is nothing to go back to. From a top-level item the parent is
        // null, which opens the root list.
        if (string.IsNullOrEmpty(openedItemValue))
            return;
        var parent = GetParent(openedItemValue);
        Open(parent);
    }

    private int CalculateTotalSuboptionsCount(GTForm.AdvancedPickerOptionElement option)
    {
        return option.suboptions.Count + option.suboptions.Sum(i => CalculateTotalSuboptionsCount(i));
    }


    public void Accept()
    {
        // The picked value is passed on as it is, which includes null or empty when nothing is
        // selected.
        this.onSelect?.Invoke(this.pickedItemValue);
        GTAnimate.PlayTransitionOut(this);
    }

    public void Cancel()
    {
        GTAnimate.PlayTransitionOut(this);
    }

    #endregion

    #region UI

    [Header("Settings")]
    public float doubleClickTime = 0.5f;

    #endregion

    private float lastPickTime = 0;
}
