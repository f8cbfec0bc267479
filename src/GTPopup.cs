using System.Linq;
using UnityEngine;

/// <summary>
/// A popup is open while its object is active.
/// </summary>
public class GTPopup : MonoBehaviour
{
    public static bool IsPopupActive()
    {
        return GTResources.FindObjectsOfTypeAll<GTPopup>().Any(popup => popup.gameObject.activeInHierarchy);
    }
}
