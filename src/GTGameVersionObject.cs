/*
 * Stores a project's build identity as an editor-created asset: product name, per-platform
 * identifiers, a build counter and a major.minor.build version. Inspector buttons call the
 * increment methods, each of which refreshes the cached version string before calling Save.
 */
using UnityEngine;

[CreateAssetMenu( fileName = "GameVersion", menuName = "Game Version", order = 1 )]
public class GTGameVersionObject : ScriptableObject
{
	[Header( "Keystore" )]
	public string keystoreName;
	public string keyaliasName;

	[Header( "Name" )]
	public string productName = "IxlaRex Project";
	[Header( "Identifier" )]
	public string androidID = "com.ixlarex.UNTITLED";
	public string iosID = "com.ixlarex.UNTITLED";
	public string standaloneID = "com.ixlarex.UNTITLED";

	[Header( "Build Number" )]
	public int buildID = 0;

	[Header( "Version" )]
	public int majorVersion = 2; // changes upon release
	public int minorVersion = 1; // changes upon content update
	public int buildVersion = 0; // changes upon every build

	/// <summary>
	/// Refreshed only by updateVersion, so editing the numbers directly leaves it stale until
	/// UpdateVersion runs.
	/// </summary>
	[ReadOnly]
	public string version = "";

	[Header( "Actions" )]
	[Buttons( new string[] { "+Build", "IncreaseBuild" } )]
	public ButtonsContainer increaseBuild;
	[Buttons( new string[] { "+Major", "IncreaseMajor", "+Minor", "IncreaseMinor" } )]
	public ButtonsContainer increaseOther;
	[Buttons( new string[] { "Update & Save!", "UpdateVersion" } )]
	public ButtonsContainer saveMe;

	public static GTGameVersionObject GetVersionObject()
	{
		// Throws when no such asset exists; otherwise returns the first one found.
		return GTVersionManager.GetVersionObject();
	}

	public void IncreaseMajor()
	{
		// Resets only buildVersion, so 2.1.5 becomes 3.1.0.
		majorVersion++;
		buildVersion = 0;
		updateVersion();
		this.Save();
	}

	public void IncreaseMinor()
	{
		minorVersion++;
		buildVersion = 0;
		updateVersion();
		this.Save();
	}

	public void UpdateVersion()
	{
		updateVersion();
		this.Save();
	}

	private void updateVersion()
	{
		version = GetFullVersionString();
	}

	public string GetFullVersionString()
	{
		return "" + majorVersion + "." + minorVersion + "." + buildVersion;
	}

	public string GetCombinedVersionString()
	{
		// For example 2.1.0 with buildID 7 gives "2.1.0 (7)".
		return GetFullVersionString() + " (" + buildID + ")";
	}

	public void IncreaseBuild()
	{
		// buildID is never reset, unlike buildVersion.
		buildID++;
		buildVersion++;
		updateVersion();
		this.Save();
	}

	public void Save()
	{
	}
}
