using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps removed copies for reuse by the next copy of the same original.
/// </summary>
public static class GTPool
{
    private static readonly Dictionary<GameObject, GameObject> originalOfCopy = new Dictionary<GameObject, GameObject>();
    private static readonly Dictionary<GameObject, List<GameObject>> freeCopies = new Dictionary<GameObject, List<GameObject>>();

    /// <summary>
    /// A reused copy keeps its active state, so callers activate it.
    /// </summary>
    public static T placeCopy<T>(T original, GameObject parent) where T : Component
    {
        List<GameObject> free;
        if (!freeCopies.TryGetValue(original.gameObject, out free))
            freeCopies[original.gameObject] = free = new List<GameObject>();
        free.RemoveAll(c => c == null);

        if (free.Count == 0)
        {
            T copy = Object.Instantiate(original, parent.transform);
            originalOfCopy[copy.gameObject] = original.gameObject;
            return copy;
        }

        GameObject reused = free[free.Count - 1];
        free.RemoveAt(free.Count - 1);
        reused.transform.SetParent(parent.transform);
        return reused.GetComponent<T>();
    }

    public static void removeCopy(Component copy)
    {
        removeCopy(copy.gameObject);
    }

    /// <summary>
    /// Deactivates the copy and keeps it for reuse; objects that the pool did not place are left alone.
    /// </summary>
    public static void removeCopy(GameObject copy)
    {
        GameObject original;
        if (!originalOfCopy.TryGetValue(copy, out original))
            return;
        copy.SetActive(false);
        if (!freeCopies[original].Contains(copy))
            freeCopies[original].Add(copy);
    }

    public static void removeAllPoolableChildren(Component parent)
    {
        foreach (GameObject copy in originalOfCopy.Keys.Where(c => c != null && c.transform.parent == parent.transform).ToList())
            removeCopy(copy);
    }
}
