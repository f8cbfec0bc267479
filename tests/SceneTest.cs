using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets the example's scene, named "GT Test"; afterwards every object and the test's folders go.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly ExampleScene scene = new ExampleScene();

    protected SceneTest()
    {
        scene.version.productName = "GT Test";
    }

    public void Dispose()
    {
        foreach (var obj in Resources.FindObjectsOfTypeAll<Object>().Where(o => !(o is Component)))
            Object.DestroyImmediate(obj);
        Application.isPlaying = false;
        Screen.width = 1920;
        Screen.height = 1080;
        foreach (var folder in new[] { "GTTest", "GTTest DEVELOPMENT" }.Select(f => Path.Combine(GTFiles.GetUserDocumentsFolder(), f)))
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
    }

    /// <summary>
    /// Presses an inspector button: calls the method its ButtonsAttribute pairs with the label.
    /// </summary>
    protected static void Press(object target, string label)
    {
        var pairs = target.GetType().GetFields().SelectMany(f => f.GetCustomAttributes<ButtonsAttribute>()).SelectMany(b => b.labelsAndMethods).ToList();
        string method = pairs[pairs.IndexOf(label) + 1];
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null);
    }

    protected static int ActiveChildren(Component parent)
    {
        return Enumerable.Range(0, parent.transform.childCount).Count(i => parent.transform.GetChild(i).gameObject.activeSelf);
    }
}
