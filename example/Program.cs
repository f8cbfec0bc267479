// The start: plays the engine's part for one scene holding each of the toolkit's components, runs
// about two seconds of frames and prints what the scene then holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        var scene = new ExampleScene();
        scene.Start();
        // Frames(1) steps about a second of frames after the request.
        scene.screenRecord.RecordNextFrame();
        ExampleScene.Frames(1);

        scene.pickerField.OnPress();
        scene.pickerScreen.Open("citrus");
        scene.pickerScreen.Pick("lemon");
        scene.pickerScreen.Accept();
        var data = new GTForm.Data();
        data["contact"] = new List<string> { "email", "post" };
        scene.checkboxes.ReadDataFrom(data, false);
        // A further second of frames follows the pick and the checkbox read.
        ExampleScene.Frames(1);

        int points = 0;
        // points starts at 0 and is increased by reference. With email (1) and post (4) checked,
        // the sum is 5.
        scene.checkboxes.CalculatePoints(ref points);
        // Must run before the data["food"] lookup below, which reads what this writes.
        scene.pickerField.WriteDataTo(data);
        var canvas = scene.particles.transform;
        Console.WriteLine($"Application folder: {GTFiles.ApplicationFolder}");
        Console.WriteLine($"Debug report folder: {GTFiles.DebugReportFolder}");
        Console.WriteLine($"Recording folder: {GTFiles.DebugRecordingFolderName}");
        Console.WriteLine($"Version: {GTGameVersionObject.GetVersionObject().GetCombinedVersionString()} on {GTVersionManager.I.platform}");
        // Counts only the canvas's children whose own active flag is set.
        Console.WriteLine($"Particles alive: {Enumerable.Range(0, canvas.childCount).Count(i => canvas.GetChild(i).gameObject.activeSelf)}");
        // Counts the .jpg files in the recording folder. GTDebug.LogRecordedScreen writes one such
        // file per capture.
        Console.WriteLine($"Screenshots stored: {Directory.GetFiles(GTFiles.DebugRecordingFolderName, "*.jpg").Length}");
        Console.WriteLine($"Picked: {scene.pickerField.buttonField.FormattedAsset} ({data["food"]})");
        // Prints the list stored before ReadDataFrom, because the checkboxes' WriteDataTo is never
        // called.
        Console.WriteLine($"Checked: {string.Join(", ", data["contact"])} ({points} points)");
    }
}
