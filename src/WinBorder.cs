/*
 * Lays out an animated rectangular frame from eight Quads: top and bottom bars, left and right
 * sides, and four corner pieces hung off the bar ends. Setting any of the size, color or layout
 * properties calls DrawBorder, which recomputes every position, size, color and texture tiling
 * from the stored fields. While active, Update scrolls the top and bottom textures in opposite
 * directions, and the palette registry recolors the border through OnPaletteChanged.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class WinBorder : MonoBehaviour, IColorizable {
	
	public Quad top, bottom;
	public Quad left, right;

	public Quad topLeft, topRight, bottomLeft, bottomRight;
	
	[SerializeField]
	float _width = 1.0f;
	
	[SerializeField]
	float _height = 1.0f;
	
	[SerializeField]
	float _thickness = 1.0f/8.0f;
	
	[SerializeField]
	float _offset = 0.01f;
	
	[SerializeField]
	float _center = 1.0f/2.0f;
	
	[SerializeField]
	Color _color = Color.white;
	
	public float scrollSpeed = 0.2f;
	
	public bool isActive = true;
	
	public float width
	{
		get { return _width; }
		set { _width = value; DrawBorder (); }
	}
	
	public float height 
	{
		get { return _height; }
		set { _height = value; DrawBorder (); }
	}
	
	public float thickness
	{
		get { return _thickness; }
		set { _thickness = value; DrawBorder(); }
	}
	
	public float offset
	{
		get { return _offset; }
		set { _offset = value; DrawBorder(); }
	}
	
	public float center
	{
		get { return _center; }
		set { _center = value; DrawBorder (); }
	}
	
	public Color color
	{
		get { return _color; }
		set { _color = value; DrawBorder(); }
	}
	
	public virtual void Start() {
		
		DrawBorder ();
		// Registration here is paired with Unregister in OnDestroy.
		Splice.Colors.Register(this);
	}
	
	public virtual void OnPaletteChanged(Palette palette)
	{
		color = palette.uiPrimary;
	}
	
	public virtual void OnDestroy()
	{
		Splice.Colors.Unregister(this);
	}
	
	public virtual void Update() {
		if(!isActive)
			return;
	
		Vector2 topOffset = top.uvOffset;
		Vector2 bottomOffset = bottom.uvOffset;
		topOffset.x += scrollSpeed * Time.deltaTime;
		bottomOffset.x -= scrollSpeed * Time.deltaTime;
	
		// Wrapping keeps the offsets within one texture repeat; because C# % keeps the sign, the
		// bottom offset stays between -1 and 0.
		topOffset.x %= 1;
		bottomOffset.x %= 1;
		top.uvOffset = topOffset;
		bottom.uvOffset = bottomOffset;
	
		DrawBorder ();
	}
	
	public virtual void OnSlideDeactivate()
	{
		isActive = false;
	}
	
	public virtual void OnSlideActivate()
	{
		isActive = true;
	}
	
	/// <summary>
	/// With width 1, height 1, thickness 0.125, offset 0.01 and center 0.5: extra is 0.00125, the
	/// top bar sits at y 0.43875, length is 0.8775, each bar is 0.43875 wide, each corner piece is
	/// 0.219375 long, and bar tiling is 0.658125.
	/// </summary>
	void DrawBorder() {
	
		float extra = offset * thickness;
	
		top.transform.position = transform.TransformPoint (Vector3.up * (height / 2 - thickness / 2 + extra));
		bottom.transform.position = transform.TransformPoint (Vector3.up * (-height / 2 + thickness / 2 - extra));
		
		left.transform.position = transform.TransformPoint (Vector3.right * -width / 2);
		right.transform.position = transform.TransformPoint (Vector3.right * width / 2);
		
		left.size = new Vector2 (thickness, height + extra);
		right.size = new Vector2 (thickness, height + extra);
		
		float length = width - thickness + 2 * extra;
		
		top.size = new Vector2 (length * center , thickness);
		bottom.size = new Vector2 (length * center , thickness);
		
		// Center sets the share of the length taken by the bars; the rest is split evenly between
		// the two corner pieces at each end.
		float cornerLength = length * (1 - center) / 2;
		
		topLeft.size = new Vector2 (thickness, cornerLength);
		topRight.size = new Vector2 (thickness, cornerLength);
		bottomLeft.size = new Vector2 (thickness, cornerLength);
		bottomRight.size = new Vector2 (thickness, cornerLength);
		
		top.color = bottom.color = left.color = right.color = topLeft.color = bottomLeft.color = bottomRight.color = topRight.color = color;
		
		topLeft.transform.position = top.transform.TransformPoint (Vector3.right * (-width / 2));
		topRight.transform.position = top.transform.TransformPoint (Vector3.right * (width / 2));
		bottomLeft.transform.position = bottom.transform.TransformPoint (Vector3.right * (-width / 2));
		bottomRight.transform.position = bottom.transform.TransformPoint (Vector3.right * (width / 2));
		
		// Tiling is tied to bar width so the scrolling texture keeps the same density whatever the
		// border size.
		float ratio = top.size.x * 1.5f;
		
		Vector2 topTiling = top.uvTiling;
		topTiling.x = ratio;
		top.uvTiling = topTiling;
		ratio = bottom.size.x * 1.5f;
		Vector2 bottomTiling = bottom.uvTiling;
		bottomTiling.x = ratio;
		bottom.uvTiling = bottomTiling;
	}
	
	/// <summary>
	/// Each frame lerps from the current alpha, not the starting one, by t / time; a zero time sets
	/// the target alpha in one step.
	/// </summary>
	public virtual IEnumerator FadeBorder(float alpha, float time) {
		float t = 0;		
		while(t <= time) {
			_color.a = time != 0 ? Mathf.Lerp(_color.a, alpha, t / time) : alpha;
			t += Time.deltaTime;
			DrawBorder();
			yield return null;
		}
	}
}
