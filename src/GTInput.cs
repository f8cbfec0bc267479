/*
 * Per-frame key checks: Escape, or Return and keypad Enter, true only while that key is down this
 * frame.
 */
using UnityEngine;

public static class GTInput
{
    public static bool WantsToEscape()
    {
        return Input.GetKeyDown(KeyCode.Escape);
    }

    public static bool WantsToSubmit()
    {
        return Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter);
    }
}
