/*
 * Runs the epilogue end screen. Front items take the palette's secondary UI color and back items
 * its primary one, and the two stripe layers scroll in opposite directions. The slide is
 * registered for palette changes while it exists. Each frame the shadow logo is taken off the
 * active layer, and Init only stores the HUD.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EpilogueOverSlide : EndSlide, IColorizable
{
	public GameObject shadowLogo;
	public Wedge stripesFront;
	public Wedge solidFront;
	public Wedge stripesBack;
	public Wedge solidBack;
	public Quad backIcon;
	public Quad line;
	public BorderedQuad largeBox;

	private Hud hud;
	public float scrollRate = 1.2f;

	public virtual void Start()
	{
		Splice.Colors.Register(this);
	}

	public virtual void OnDestroy()
	{
		Splice.Colors.Unregister(this);
	}

	public virtual void OnPaletteChanged(Palette palette)
	{
		stripesFront.color = solidFront.color = largeBox.color = line.color = palette.uiSecondary;
		stripesBack.color = solidBack.color = backIcon.color = palette.uiPrimary;
	}

	public virtual void Update()
	{
		stripesFront.renderer.sharedMaterial.mainTextureOffset = new Vector2((Time.time * scrollRate), 0);
		stripesBack.renderer.sharedMaterial.mainTextureOffset = new Vector2((Time.time * -scrollRate), 0);

		// Checked every frame, so the shadow logo is moved off activeLayer again whenever it lands
		// there.
		if (shadowLogo.layer == activeLayer)
		{
			SetLayerRecursively(shadowLogo, inactiveLayer);
		}
	}

	public override IEnumerator Init(Hud hud)
	{
		this.hud = hud;

		// Returns an empty enumerator, so a coroutine running Init ends at once.
		return new object[0].GetEnumerator();
	}
}
