using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of pooled items under this object, one per entry of the data it is synced with.
/// </summary>
public class GTPoolManagedList : MonoBehaviour
{
    [Header("References")]
    public GameObject itemPrefab;

    private Dictionary<string, Component> items = new Dictionary<string, Component>();

    /// <summary>
    /// Leaves one item per entry, in the list's order: items whose key is still there are kept, the
    /// rest return to the pool. Setup runs for every entry.
    /// </summary>
    public void SyncFully<TData, TItem>(IEnumerable<TData> list, Func<TData, string> key, Action<TData, TItem> setup) where TItem : Component
    {
        var synced = new Dictionary<string, Component>();
        foreach (TData entry in list)
        {
            string itemKey = key(entry);
            Component item;
            if (items.TryGetValue(itemKey, out item))
                items.Remove(itemKey);
            else
                item = GTPool.placeCopy(itemPrefab.GetComponent<TItem>(), gameObject);

            item.gameObject.SetActive(true);
            item.transform.SetAsLastSibling();
            synced[itemKey] = item;
            setup(entry, (TItem)item);
        }
        Clear();
        items = synced;
    }

    public void Clear()
    {
        foreach (Component item in items.Values)
            GTPool.removeCopy(item);
        items.Clear();
    }
}
