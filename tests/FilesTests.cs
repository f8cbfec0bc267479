/*
 * Tests GTFiles and the screen recorder on a SceneTest scene: the documents-folder layout made at
 * start, loading streaming assets from a temporary folder and from a local HTTP server, and
 * writing JPEG screenshots. Each test sets scene fields before scene.Start(), then drives frames
 * with EngineLoop.Step or ExampleScene.Frames and checks the files on disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class FilesTests : SceneTest
{
    /// <summary>
    /// Expected folders in every test are built under this documents path.
    /// </summary>
    static readonly string Documents = GTFiles.GetUserDocumentsFolder();

    [Fact]
    public void CreatesTheFoldersAtStartup()
    {
        scene.Start();
        string application = Path.Combine(Documents, "GTTest");
        Assert.Equal(application, GTFiles.ApplicationFolder);
        Assert.Equal(Path.Combine(application, "Debug Report"), GTFiles.DebugReportFolder);
        Assert.Equal(Path.Combine(application, "Debug Report", "Low Quality Screenshots"), GTFiles.DebugRecordingFolderName);
        Assert.True(Directory.Exists(GTFiles.DebugRecordingFolderName));
        Assert.True(GTFiles.HasWritePermissions);
        Assert.Equal(Path.Combine("a", "b", "c"), GTFiles.CombinePaths("a", "b", "c"));
#pragma warning disable CS0618
        // The obsolete check is expected to report false, even for the folder just created.
        Assert.False(GTFiles.HasWriteAccessToFolder(application));
#pragma warning restore CS0618
        GTFiles.OpenLogFileFolder();
    }

    [Fact]
    public void DebugModeGetsItsOwnFolder()
    {
        scene.debug.isDebugMode = true;
        scene.Start();
        Assert.Equal(Path.Combine(Documents, "GTTest DEVELOPMENT"), GTFiles.ApplicationFolder);
        Assert.True(Directory.Exists(GTFiles.DebugRecordingFolderName));
    }

    static IGTTaskResult<string> Load(string fileName)
    {
        IGTTaskResult<string> result = null;
        // The callback sets result during engine frames, so the loop pumps a frame and sleeps 10
        // ms each pass, giving up after 500 passes and returning null.
        GTFiles.LoadStreamingStringAsset(fileName, ExampleScene.Text("Loading"), r => result = r);
        for (int i = 0; i < 500 && result == null; i++)
        {
            EngineLoop.Step(0.01f);
            Thread.Sleep(10);
        }
        return result;
    }

    [Fact]
    public void LoadsStreamingAssetsFromDiskAndHttp()
    {
        scene.Start();
        // A fresh GUID keeps each run's folder apart from earlier ones.
        string folder = Path.Combine(Path.GetTempPath(), "gt-streaming-" + Guid.NewGuid());
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "local.txt"), "local text");
        // A plain folder path makes the loader read from disk; a missing file must fail with its
        // name in the message.
        Application.streamingAssetsPath = folder;
        var local = Load("local.txt");
        var missing = Load("missing.txt");
        Directory.Delete(folder, true);
        Assert.True(local.Succeeded);
        Assert.Equal("local text", local.Value);
        Assert.Equal("Loading", local.Description.ToString());
        Assert.False(missing.Succeeded);
        Assert.Contains("missing.txt", missing.FailMessage);

        // Binding port 0 lets the OS pick a free port, which is then released so HttpListener can
        // listen on it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var server = new HttpListener();
        server.Prefixes.Add($"http://127.0.0.1:{port}/");
        server.Start();
        // Each BeginGetContext serves a single request, so it is called again before the second
        // load.
        server.BeginGetContext(Serve, server);
        Application.streamingAssetsPath = $"http://127.0.0.1:{port}";
        var downloaded = Load("text.json");
        server.BeginGetContext(Serve, server);
        var notFound = Load("other.json");
        server.Stop();
        // With the server stopped the connection is refused, which must surface as a failure
        // naming the asset.
        var refused = Load("text.json");

        Assert.True(downloaded.Succeeded);
        // Serve prefixes a UTF-8 byte order mark, so this equality shows the loader drops it and
        // decodes é as UTF-8.
        Assert.Equal("{\"é\":1}", downloaded.Value);
        Assert.False(notFound.Succeeded);
        Assert.Contains("404", notFound.FailMessage);
        Assert.False(refused.Succeeded);
        Assert.StartsWith("Failed to load streaming asset 'text.json'", refused.FailMessage);
    }

    static void Serve(IAsyncResult asyncResult)
    {
        var context = ((HttpListener)asyncResult.AsyncState).EndGetContext(asyncResult);
        var body = new byte[] { 0xef, 0xbb, 0xbf }.Concat(Encoding.UTF8.GetBytes("{\"é\":1}")).ToArray();
        if (context.Request.Url.AbsolutePath == "/text.json")
            context.Response.OutputStream.Write(body, 0, body.Length);
        else
            context.Response.StatusCode = 404;
        // Closing sends the response: the body for /text.json, an empty 404 for any other path.
        context.Response.Close();
    }

    /// <summary>
    /// Finds the first SOF0 marker (0xFF 0xC0); its segment holds the height at offsets 5-6 and the
    /// width at 7-8, big-endian, returned here as {width, height}.
    /// </summary>
    static int[] JpgSize(string file)
    {
        byte[] jpg = File.ReadAllBytes(file);
        Assert.True(jpg[0] == 0xff && jpg[1] == 0xd8);
        int frame = Enumerable.Range(0, jpg.Length - 1).First(i => jpg[i] == 0xff && jpg[i + 1] == 0xc0);
        return new[] { jpg[frame + 7] << 8 | jpg[frame + 8], jpg[frame + 5] << 8 | jpg[frame + 6] };
    }

    string[] Screenshots => Directory.GetFiles(GTFiles.DebugRecordingFolderName);

    [Fact]
    public void RecordsOneJpgAFrameAtTheScreensAspect()
    {
        scene.screenRecord.screenshotHeight = 90;
        scene.Start();
        // Width follows the screen's aspect: height 90 on a 16:9 screen gives 160.
        Assert.Equal(160, scene.screenRecord.gameRender.width);
        Assert.Equal(90, scene.screenRecord.gameRender.height);

        // Two calls in one frame must write just one file.
        scene.screenRecord.RecordThisFrame();
        scene.screenRecord.RecordThisFrame();
        Assert.Single(Screenshots);
        Assert.Equal(new[] { 160, 90 }, JpgSize(Screenshots[0]));

        // A square screen resizes the render to 90 x 90 after a frame step, and no Texture2D may
        // stay alive after encoding.
        Screen.width = Screen.height = 500;
        EngineLoop.Step(0.01f);
        scene.screenRecord.RecordThisFrame();
        Assert.Equal(2, Screenshots.Length);
        Assert.Empty(Resources.FindObjectsOfTypeAll<Texture2D>());
        Assert.Contains(Screenshots, s => JpgSize(s).SequenceEqual(new[] { 90, 90 }));

        // With recording off, RecordThisFrame writes nothing.
        scene.screenRecord.isRecordingEnabled = false;
        EngineLoop.Step(0.01f);
        scene.screenRecord.RecordThisFrame();
        Assert.Equal(2, Screenshots.Length);
    }

    [Fact]
    public void RecordsNextFrameAndAgainAfterTheTimer()
    {
        scene.Start();
        // The capture waits for the next engine step, so no file exists yet.
        scene.screenRecord.RecordNextFrame();
        Assert.Empty(Screenshots);
        EngineLoop.Step(0.01f);
        Assert.Single(Screenshots);

        // No timed capture 0.9 s after the first one, but one more by 1.1 s.
        ExampleScene.Frames(0.9f);
        Assert.Single(Screenshots);
        ExampleScene.Frames(0.2f);
        Assert.Equal(2, Screenshots.Length);
    }
}
