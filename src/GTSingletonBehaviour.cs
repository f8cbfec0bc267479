using UnityEngine;

/// <summary>
/// One instance of T, reachable through I. The instance registers itself in Awake; when I is read
/// before that, an existing instance is taken, even on an inactive object, or one is added to a new
/// GameObject.
/// </summary>
public abstract class GTSingletonBehaviour<T> : MonoBehaviour where T : GTSingletonBehaviour<T>
{
    private static T instance;
    private bool initialized;

    public static T I
    {
        get
        {
            if (instance == null)
            {
                var existing = GTResources.FindObjectsOfTypeAll<T>();
                (existing.Length > 0 ? existing[0] : new GameObject(typeof(T).Name).AddComponent<T>()).Initialize();
            }
            return instance;
        }
    }

    /// <summary>
    /// Runs once for the instance.
    /// </summary>
    protected abstract void OnSingletonInitialize();

    protected void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        instance = (T)this;
        if (initialized)
            return;
        initialized = true;
        OnSingletonInitialize();
    }
}
