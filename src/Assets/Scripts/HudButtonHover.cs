/*
 * Recolors the object's GeometricPrimitive while it is registered with the palette service between
 * Start and OnDestroy, taking normal and hover colors from each palette change and swapping
 * between them on HudButton's MouseEnter message and on mouse exit.
 */
using System;
using UnityEngine;
[System.Serializable()]
public partial class HudButtonHover : HudButton, IColorizable
{
	private Color _color = Color.white;
	private Color _hoverColor = Color.white;

	public virtual void Start()
	{
		Splice.Colors.Register(this);
	}

	public virtual void OnPaletteChanged(Palette palette)
	{
		_color = palette.uiPrimary;
		_hoverColor = palette.uiSecondary;
		SetColor(_color);
	}

	public virtual void MouseEnter(HudButton button)
	{
		SetColor(_hoverColor);
	}

	public virtual void OnMouseExit()
	{
		SetColor(_color);
	}

	private void SetColor(Color color)
	{
		GeometricPrimitive primitive = GetComponent<GeometricPrimitive>();
		// Objects without a primitive keep their color.
		if (primitive) primitive.color = color;
	}

	public virtual void OnDestroy()
	{
		Splice.Colors.Unregister(this);
	}
}
