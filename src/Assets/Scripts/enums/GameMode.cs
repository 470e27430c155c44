/*
 EDITOR: No timer, mutation freedom, etc.
 PLAYER: Player Mode -- Timer is on, can only splice KILL nodes, etc.
*/
[System.Serializable]
public enum GameMode {
	/// <summary>
	/// PLAYER is declared first, so it is the default value (0).
	/// </summary>
	PLAYER,
	EDITOR
}
