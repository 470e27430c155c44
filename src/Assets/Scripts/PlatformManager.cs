/*
 * Sets up the static Stats and Cloud services that other code, including the progress keys in
 * Level, reads through PlatformManager. Distribution and build type come from a scene object named
 * PlatformHelper if one exists, otherwise from the inspector defaults. Those two values decide
 * which backends are initialized and how URLs are opened. Initialize must run before any access to
 * Stats or Cloud, because both stay null until it assigns them from sibling components.
 */
using System;
using UnityEngine;

[RequireComponent( typeof(StatsManager) )]
[RequireComponent( typeof(CloudManager) )]
[System.Serializable]
public class PlatformManager : Manager {
	public Distribution defaultDistribution;
	public BuildType defaultBuildType;
	
	[NonSerialized]
	public static StatsManager Stats;
	
	[NonSerialized]
	public static CloudManager Cloud;
	
	private PlatformHelper _platformHelper = null;
	private Distribution _distribution;
	private BuildType _buildType;
	
	public virtual void Initialize()
	{
		Stats 	= GetComponent("StatsManager") as StatsManager;
		Cloud 	= GetComponent("CloudManager") as CloudManager;
		
		if (GameObject.Find("PlatformHelper") != null)
		{
			_platformHelper = GameObject.Find("PlatformHelper").GetComponent("PlatformHelper") as PlatformHelper;
			_distribution = _platformHelper.distribution;
			_buildType = _platformHelper.buildType;
			Debug.Log("PlatformHelper object found. Component values assigned to distribution and buildType.");
		}
		else
		{
			Debug.LogWarning("PlatformHelper object not found.");
			_distribution = defaultDistribution;
			_buildType = defaultBuildType;
			Debug.LogWarning("Default values set for distribution and buildType.");
			
			// The Steamworks component is added only on this fallback path.
			if (_distribution == Distribution.SteamDesktop)
				gameObject.AddComponent("Steamworks");
		}
		
		// depending on the distribution, initialize the stats and cloud managers
		switch (_distribution)
		{
			case Distribution.SteamDesktop:
				// On Steam, cloud storage is always initialized, and stats are initialized except
				// in Debug builds.
				Cloud.Initialize("SteamCloud");
				if (_buildType != BuildType.Debug) Stats.Initialize("SteamStats");
				break;
			case Distribution.MobileAppStore:
				// Mobile builds get stats only, so Cloud stays uninitialized and the cloud file is
				// not loaded below.
				Stats.Initialize("GameCenterStats");
				break;
			default:
				Debug.Log("Distribution is not set. Stats and Cloud support will remain disabled.");
				break;
		}
		
		// Stats are reset only in Release builds, and only when resetStats is set on an
		// initialized stats manager.
		if (Stats.isInitialized && Stats.resetStats && _buildType == BuildType.Release)
			Stats.ResetAllStats();
			
		// The cloud file is loaded here, once the backend is up.
		if (Cloud.isInitialized)
			Cloud.LoadFile();
	}
	
	public virtual Distribution distribution {
		get {
			return _distribution;
		}
	}

	public virtual BuildType buildType {
		get {
			return _buildType;
		}
	}

	public virtual void OpenURL (string url)
	{
		switch (_distribution)
		{
		case Distribution.SteamDesktop:
			// The Steam overlay is used only when the Steamworks interface exists; otherwise only
			// a warning is logged and the URL is not opened.
			if (Steamworks.SteamInterface != null)
			{
				Debug.Log("Attempting to open URL in the Steam overlay browser.");
				
				Steamworks.SteamInterface.Friends.ActivateGameOverlayToWebPage(url);
			}
			else
				Debug.LogWarning("Failed to open URL via Steam. Steamworks interface is not initialized.");
			break;
		default:
			// The macOS player leaves fullscreen before the URL goes to the system handler.
			if (Application.platform == RuntimePlatform.OSXPlayer)
				Screen.fullScreen = false;
				
			Application.OpenURL(url);
			break;
		}
	}
}
