using UnityEngine;

// Scene object "PlatformHelper": the distribution and build type this build is made for.
[System.Serializable]
public class PlatformHelper : MonoBehaviour {
	/// <summary>
	/// Both fields are set on the scene object; the class holds no logic.
	/// </summary>
	public Distribution distribution;
	public BuildType buildType;
}
