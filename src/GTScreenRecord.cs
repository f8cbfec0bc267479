using GameToolkit;
using GameToolkit.Localization;
using UnityEngine;
using System.Collections;

/// <summary>
/// Initialization reads the camera with GetComponent, so this attribute keeps one on the same
/// object.
/// </summary>
[RequireComponent(typeof(Camera))]
public class GTScreenRecord : GTSingletonBehaviour<GTScreenRecord>
{
    #region Design

    // SETTINGS
    [Header("Settings")]
    public bool isRecordingEnabled = false;

    /// <summary>
    /// Only the height is fixed; the width follows the screen aspect. For example, a 1920x1080
    /// screen gives 140 * 1.777 = 248.8, which is truncated to 248.
    /// </summary>
    public int screenshotHeight = 140;
    /// <summary>
    /// This is passed to EncodeToJPG as the JPG quality, from 1 to 100.
    /// </summary>
    public int screenshotQuality = 30;
    /// <summary>
    /// Seconds of quiet between a capture and the next automatic capture.
    /// </summary>
    public float additionalRecordingTimer = 30;

    // references
    [Header("References")]
    public Camera camera;
    public RenderTexture gameRender;

    #endregion

    #region Implementation

    /// <summary>
    /// No frame count equals -1, so the first call always records.
    /// </summary>
    private int lastFrameRecorded = -1;


    /// <summary>
    /// gameRender must already be assigned, because its depth and format are copied into the
    /// resized texture.
    /// </summary>
    protected override void OnSingletonInitialize()
    {
        // grab references
        camera = GetComponent<Camera>();


        // Determine AR
        float ar = (float)Screen.width / Screen.height;

        // Determine texture width based on fixed height
        int textureWidth = (int)(screenshotHeight * ar);

        // Release the current target texture
        gameRender.Release();

        // Create new texture object.
        gameRender = new RenderTexture(textureWidth, screenshotHeight, gameRender.depth, gameRender.format);
        gameRender.antiAliasing = 2;

    }



    public void RecordNextFrame()
    {
        GTRun.NextFrame(RecordThisFrame);
    }

    public void RecordThisFrame()
    {
        // This ensures that only the first issue in a frame will be taken care of. Issues are annoying since they get right in the face of the player.
        if (!isRecordingEnabled)
            return;
        if (Time.frameCount == lastFrameRecorded)
            return;
        lastFrameRecorded = Time.frameCount;




        // Determine AR
        float ar = (float)Screen.width / Screen.height;

        // Determine texture width based on fixed height
        int textureWidth = (int)(screenshotHeight * ar);

        // Release the current target texture
        if (gameRender.width != textureWidth)
        {
            // Reached only when the aspect changed since the last allocation, so most captures
            // reuse the texture.
            gameRender.Release();

            // Create new texture object.
            gameRender = new RenderTexture(textureWidth, screenshotHeight, gameRender.depth, gameRender.format);
            gameRender.antiAliasing = 2;
        }
        



        // set RenderTexture for Camera
        camera.targetTexture = gameRender;

        // Render camera view to gameImageRenderTexture
        camera.Render();

        // Read rendered image to Texture2D
        RenderTexture.active = gameRender;
        // ReadPixels copies from RenderTexture.active, so gameRender must be made active before
        // this.
        Texture2D image = new Texture2D(gameRender.width, gameRender.height, TextureFormat.ARGB32, false);
        image.ReadPixels(new Rect(0, 0, gameRender.width, gameRender.height), 0, 0);

        // Cleanup
        RenderTexture.active = null; // added to avoid errors
        // Clearing the target makes the camera render to the screen again.
        camera.targetTexture = null; // added to avoid errors

        // Attach image to debug
        GTDebug.I.LogRecordedScreen(image.EncodeToJPG(screenshotQuality));
        Destroy(image);

        // since we recorded the screenshot, we need to restart the coroutine.
        RestartAdditionalRecorder();
    }

    private void RestartAdditionalRecorder()
    {
        // This stops every coroutine on this component, so at most one timer runs. Each capture
        // pushes the next one a full period away.
        StopAllCoroutines();
        StartCoroutine(AdditionalRecording());
    }

    /// <summary>
    /// A successful capture restarts the recorder, which replaces this coroutine. It only loops
    /// when RecordThisFrame returns early, for example while recording is disabled.
    /// </summary>
    private IEnumerator AdditionalRecording()
    {
        while (true)
        {
            yield return new WaitForSeconds(additionalRecordingTimer);

            RecordThisFrame();
        }
    }

    #endregion
}
