/*
 * Builds per-user folders under the Documents folder when the singleton initializes. It creates
 * the application, debug report and low-quality recording folders in that nested order and records
 * whether the root folder exists afterwards. Static properties then expose these values through
 * the instance I. Separately it offers static helpers: a write-access check based on access
 * control lists, loading a streaming asset as text through a GTRun task (by polled web request or
 * by local file read), opening a log folder, and joining path segments.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Dynamic;
using GameToolkit;
using UnityEngine;
using System.Security;
using System.Security.AccessControl;
using GameToolkit.Localization;
using UnityEngine.Networking;

public class GTFiles : GTSingletonBehaviour<GTFiles>
{
    #region Design

    // SETTINGS
    [Header("Settings")]
    public string debugReportFolderName = "Debug Report";
    public string debugRecordingFolderName = "Low Quality Screenshots";


    // Autofilled
    [Header("Automatic")]
    [ReadOnly][SerializeField] string applicationFolder;
    [ReadOnly][SerializeField] string debugReportFolder;
    [ReadOnly][SerializeField] string debugRecordingFolder;
    [ReadOnly][SerializeField] bool hasWritePermissions;

    #endregion

    #region Implementation

    protected override void OnSingletonInitialize()
    {
        string userDocuments = GetUserDocumentsFolder();
        var game = GTGameVersionObject.GetVersionObject();
        string nameofgame = game.productName.azAZ09_("");
        // Debug mode gets a separate folder. For example, a filtered product name "MyGame" becomes
        // "MyGame DEVELOPMENT", which keeps development files apart from release files.
        applicationFolder = System.IO.Path.Combine(userDocuments, GTDebug.IsDebugMode ? $"{nameofgame} DEVELOPMENT" : nameofgame);
        debugReportFolder = System.IO.Path.Combine(applicationFolder, debugReportFolderName);
        // The recording folder is nested inside the report folder, so it depends on both parents
        // being creatable.
        debugRecordingFolder = System.IO.Path.Combine(debugReportFolder, debugRecordingFolderName);

        // Ensure proper folders
        try
        {
            // Create if not exists.
            if (!Directory.Exists(applicationFolder))
                Directory.CreateDirectory(applicationFolder);
            if (!Directory.Exists(debugReportFolder))
                Directory.CreateDirectory(debugReportFolder);
            if (!Directory.Exists(debugRecordingFolder))
                Directory.CreateDirectory(debugRecordingFolder);

            // Write ability is judged only by whether the root folder exists after the attempt;
            // the two subfolders are not checked here.
            hasWritePermissions = Directory.Exists(applicationFolder);
        }
        catch (Exception e)
        {
            // Any failure from the directory calls leaves the flag false and is logged instead of
            // thrown, so initialization still completes.
            hasWritePermissions = false;
            Debug.LogException(e);
        }
    }

    public static string GetUserDocumentsFolder()
    {
        return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
    }

    /// <summary>
    /// Reads the folder's access rules, including inherited ones. The folder counts as writable
    /// when at least one rule grants Write and none denies it; any exception is logged and reported
    /// as false.
    /// </summary>
    [System.Obsolete("Doesnt work on mac, needs fixing. TODO")]
    public static bool HasWriteAccessToFolder(string path)
    {
        // https://stackoverflow.com/questions/1410127/c-sharp-test-if-user-has-write-access-to-a-folder

        try
        {
            bool writeAllow = false;
            bool writeDeny = false;

            // Ask security service for access the the desired folder.
            var acl = Directory.GetAccessControl(path); // <-- throws UnauthorizedAccessException
            if (acl == null) return false;

            // Grab ACL
            var aclCollection = acl.GetAccessRules(true, true, typeof(System.Security.Principal.SecurityIdentifier));
            if (aclCollection == null) return false;

            // Check access rules
            foreach (FileSystemAccessRule rule in aclCollection)
            {
                // A rule matches only if it contains every bit of FileSystemRights.Write, so a
                // rule granting just WriteData does not count.
                if (((int)FileSystemRights.Write & (int)rule.FileSystemRights) == (int)FileSystemRights.Write) // Does it have the permission
                {
                    if (rule.AccessControlType == AccessControlType.Allow)
                        writeAllow = true;
                    else if (rule.AccessControlType == AccessControlType.Deny)
                        writeDeny = true;
                }
            }

            // Deny wins: one matching Deny rule makes the result false even when other rules allow
            // writing.
            return writeAllow && !writeDeny;
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
            return false;
        }
    }

    /// <summary>
    /// Returns the GTTask created by GTRun.AddTask. Its result is the file text; description labels
    /// the task and onLoaded is passed along for completion.
    /// </summary>
    public static GTTask<string> LoadStreamingStringAsset(string fileName, LocalizedText description, Action<IGTTaskResult<string>> onLoaded)
    {
        // Trim removes surrounding whitespace from the combined path so the scheme test below sees
        // "http" at the very start.
        string filePath = Path.Combine(Application.streamingAssetsPath, fileName).Trim();

        if (filePath.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || filePath.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
        {
            // data is on the internet.
            var request = UnityWebRequest.Get(filePath);
            // The request is sent once here; the task body below only polls the returned operation
            // each time it runs.
            var operation = request.SendWebRequest();
            return GTRun.AddTask(description, (task, i) =>
            {
                // Until the download is done the body returns without a result, so the task stays
                // pending and is run again.
                if (!operation.isDone)
                    return;

                if (request.isHttpError || request.isNetworkError)
                {
                    // The error path disposes the request itself because the disposal on the
                    // success path below is not reached.
                    task.SetFailed($"Failed to load streaming asset '{fileName}' using a WebRequest: {request.error}", "");
                    request.Dispose();
                    return;
                }


                // The raw bytes are decoded by hand. A leading UTF-8 byte order mark (EF BB BF) is
                // skipped so it does not show up as a first character; any other data is decoded
                // as plain UTF-8.
                var contents = request.downloadHandler.data;
                string jsonString;
                // https://stackoverflow.com/questions/3825390/effective-way-to-find-any-files-encoding
                // The encodings here are All optional. https://docs.microsoft.com/en-us/dotnet/api/system.text.unicodeencoding.-ctor?view=netcore-3.1#System_Text_UnicodeEncoding__ctor_System_Boolean_System_Boolean_
                if (contents.Length >= 3 && contents[0] == 0xef && contents[1] == 0xbb && contents[2] == 0xbf)
                    jsonString = Encoding.UTF8.GetString(contents, 3, contents.Length - 3); //UTF-8
                else
                    jsonString = Encoding.UTF8.GetString(contents); //UTF-8 No BOM

                task.SetSucceeded(jsonString);
                request.Dispose();
            }, null, onLoaded);
        }
        else
        {
            // data is on the local filesystem.
            return GTRun.AddTask(description, (task, i) =>
            {
                // The whole local file is read synchronously in one call inside the task body, and
                // File.ReadAllText handles any byte order mark itself.
                task.SetSucceeded(System.IO.File.ReadAllText(filePath));
            }, null, onLoaded);
        }
    }

    /// <summary>
    /// These accessors read from the singleton instance I, so they give meaningful values only
    /// after OnSingletonInitialize has run. DebugRecordingFolderName returns the full recording
    /// folder path.
    /// </summary>
    public static string ApplicationFolder => I.applicationFolder;
    public static string DebugReportFolder => I.debugReportFolder;
    public static string DebugRecordingFolderName => I.debugRecordingFolder;
    public static bool HasWritePermissions => I.hasWritePermissions;

    #endregion

    #region Editor

    public static void OpenLogFileFolder()
    {
        Application.OpenURL("file://" + Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Library/Logs/Unity"));
    }

    #endregion

    /// <summary>
    /// Folds the segments left to right with Path.Combine, so ("a", "b", "c") gives a/b/c with the
    /// platform separator. A rooted later segment replaces everything before it, and an empty array
    /// makes Aggregate throw.
    /// </summary>
    public static string CombinePaths(params string[] paths)
    {
        if (paths == null)
        {
            throw new ArgumentNullException("paths");
        }
        return paths.Aggregate((x, y) => Path.Combine(x, y));
    }
}
