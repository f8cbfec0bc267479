using System;
using System.IO;
using UnityEngine;

public class GTDebug : GTSingletonBehaviour<GTDebug>
{
    #region Design

    [Header("Settings")]
    public bool isDebugMode = false;

    #endregion

    #region Implementation

    private int recordedScreens = 0;

    /// <summary>
    /// True for a development run.
    /// </summary>
    public static bool IsDebugMode => I.isDebugMode;

    protected override void OnSingletonInitialize()
    {
    }

    /// <summary>
    /// Each capture gets a new file in the recording folder, named by time and count.
    /// </summary>
    public void LogRecordedScreen(byte[] jpg)
    {
        string fileName = $"{DateTime.Now:yyyy-MM-dd HH-mm-ss} {++recordedScreens}.jpg";
        File.WriteAllBytes(Path.Combine(GTFiles.DebugRecordingFolderName, fileName), jpg);
    }

    #endregion
}
