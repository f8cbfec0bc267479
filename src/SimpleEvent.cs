using UnityEngine.Events;

/// <summary>
/// An event without arguments.
/// </summary>
[System.Serializable]
public class SimpleEvent : UnityEvent
{
}
