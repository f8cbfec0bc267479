/*
 * Tests the game version asset: its inspector buttons step major, minor and build numbers, the
 * strings show them, and the lookup throws an explaining error when the asset is missing.
 */
using System;
using UnityEngine;
using Xunit;

public class VersionTests : SceneTest
{
    [Fact]
    public void ButtonsStepTheVersionAndStringsShowIt()
    {
        var version = GTGameVersionObject.GetVersionObject();
        Assert.Same(scene.version, version);
        version.buildVersion = 4;
        // Build 4 steps to 5 under the example's 2.1, and the combined string appends the build ID
        // in parentheses.
        Press(version, "+Build");
        Assert.Equal("2.1.5", version.version);
        Assert.Equal("2.1.5 (1)", version.GetCombinedVersionString());

        // Minor resets the build to 0. Major keeps the minor number.
        Press(version, "+Minor");
        Assert.Equal("2.2.0", version.version);
        Press(version, "+Major");
        Assert.Equal("3.2.0", version.GetFullVersionString());

        version.buildID = 42;
        version.buildVersion = 7;
        // Saving copies buildVersion 7 and buildID 42 into the strings.
        Press(version, "Update & Save!");
        Assert.Equal("3.2.7", version.version);
        Assert.Equal("3.2.7 (42)", version.GetCombinedVersionString());
        Assert.Equal(GTVersionManager.Platform.LINUX, GTVersionManager.I.platform);
    }

    [Fact]
    public void WithoutAVersionAssetTheLookupExplains()
    {
        UnityEngine.Object.DestroyImmediate(scene.version);
        var error = Assert.Throws<Exception>(() => GTVersionManager.GetVersionObject());
        Assert.StartsWith("Could not find game version asset", error.Message);
    }
}
