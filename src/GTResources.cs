using UnityEngine;

public static class GTResources
{
    /// <summary>
    /// Every loaded object of T, inactive ones and assets included.
    /// </summary>
    public static T[] FindObjectsOfTypeAll<T>() where T : Object
    {
        return Resources.FindObjectsOfTypeAll<T>();
    }
}
