/// <summary>
/// Build kinds; DEMO is an alias equal to Demo, not a separate value.
/// </summary>
[System.Serializable]
public enum BuildType {
	Full,
	Release,
	Debug,
	DEV,
	AUDIO,
	PREVIEW,
	Demo,
	AdGame,
	MAIN,
	DEMO = Demo
}
