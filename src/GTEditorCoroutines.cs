using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Coroutines outside play mode, stepped on each editor update.
/// </summary>
public static class GTEditorCoroutines
{
    private static readonly Dictionary<int, IEnumerator> routines = new Dictionary<int, IEnumerator>();
    private static int lastId = 0;

    public static bool IsRegularCoroutineAvailable => Application.isPlaying;

    public static int Run(IEnumerator routine)
    {
#if UNITY_EDITOR
        if (lastId == 0)
            UnityEditor.EditorApplication.update += Step;
#endif
        routines[++lastId] = routine;
        return lastId;
    }

    public static void Stop(int id)
    {
        routines.Remove(id);
    }

    private static void Step()
    {
        foreach (var pair in routines.ToList())
            if (routines.ContainsKey(pair.Key) && !pair.Value.MoveNext())
                routines.Remove(pair.Key);
    }
}
