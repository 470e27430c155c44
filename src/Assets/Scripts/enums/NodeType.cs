/// <summary>
/// Serializable node kinds; Grow and Split commands reset targets to NORMAL.
/// </summary>
[System.Serializable]
public enum NodeType {
	NORMAL,
	GROW,
	SPLIT,
	KILL,
	SPLICE
}
