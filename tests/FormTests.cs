/*
 * Tests the advanced picker field, its picker screen and a checkbox group against the example
 * scene, which SceneTest builds for each test and tears down afterwards. The field reads and
 * writes the "food" entry of a GTForm.Data and shows the picked option's path. The screen opens
 * from the field's press, browses levels through rows and crumbs, and keeps its pick apart from
 * the field until it accepts. Checkboxes map a list of option keys to toggles and back.
 */
using System.Collections.Generic;
using System.Linq;
using GameToolkit.Localization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FormTests : SceneTest
{
    GTFormAdvancedPickerField Field => scene.pickerField;
    GTFormAdvancedPickerScreen Screen => scene.pickerScreen;
    /// <summary>
    /// Unlike Text below, this has no null check, so the button's text asset must already be
    /// formatted when it is read.
    /// </summary>
    string FieldText => Field.buttonField.FormattedAsset.ToString();

    /// <summary>
    /// The null-conditional makes a behaviour with no formatted asset yield null instead of
    /// throwing.
    /// </summary>
    static string Text(LocalizedTextBehaviour behaviour) => behaviour.FormattedAsset?.ToString();

    [Fact]
    public void PickerFieldReadsWritesAndShowsThePath()
    {
        // Before any data is read, the label shows and the button offers the placeholder prompt.
        Assert.True(Field.labelField.gameObject.activeSelf);
        Assert.Equal("Favourite food", Text(Field.labelField));
        Assert.Equal("Please select", FieldText);
        Assert.True(Field.button.interactable);

        var data = new GTForm.Data();
        Assert.Null(data["food"]);
        data["food"] = "lemon";
        Field.ReadDataFrom(data, false);
        Assert.Equal("Fruit > Citrus > Lemon", FieldText);
        // With the flag false, data lacking the key leaves the current pick in place.
        Field.ReadDataFrom(new GTForm.Data(), false);
        Assert.Equal("Fruit > Citrus > Lemon", FieldText);
        var written = new GTForm.Data();
        Field.WriteDataTo(written);
        Assert.Equal("lemon", written["food"]);

        // With the flag true, a null data set clears the pick, and the field shows its empty text.
        Field.ReadDataFrom(null, true);
        Assert.Equal("Nothing selected", FieldText);
        Field.WriteDataTo(written);
        // A cleared field still writes the key, with a null value.
        Assert.Null(written["food"]);

        int points = 3;
        // The picker adds nothing to the running points total, so 3 stays 3.
        Field.CalculatePoints(ref points);
        Assert.Equal(3, points);
        var selectables = new List<Selectable>();
        Field.PutSelectablesInList(selectables);
        Assert.Equal(new Selectable[] { Field.button }, selectables);

        // A null label hides the label object, and a disabled element makes the button
        // non-interactive, once Setup runs on a copy.
        scene.pickerElement.labelText = null;
        scene.pickerElement.disabled = true;
        var pooled = GTPool.placeCopy(Field, scene.form.gameObject);
        pooled.Setup(scene.form, scene.pickerElement);
        Assert.False(pooled.labelField.gameObject.activeSelf);
        Assert.False(pooled.button.interactable);
        // Remove deactivates the copy and returns it to the pool, so the next placeCopy hands back
        // the same instance.
        pooled.Remove();
        Assert.False(pooled.gameObject.activeSelf);
        Assert.Same(pooled, GTPool.placeCopy(Field, scene.form.gameObject));
    }

    /// <summary>
    /// GetComponentsInChildren without includeInactive skips deactivated pooled rows, so only the
    /// rows of the shown level count.
    /// </summary>
    GTFormAdvancedPickerItem[] Rows => Screen.optionsList.GetComponentsInChildren<GTFormAdvancedPickerItem>();

    /// <summary>
    /// Single throws when no row or more than one row has the title, so a missing or repeated
    /// option fails the test at once.
    /// </summary>
    GTFormAdvancedPickerItem Row(string title) => Rows.Single(r => Text(r.title) == title);

    /// <summary>
    /// Children are walked in sibling order and inactive ones are dropped, because pooled crumbs
    /// stay parented after removal.
    /// </summary>
    string[] Crumbs(GTPoolManagedList list) => Enumerable.Range(0, list.transform.childCount).Select(i => list.transform.GetChild(i))
        .Where(c => c.gameObject.activeSelf).Select(c => Text(c.GetComponent<GTFormAdvancedPickerCrumb>().title)).ToArray();

    [Fact]
    public void PickerScreenBrowsesPicksAndAccepts()
    {
        scene.Start();
        Assert.False(GTFormAdvancedPickerScreen.IsShowingPicker());
        Field.OnPress();
        Assert.True(GTFormAdvancedPickerScreen.IsShowingPicker());
        // At the top level with nothing picked, there are no back button, no crumbs and no accept
        // button.
        Assert.False(Screen.backButton.activeSelf);
        Assert.Empty(Crumbs(Screen.browseCrumbsList));
        Assert.True(Screen.nothingSelectedIndicator.activeSelf);
        Assert.False(Screen.acceptButton.activeSelf);
        Assert.Equal(new[] { "Fruit", "Vegetable", "Water" }, Rows.Select(r => Text(r.title)));
        // An option with children shows a count of suboptions and an open button. A leaf hides its
        // subtext and offers a pick button instead.
        Assert.Equal("4 suboptions", Text(Row("Fruit").subtext));
        Assert.True(Row("Fruit").openButton.activeSelf);
        Assert.False(Row("Water").subtext.gameObject.activeSelf);
        Assert.True(Row("Water").pickButton.activeSelf);

        Row("Fruit").OnOpenPress();
        Row("Citrus").OnOpenPress();
        // The browse crumbs start with the root label and list the ancestors, while the opened
        // option itself shows in its own displayer.
        Assert.Equal(new[] { "All options", "Fruit" }, Crumbs(Screen.browseCrumbsList));
        Assert.Equal("Citrus", Text(Screen.openedItemDisplayer.title));
        Row("Lemon").OnPickPress();
        Assert.True(Row("Lemon").selectedIndicator.activeSelf);
        Assert.Equal("Lemon", Text(Screen.pickedItemDisplayer.title));
        // The picked crumbs list the ancestors without the root label.
        Assert.Equal(new[] { "Fruit", "Citrus" }, Crumbs(Screen.pickedCrumbsList));

        Screen.Back();
        Assert.Equal("Fruit", Text(Screen.openedItemDisplayer.title));
        // GetComponentInChildren returns the first active crumb, the root one, and pressing it
        // returns to the top, where the opened-item container hides.
        Screen.browseCrumbsList.GetComponentInChildren<GTFormAdvancedPickerCrumb>().OnPress();
        Assert.False(Screen.openedItemContainer.activeSelf);
        // Picking alone does not touch the field. Only Accept writes the pick and closes the
        // screen.
        Assert.Equal("Please select", FieldText);
        Screen.Accept();
        Assert.Equal("Fruit > Citrus > Lemon", FieldText);
        Assert.False(GTFormAdvancedPickerScreen.IsShowingPicker());
    }

    [Fact]
    public void PickerScreenOpensOnTheValuesLevelAndAnswersKeys()
    {
        var data = new GTForm.Data();
        data["food"] = "orange";
        Field.ReadDataFrom(data, false);
        scene.Start();
        Field.OnPress();
        // With a stored value, the screen opens on the level that holds it and marks that row.
        Assert.Equal("Citrus", Text(Screen.openedItemDisplayer.title));
        Assert.True(Row("Orange").selectedIndicator.activeSelf);

        Row("Lemon").OnPickPress();
        Screen.Cancel();
        Assert.Equal("Fruit > Citrus > Orange", FieldText);

        Field.OnPress();
        Row("Lemon").OnPickPress();
        // Escape acts as Cancel, but only after one engine step processes the key.
        EngineLoop.PressKey(KeyCode.Escape);
        EngineLoop.Step(0.01f);
        Assert.False(GTFormAdvancedPickerScreen.IsShowingPicker());
        Assert.Equal("Fruit > Citrus > Orange", FieldText);

        var popup = ExampleScene.Add<GTPopup>(scene.root, "Popup");
        Field.OnPress();
        Row("Lemon").OnPickPress();
        // While the popup object is active, Return does not accept. Once it is hidden, KeypadEnter
        // does.
        EngineLoop.PressKey(KeyCode.Return);
        EngineLoop.Step(0.01f);
        Assert.True(GTFormAdvancedPickerScreen.IsShowingPicker());
        popup.gameObject.SetActive(false);
        EngineLoop.PressKey(KeyCode.KeypadEnter);
        EngineLoop.Step(0.01f);
        Assert.Equal("Fruit > Citrus > Lemon", FieldText);

        Field.OnPress();
        Row("Orange").OnPickPress();
        // The first press picks Orange, and a second press on the already-picked row accepts and
        // closes.
        Row("Orange").OnPickPress();
        Assert.False(GTFormAdvancedPickerScreen.IsShowingPicker());
        Assert.Equal("Fruit > Citrus > Orange", FieldText);
    }

    [Fact]
    public void CheckboxesReadWriteAndCountPoints()
    {
        var checkboxes = scene.checkboxes;
        scene.Start();
        var toggles = checkboxes.optionsList.GetComponentsInChildren<Toggle>();
        Assert.Equal(new[] { "Email", "Phone", "Post" }, toggles.Select(t => Text(t.GetComponentInChildren<LocalizedTextBehaviour>())));
        Assert.Equal("Contact by", Text(checkboxes.labelField));

        var data = new GTForm.Data();
        // The stored value is a list of option keys, and the toggles follow option order: email,
        // phone, post.
        data["contact"] = new List<string> { "email", "post" };
        checkboxes.ReadDataFrom(data, false);
        Assert.Equal(new[] { true, false, true }, toggles.Select(t => t.isOn));
        toggles[1].isOn = true;
        toggles[2].isOn = false;
        checkboxes.WriteDataTo(data);
        // The written list follows option order, not the order the toggles changed.
        Assert.Equal(new List<string> { "email", "phone" }, data["contact"]);
        int points = 10;
        checkboxes.CalculatePoints(ref points);
        Assert.Equal(13, points);

        // As with the picker, the flag decides whether missing data clears the toggles.
        checkboxes.ReadDataFrom(new GTForm.Data(), false);
        Assert.True(toggles[0].isOn);
        checkboxes.ReadDataFrom(new GTForm.Data(), true);
        Assert.DoesNotContain(toggles, t => t.isOn);

        var selectables = new List<Selectable>();
        checkboxes.PutSelectablesInList(selectables);
        Assert.Equal(toggles, selectables);
        scene.checkboxesElement.disabled = true;
        scene.checkboxesElement.options.RemoveAt(0);
        // Setup rebuilds the toggles from the element, here two options, both made
        // non-interactive.
        checkboxes.Setup(scene.form, scene.checkboxesElement);
        Assert.Equal(new[] { false, false }, checkboxes.optionsList.GetComponentsInChildren<Toggle>().Select(t => t.interactable));
    }
}
