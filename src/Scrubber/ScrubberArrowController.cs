/*
 * Previous or next scrubber arrow. A click sends ScrubberButtonClicked upward with an additive hit
 * carrying direction. Hovering tints the quad with the palette's uiSecondary and plays a hover
 * sound at a random pitch between 0.7 and 1.3. Leaving the arrow turns it white again.
 */
using UnityEngine;

[System.Serializable]
public class ScrubberArrowController : MonoBehaviour, IColorizable {
	public int direction;	
	
	Color highlightColor;
	Quad quad;
	
	public virtual void Start () 
	{
		quad = GetComponent<Quad>();
		Splice.Colors.Register(this);
	}
	
	public virtual void OnMouseDown()
	{
		SendMessageUpwards("ScrubberButtonClicked", new ScrubberButtonHitInfo(true, direction));
	}
	
	public virtual void OnPaletteChanged(Palette palette)
	{
		highlightColor = palette.uiSecondary;
	}
	
	public virtual void OnMouseEnter()
	{
		quad.color = highlightColor;
		Splice.Sfx.PlaySound("UIHover").ApplyEffect(new RandomPitchEffect(0.7f, 1.3f));
	}
	
	public virtual void OnMouseExit()
	{
		quad.color = Color.white;
	}
	
	public virtual void OnDestroy()
	{
		Splice.Colors.Unregister(this);
	}
}
