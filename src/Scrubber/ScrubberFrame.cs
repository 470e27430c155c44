/*
 * One timeline segment of the scrubber. Each Update eases the frame toward desiredPosition and
 * stretches its Line toward targetLength minus margin, both by the smoothing factor. Hovering
 * tints the quad with the palette's uiSecondary. A click sends frameNumber upward as a
 * non-additive hit.
 */
using UnityEngine;

[System.Serializable]
public class ScrubberFrame : MonoBehaviour, IColorizable {
	
	public int frameNumber;
	public Vector3 desiredPosition;
	public float targetLength;
	
	public float smoothing = 0.08f;
	
	public Line line;
	public float margin;
	float scrollSpeed = 1.83f;	
	
	bool _hasSplices;
	Color _inactiveColor, _hoverColor;
	
	float _uvRatio;
	Quad _quad;
	
	public virtual void Start()
	{
		_quad = GetComponent<Quad>();
		// Measures texture repeats per unit length before the line is collapsed to zero, so tiling
		// stays proportional as the line grows.
		_uvRatio = line.uvTiling.x / Vector2.Distance(line.start, line.end);
		Vector2 lineEnd = line.end;
		lineEnd.x = 0;
		line.end = lineEnd;
		Splice.Colors.Register(this);
	}
	
	public virtual void OnPaletteChanged(Palette palette)
	{
		line.color = palette.uiSecondary;
		_hoverColor = palette.uiSecondary;
	}
	
	public virtual void OnDestroy()
	{
		Splice.Colors.Unregister(this);
	}
	
	public virtual void Update () {
		transform.position = Vector3.Lerp(transform.position, desiredPosition, smoothing);
		if(line)
		{
			Renderer r = line.renderer;
			Vector2 lineStart = line.start;
			lineStart.x = margin;
			line.start = lineStart;
			Vector2 lineEnd = line.end;
			// The ease is per frame: at the default smoothing, each frame closes 8% of the
			// remaining gap.
			lineEnd.x = Mathf.Lerp(lineEnd.x, targetLength - margin, smoothing);
			line.end = lineEnd;
			Vector2 tiling = line.uvTiling;
			tiling.x = Vector2.Distance(line.start, line.end) * _uvRatio;
			line.uvTiling = tiling;

			float arrowScroll = Time.time*scrollSpeed;			
			// Setting the offset on sharedMaterial affects every renderer that uses this material,
			// so all frames scroll in step.
			r.sharedMaterial.mainTextureOffset = new Vector2(arrowScroll, 0.0f);
			// The line is hidden once it has no positive length, for example frame 0 with
			// targetLength 0.
			line.renderer.enabled = line.start.x < line.end.x;
		}
	}
	
	public virtual void OnMouseEnter()
	{
		_quad.color = _hoverColor;
		Splice.Sfx.PlaySound("UIHover").ApplyEffect(new RandomPitchEffect(0.7f, 1.3f));
	}
	
	//Callback for gui click events
	public virtual void OnMouseExit()
	{
		_quad.color = Color.white;
	}
	
	public virtual void OnMouseDown()
	{
		SendMessageUpwards("ScrubberButtonClicked", new ScrubberButtonHitInfo(false, frameNumber));
	}
}
