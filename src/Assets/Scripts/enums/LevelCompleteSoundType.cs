/// <summary>
/// Serializable choice among three level-complete sound kinds; SUCCESS is zero.
/// </summary>
[System.Serializable]
public enum LevelCompleteSoundType {
	SUCCESS,
	ANGELIC,
	SEQUENCE
}
