// Note that these are the same numeric values as COORDINATE assignments
[System.Serializable]
public enum NodeOrientation {
	/// <summary>
	/// Members are saved by name in command XML, so renaming one breaks loading.
	/// </summary>
	NONE,
	LEFT,
	RIGHT
}
