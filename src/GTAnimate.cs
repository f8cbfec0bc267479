using UnityEngine;

/// <summary>
/// Transitions of a behaviour's object; without animations, showing and hiding is the transition.
/// </summary>
public static class GTAnimate
{
    public static void PlayTransitionIn(MonoBehaviour behaviour)
    {
        behaviour.gameObject.SetActive(true);
    }

    public static void PlayTransitionOut(MonoBehaviour behaviour)
    {
        behaviour.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides at once.
    /// </summary>
    public static void EndTransitionOut(MonoBehaviour behaviour)
    {
        behaviour.gameObject.SetActive(false);
    }
}
