/// <summary>
/// Serializable scrubber frame kinds; INITIAL comes last, with value three.
/// </summary>
[System.Serializable]
public enum ScrubberFrameType {
	MUTATE,
	SPLICE,
	OVERSPLICE,
	INITIAL
}
