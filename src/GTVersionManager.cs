using System;
using UnityEngine;

public class GTVersionManager : GTSingletonBehaviour<GTVersionManager>
{
	public enum Platform
	{
		IOS = 1,
		ANDROID = 2,
		WEBGL = 3,
		WIN = 4,
		LINUX = 5,
		MACOS = 6,
	}

	[NonSerialized]
	public readonly Platform platform =
#if PLATFORM_IOS || UNITY_IOS || UNITY_IPHONE
		Platform.IOS;
#elif PLATFORM_ANDROID || UNITY_ANDROID
		Platform.ANDROID;
#elif PLATFORM_WEBGL || UNITY_WEBGL
		Platform.WEBGL;
#elif PLATFORM_STANDALONE_WIN || UNITY_STANDALONE_WIN
		Platform.WIN;
#elif PLATFORM_STANDALONE_LINUX || UNITY_STANDALONE_LINUX
		Platform.LINUX;
#else
		Platform.MACOS;
#endif

	public static GTGameVersionObject GetVersionObject()
	{
		GTGameVersionObject[] objects = GTResources.FindObjectsOfTypeAll<GTGameVersionObject>();

		if ( objects.Length == 0 )
			throw new System.Exception( "Could not find game version asset... Please create one using 'Right mouse button in the project folder -> Create -> Game Version' and fill in the details." );

		return objects[ 0 ];
	}

	protected override void OnSingletonInitialize()
	{

	}
}
