/*
 * Builds in memory the object tree a Unity scene would hold, wiring each toolkit component to its
 * children, texts and templates. The constructor fills everything under an inactive root, and the
 * templates under a second inactive holder that is never parented to the root. Start then turns on
 * play mode and activates the root, and Frames drives the engine loop. The static helpers create
 * each child with a RectTransform and build the label assets and option trees that the fields are
 * set up from.
 */
using System;
using GameToolkit.Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What a Unity scene would hold: each of the toolkit's components with its references and settings,
/// built under an inactive root. Prefabs sit under an inactive holder, outside the scene.
/// </summary>
public class ExampleScene
{
    /// <summary>
    /// Stays inactive until Start, so nothing under it is active while references are being wired.
    /// </summary>
    public readonly GameObject root = new GameObject("Scene");
    /// <summary>
    /// This holder is never parented to root, so Start does not activate the templates. GTPool
    /// instantiates copies of them under the list objects.
    /// </summary>
    public readonly GameObject prefabs = new GameObject("Prefabs");
    public readonly GTGameVersionObject version = ScriptableObject.CreateInstance<GTGameVersionObject>();
    public readonly GTDebug debug;
    public readonly GTScreenRecord screenRecord;
    public readonly GTCanvasParticleSystem particles;
    public readonly GTForm form;
    /// <summary>
    /// "food" is the key under which Program later reads the picked value from the form data.
    /// </summary>
    public readonly GTForm.AdvancedPickerElement pickerElement = new GTForm.AdvancedPickerElement { variableName = "food", labelText = "Favourite food" };
    /// <summary>
    /// "contact" is the key that Program fills before calling ReadDataFrom.
    /// </summary>
    public readonly GTForm.CheckboxesElement checkboxesElement = new GTForm.CheckboxesElement { variableName = "contact", labelText = "Contact by" };
    public readonly GTFormAdvancedPickerField pickerField;
    public readonly GTFormCheckboxes checkboxes;
    public readonly GTFormAdvancedPickerScreen pickerScreen;

    public ExampleScene()
    {
        root.SetActive(false);
        prefabs.SetActive(false);
        version.productName = "GT Example";

        var services = Add<GTFiles>(root, "Services").gameObject;
        debug = services.AddComponent<GTDebug>();
        services.AddComponent<GTVersionManager>();
        services.AddComponent<GTFormManager>().Label_NothingSelected = Text("Nothing selected");

        screenRecord = Add<GTScreenRecord>(root, "Camera");
        screenRecord.gameRender = new RenderTexture(256, 256, 24, RenderTextureFormat.ARGB32);
        screenRecord.isRecordingEnabled = true;
        screenRecord.additionalRecordingTimer = 1;

        particles = Add<GTCanvasParticleSystem>(root, "Canvas");
        ((RectTransform)particles.transform).rect = new Rect(-400, -300, 800, 600);
        particles.spawnableObjects = new[] { (RectTransform)Add<Image>(prefabs, "Particle").transform };
        particles.particlesPerSecond = 30;
        particles.loop = true;
        particles.lifetime = 0.5f;
        particles.startSpeed = 100;
        particles.colorOverLifetime.colorKeys = new[] { new GradientColorKey(Color.white, 0), new GradientColorKey(new Color(1, 1, 1, 0), 1) };

        // Every optionValue in this tree is distinct. optionElementMapper keys options by value,
        // so a duplicate would overwrite the earlier entry. "citrus" and "lemon", which Program
        // opens and picks, are among these values.
        pickerElement.subelements.Add(Option("fruit", "Fruit",
            Option("apple", "Apple"),
            Option("citrus", "Citrus", Option("lemon", "Lemon"), Option("orange", "Orange"))));
        pickerElement.subelements.Add(Option("vegetable", "Vegetable", Option("carrot", "Carrot")));
        pickerElement.subelements.Add(Option("water", "Water"));
        // The points are 1, 2 and 4, so each combination has its own sum; email plus post gives 5.
        checkboxesElement.options.Add(new GTForm.CheckboxOptionElement { value = "email", labelText = "Email", points = 1 });
        checkboxesElement.options.Add(new GTForm.CheckboxOptionElement { value = "phone", labelText = "Phone", points = 2 });
        checkboxesElement.options.Add(new GTForm.CheckboxOptionElement { value = "post", labelText = "Post", points = 4 });

        form = Add<GTForm>(root, "Form");
        pickerField = Add<GTFormAdvancedPickerField>(form.gameObject, "Picker Field");
        // Every reference the field uses is assigned before Setup at the end of this block.
        pickerField.Label_PleaseSelect = Text("Please select");
        pickerField.labelField = Add<LocalizedTextBehaviour>(pickerField.gameObject, "Label");
        pickerField.buttonField = Add<LocalizedTextBehaviour>(pickerField.gameObject, "Button Text");
        pickerField.button = pickerField.gameObject.AddComponent<Button>();
        pickerField.Setup(form, pickerElement);

        checkboxes = Add<GTFormCheckboxes>(form.gameObject, "Checkboxes");
        checkboxes.labelField = Add<LocalizedTextBehaviour>(checkboxes.gameObject, "Label");
        checkboxes.optionsList = List(checkboxes.gameObject, "Options", Add<Toggle>(prefabs, "Toggle").gameObject);
        // The label must be added to the template before Setup. SyncFully instantiates copies of
        // the template, so copies made earlier would lack the label.
        Add<LocalizedTextBehaviour>(checkboxes.optionsList.itemPrefab, "Label");
        checkboxes.Setup(form, checkboxesElement);

        pickerScreen = Add<GTFormAdvancedPickerScreen>(root, "Picker Screen");
        var screen = pickerScreen.gameObject;
        // The screen's own active flag is off, so it stays hidden after Start activates root.
        screen.SetActive(false);
        pickerScreen.Label_OptionsRoot = Text("All options");
        // This is a format string. Format(3) on it yields "3 suboptions".
        pickerScreen.Label_AvailableSuboptions = Text("{0} suboptions");
        pickerScreen.optionsList = List(screen, "Options", Item(prefabs, "Item").gameObject);
        var crumbPrefab = Add<GTFormAdvancedPickerCrumb>(prefabs, "Crumb");
        crumbPrefab.title = Add<LocalizedTextBehaviour>(crumbPrefab.gameObject, "Title");
        // Both crumb lists share one template. GTPool keys its free copies by template, so a crumb
        // removed from one list can be reused and reparented by the other.
        pickerScreen.pickedCrumbsList = List(screen, "Picked Crumbs", crumbPrefab.gameObject);
        pickerScreen.browseCrumbsList = List(screen, "Browse Crumbs", crumbPrefab.gameObject);
        pickerScreen.openedItemContainer = new GameObject("Opened");
        pickerScreen.openedItemContainer.transform.SetParent(screen.transform);
        pickerScreen.openedItemDisplayer = Item(pickerScreen.openedItemContainer, "Opened Item");
        pickerScreen.pickedItemDisplayer = Item(screen, "Picked Item");
        pickerScreen.acceptButton = Add<Button>(screen, "Accept").gameObject;
        pickerScreen.closeButton = Add<Button>(screen, "Close").gameObject;
        pickerScreen.backButton = Add<Button>(screen, "Back").gameObject;
        pickerScreen.nothingSelectedIndicator = Add<LocalizedTextBehaviour>(screen, "Nothing Selected").gameObject;
    }

    /// <summary>
    /// Enters play mode and activates the scene.
    /// </summary>
    public void Start()
    {
        // Must be set first: EngineLoop.Step runs Update and coroutines only in play mode, and
        // otherwise runs the editor update.
        Application.isPlaying = true;
        root.SetActive(true);
    }

    /// <summary>
    /// Steps fixed 1/60 s frames while the accumulated time is below seconds. Frames(1) gives about
    /// 60 steps; float rounding can add one.
    /// </summary>
    public static void Frames(float seconds)
    {
        for (float time = 0; time < seconds; time += 1 / 60f)
            EngineLoop.Step(1 / 60f);
    }

    /// <summary>
    /// The result converts implicitly to GTFormattedLocalizedText, so it can be assigned to
    /// labelText fields.
    /// </summary>
    public static LocalizedText Text(string value)
    {
        var text = ScriptableObject.CreateInstance<LocalizedText>();
        text.value = value;
        return text;
    }

    /// <summary>
    /// Every child gets a RectTransform, which the casts to RectTransform rely on.
    /// </summary>
    public static T Add<T>(GameObject parent, string name) where T : Component
    {
        var gameObject = new GameObject(name, typeof(RectTransform));
        gameObject.transform.SetParent(parent.transform);
        return gameObject.AddComponent<T>();
    }

    static GTPoolManagedList List(GameObject parent, string name, GameObject itemPrefab)
    {
        var list = Add<GTPoolManagedList>(parent, name);
        list.itemPrefab = itemPrefab;
        return list;
    }

    static GTFormAdvancedPickerItem Item(GameObject parent, string name)
    {
        var item = Add<GTFormAdvancedPickerItem>(parent, name);
        item.title = Add<LocalizedTextBehaviour>(item.gameObject, "Title");
        item.description = Add<LocalizedTextBehaviour>(item.gameObject, "Description");
        item.subtext = Add<LocalizedTextBehaviour>(item.gameObject, "Subtext");
        item.selectedIndicator = Add<Image>(item.gameObject, "Selected").gameObject;
        item.openButton = Add<Button>(item.gameObject, "Open").gameObject;
        item.pickButton = Add<Button>(item.gameObject, "Pick").gameObject;
        return item;
    }

    /// <summary>
    /// The description is the label plus " options", for example "Citrus options". The params array
    /// is copied into a new List, so each option owns its own suboption list.
    /// </summary>
    static GTForm.AdvancedPickerOptionElement Option(string value, string label, params GTForm.AdvancedPickerOptionElement[] suboptions)
    {
        return new GTForm.AdvancedPickerOptionElement { optionValue = value, labelText = label, descriptionText = label + " options", suboptions = new System.Collections.Generic.List<GTForm.AdvancedPickerOptionElement>(suboptions) };
    }
}
