// Stand-in for the Unity engine (not Unity itself): the frame loop, time, input, the application,
// logging, the editor's update and the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEditor;

namespace UnityEngine
{
    /// <summary>
    /// The host's controls: what Unity's player loop and keyboard would do.
    /// </summary>
    public static class EngineLoop
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static void PressKey(KeyCode key) => pressed.Add(key);

        /// <summary>
        /// In play mode: every running behaviour's Update, then the coroutines. In edit mode: the editor's update.
        /// </summary>
        public static void Step(float seconds)
        {
            Time.frameCount++;
            Time.deltaTime = seconds;
            Time.time += seconds;
            Input.down.UnionWith(pressed);
            pressed.Clear();
            if (Application.isPlaying)
            {
                var behaviours = Object.live.OfType<MonoBehaviour>().ToList();
                foreach (var behaviour in behaviours.Where(b => b.running))
                    behaviour.Send("Update");
                foreach (var behaviour in behaviours)
                    behaviour.RunCoroutines();
            }
            else
            {
                EditorApplication.timeSinceStartup += seconds;
                EditorApplication.update?.Invoke();
            }
            Input.down.Clear();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup => (float)(DateTime.Now - Process.GetCurrentProcess().StartTime).TotalSeconds;
    }

    public static class Application
    {
        /// <summary>
        /// Settable here so the host can enter play mode, unlike Unity, where isPlaying is
        /// read-only.
        /// </summary>
        public static bool isPlaying { get; set; }
        public static string streamingAssetsPath { get; set; } = Path.GetFullPath("StreamingAssets");
        /// <summary>
        /// This stub only logs the URL, unlike Unity, which opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080 that anyone may set, unlike Unity, where Screen.width and height
        /// are read-only and report the real display.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public enum KeyCode
    {
        Return = 13,
        Escape = 27,
        KeypadEnter = 271,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }

    public class PropertyAttribute : Attribute { }
    public class SerializeField : Attribute { }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute(float height) { }
    }

    public class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type required;
        public RequireComponent(Type required) => this.required = required;
    }
}

namespace UnityEditor
{
    public static class EditorApplication
    {
        public static Action update;
        public static double timeSinceStartup { get; internal set; }
    }
}
