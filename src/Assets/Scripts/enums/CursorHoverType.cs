/// <summary>
/// Serializable enum of what the cursor hovers over; None covers neither.
/// </summary>
[System.Serializable]
public enum CursorHoverType {
	HudButton,
	SpliceNode,
	None
}
