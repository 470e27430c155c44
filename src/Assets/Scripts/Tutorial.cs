/*
 * Holds a tutorial's header and text and recolors up to three quads from the active palette,
 * registering for palette changes on start and unregistering on destroy.
 */
using UnityEngine;

[System.Serializable]
public class Tutorial : MonoBehaviour, IColorizable 
{
	public Quad highlightColorQuad;
	public Quad backgroundColorQuad;
	public Quad whiteColorQuad;
	
	public string header;
	public string text;
	
	public virtual void Start(){
		Splice.Colors.Register(this);
	}
	
	public virtual void Update()
	{
		//no op
	}
	
	public virtual void OnPaletteChanged(Palette palette) 
	{
		// Unassigned quads are skipped.
		if(highlightColorQuad)
			highlightColorQuad.color = palette.uiSecondary;
		if(backgroundColorQuad)
			backgroundColorQuad.color = palette.uiPrimary;
		if(whiteColorQuad)
			whiteColorQuad.color = Color.white;
	}
	
	public virtual void OnDestroy() {
		Splice.Colors.Unregister(this);
	}
}
