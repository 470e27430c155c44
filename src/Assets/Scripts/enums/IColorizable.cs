/**
 * An interface for subclasses that need to respond to palette changes
 */
public interface IColorizable {	
	/// <summary>
	/// Receives the new Palette so implementers can recolor themselves.
	/// </summary>
	void OnPaletteChanged(Palette colors);
}
