/*
 * Drives a quad-backed HUD button whose clicks, hover sound and hover tint only apply while its
 * slide has activated it. Slide activation, component enabling and mouse hover set isActive,
 * isHovered and the cursor callback, and each change ends in UpdateColor, which picks among colors
 * supplied by the palette.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Boo.Lang;
[Serializable]
[RequireComponent(typeof(Quad))]
public class LevelSelectButton : HudButton, IColorizable
{
	public CursorHoverCallback cursorCallback;
	private Quad quad;
	private Color inactiveColor;
	private Color hoverColor;
	private bool isActive;
	private bool isHovered;
	public virtual void Awake()
	{
		quad = this.GetComponent<Quad>();
		// The cursor callback stays off until OnSlideActivate sets isActive; OnEnable then follows
		// that flag.
		cursorCallback.enabled = false;
	}
	public virtual void OnEnable()
	{
		cursorCallback.enabled = isActive;
		UpdateColor();
	}
	public virtual void OnDisable()
	{
		cursorCallback.enabled = false;
		UpdateColor();
	}
	public virtual void OnSlideActivate()
	{
		isActive = true;
		cursorCallback.enabled = this.enabled;
	}
	public virtual void OnSlideDeactivate()
	{
		isHovered = false;
		UpdateColor();
		// Clears isActive and disables the cursor callback in one assignment.
		cursorCallback.enabled = (isActive = false);
	}
	public override void OnMouseDown()
	{
		if (isActive)
		{
			base.OnMouseDown();
		}
	}
	public virtual void OnMouseEnter()
	{
		isHovered = true;
		UpdateColor();
		if (isActive && this.enabled)
		{
			Splice.Sfx.PlaySound("UIHover").ApplyEffect(new RandomPitchEffect(0.7f, 1.3f));
		}
	}
	public virtual void OnMouseExit()
	{
		isHovered = false;
		UpdateColor();
	}
	/// <summary>
	/// Disabled shows inactiveColor; enabled shows hoverColor only when both active and hovered,
	/// otherwise white.
	/// </summary>
	public virtual void UpdateColor()
	{
		if (this.enabled)
		{
			if (isActive && isHovered)
			{
				quad.color = hoverColor;
			}
			else
			{
				quad.color = Color.white;
			}
		}
		else
		{
			quad.color = inactiveColor;
		}
	}
	public virtual void OnPaletteChanged(Palette palette)
	{
		inactiveColor = palette.uiPrimary;
		hoverColor = palette.uiSecondary;
		UpdateColor();
	}
	public virtual void OnDestroy()
	{
		Splice.Colors.Unregister(this);
	}
	public LevelSelectButton()
	{
		inactiveColor = Color.black;
		hoverColor = Color.magenta;
	}
}
